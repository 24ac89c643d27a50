/*
 * Builds the Game scene: the arena floor, two goals with their nets, the ball and its launcher,
 * the two players with everything their scripts find, each colour's zombies, cages and gates, the
 * GameController with the board, clock and name boards, the pause menu and the per-player
 * indicators. The arena runs along z: red's goal at -z, blue's at +z; the cages stand on the +x
 * side and the camera looks down from -x.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public static class GameScene
{
    public const float RoundSeconds = 120f;

    public static void Build()
    {
        GameObject camera = Kit.Obj("Main Camera", (Transform)null, new Vector3(-12.05f, 15.82f, 0f), "MainCamera");
        camera.transform.eulerAngles = new Vector3(50.655f, 90f, 0f);
        Kit.Add<Camera>(camera);

        GameObject field = Kit.Obj("Field", (Transform)null, new Vector3(0, -0.5f, 0), "Field");
        Kit.Box(field, new Vector3(24, 1, 32));
        GameObject meatDestroyer = Kit.Obj("MeatDestroyer", (Transform)null, new Vector3(0, 2, 0));
        BoxCollider arena = Kit.Box(meatDestroyer, new Vector3(22, 6, 30), true);
        // Walls round the field's edge, behind the goals and along the sides
        Kit.Box(Kit.Obj("WallRedEnd", (Transform)null, new Vector3(0, 1.5f, -16.5f)), new Vector3(26, 3, 1));
        Kit.Box(Kit.Obj("WallBlueEnd", (Transform)null, new Vector3(0, 1.5f, 16.5f)), new Vector3(26, 3, 1));
        Kit.Box(Kit.Obj("WallNearSide", (Transform)null, new Vector3(-12.5f, 1.5f, 0)), new Vector3(1, 3, 32));
        Kit.Box(Kit.Obj("WallFarSide", (Transform)null, new Vector3(12.5f, 1.5f, 0)), new Vector3(1, 3, 32));

        // The ball and its launcher
        GameObject ball = Kit.Obj("Ball", (Transform)null, new Vector3(0, 0.5f, 0), "Ball");
        Kit.Add<Rigidbody>(ball);
        Kit.Add<SphereCollider>(ball).radius = 0.5f;
        Kit.Render<MeshRenderer>(ball, Kit.Mat("BallMat", Color.white));
        Kit.Particles("particles", Kit.Obj("PS_hit", ball));
        OnGoalBallHit goalHit = Kit.Add<OnGoalBallHit>(ball);
        Kit.Add<AnimateTexture>(ball).ball = ball;

        GameObject launcher = Kit.Obj("BallLauncher", (Transform)null, new Vector3(0, 4, 0));
        launcher.transform.eulerAngles = new Vector3(45, 90, 0);
        Kit.Source(launcher, Kit.Clip("launcherEngine", 2f));
        SpinningBallLauncher spinner = Kit.Add<SpinningBallLauncher>(launcher);
        spinner.tire = Kit.Obj("Tire", launcher);
        Kit.Render<MeshRenderer>(spinner.tire, Kit.Mat("TireMat", Color.black));
        Kit.Source(Kit.Obj("Steam", launcher), Kit.Clip("steam", 1f));
        Kit.Particles("LaunchFire", launcher);
        FuckenStupidGoalLght launcherLights = Kit.Add<FuckenStupidGoalLght>(launcher);
        launcherLights.lights = new[] { Kit.Add<Light>(Kit.Obj("LauncherLightA", launcher)), Kit.Add<Light>(Kit.Obj("LauncherLightB", launcher)) };

        GameObject goalCamera = Kit.Obj("GoalCamera");
        GoalCameraMovement goalCam = Kit.Add<GoalCameraMovement>(goalCamera);
        goalCam.ball = ball;
        goalCam.movePerSec = 12f;
        goalCam.cameraStartPositionRedSide = Kit.Obj("CameraStartRedSide", goalCamera, new Vector3(-12, 6, -12));
        goalCam.cameraStartPositionBlueSide = Kit.Obj("CameraStartBlueSide", goalCamera, new Vector3(-12, 6, 12));

        Goal("Red", -14.5f);
        Goal("Blue", 14.5f);

        // The GameController
        GameObject controller = Kit.Obj("GameController", (Transform)null, Vector3.zero, "GameController");
        MeatCounter meatCounter = Kit.Add<MeatCounter>(controller);
        GameObject meatHud = Kit.Obj("MeatCounterCanvas", controller);
        Kit.Add<Canvas>(meatHud);
        for (int i = 0; i < 5; i++)
        {
            meatCounter.player1Meat[i] = Kit.Add<Image>(Kit.Obj("MeatP1_" + i, meatHud));
            meatCounter.player2Meat[i] = Kit.Add<Image>(Kit.Obj("MeatP2_" + i, meatHud));
        }

        BloodPuddle puddles = Kit.Add<BloodPuddle>(controller);
        Kit.Set(puddles, "bloodPuddle", new[] { Puddle("BloodPuddleA"), Puddle("BloodPuddleB") });

        CrimeAndNameGeneration names = Kit.Add<CrimeAndNameGeneration>(controller);
        GameObject boards = Kit.Obj("NameBoards", controller, new Vector3(0, 8, 16));
        names.txtRedPlayerName = Kit.Add<Text>(Kit.Obj("RedPlayerName", boards));
        names.txtRedPlayerCrime = Kit.Add<Text>(Kit.Obj("RedPlayerCrime", boards));
        names.txtBluePlayerName = Kit.Add<Text>(Kit.Obj("BluePlayerName", boards));
        names.txtBluePlayerCrime = Kit.Add<Text>(Kit.Obj("BluePlayerCrime", boards));

        ScoreBoard board = Kit.Add<ScoreBoard>(controller);
        GameObject boardFace = Kit.Obj("ScoreBoardFace", controller, new Vector3(0, 10, 16));
        board.numberMats = new Material[10];
        for (int i = 0; i < 10; i++)
        {
            board.numberMats[i] = Kit.Mat(i.ToString(), Color.white);
        }
        board.redScore = Digit("RedScore", boardFace);
        board.blueScore = Digit("BlueScore", boardFace);
        board.clockMins = Digit("ClockMins", boardFace);
        board.clockTensOfSecs = Digit("ClockTensOfSecs", boardFace);
        board.clockSecs = Digit("ClockSecs", boardFace);
        Kit.Add<ScoreGUI>(controller).theScoreboard = board;

        CountDownClock clock = Kit.Add<CountDownClock>(controller);
        clock.txtCountdown = board;
        clock.roundSeconds = RoundSeconds;
        clock.ballLauncherLights = launcherLights;
        clock.resetZombieToSpawn = goalHit;
        clock.fadeTex = Kit.blankTexture;
        clock.redWinnerSign = Kit.Obj("RedWinnerSign", (Transform)null, new Vector3(0, 12, -10));
        clock.blueWinnerSign = Kit.Obj("BlueWinnerSign", (Transform)null, new Vector3(0, 12, 10));
        clock.winnerEffects = new List<ParticleSystem> { Kit.Particles("WinnerConfettiA", clock.redWinnerSign), Kit.Particles("WinnerConfettiB", clock.blueWinnerSign) };

        // The pause menu, built before the players so each player's scripts find it
        BuildPauseMenu();

        // Voices that a player's sounds pick from
        GameObject voices = Kit.Obj("Voices");
        var maleVoices = new List<GameObject> { Voice("MaleVoiceA", voices), Voice("MaleVoiceB", voices) };
        var femaleVoices = new List<GameObject> { Voice("FemaleVoiceA", voices), Voice("FemaleVoiceB", voices) };
        AudioProfileClass david = Kit.Add<AudioProfileClass>(Kit.Obj("VoiceDavid", voices));
        david.AudioProfiles = Kit.Clips("davidProfile", 2);
        david.male_player_deathScream_David = Kit.Clips("davidDeathScream", 2).ToArray();

        GameObject red = Player("Red", "RedPlayer_P1", "P1", new Vector3(8, 0, -5), new Vector3(4, 0, -5), ball, arena, maleVoices, femaleVoices);
        GameObject blue = Player("Blue", "BluePlayer_P2", "P2", new Vector3(8, 0, 5), new Vector3(4, 0, 5), ball, arena, maleVoices, femaleVoices);
        red.GetComponent<Punch>().otherPlayer = blue;
        blue.GetComponent<Punch>().otherPlayer = red;
        red.GetComponent<ZombieTargets>().otherPlayer = blue;
        blue.GetComponent<ZombieTargets>().otherPlayer = red;
        clock.playerRed = red.GetComponent<ThirdPersonUserControl>();
        clock.playerBlue = blue.GetComponent<ThirdPersonUserControl>();

        // Each colour's zombies: three that follow their player's targets, one that chases the player
        Zombies("Red", red, blue, new Vector3(-7, 0, -10));
        Zombies("Blue", blue, red, new Vector3(-7, 0, 10));

        // Arena effects
        GameObject redGate = Gate("ZombieGateRed", new Vector3(-10, 0, -10), "ZombieRed");
        GameObject blueGate = Gate("ZombieGateBlue", new Vector3(-10, 0, 10), "ZombieRed");
        Kit.Add<LightFlasher>(Kit.Obj("FlasherLight", (Transform)null, new Vector3(0, 8, 0))).gameObject.AddComponent<Light>();
        GameObject gib = Kit.Obj("Gib", (Transform)null, new Vector3(2, 0.1f, 2));
        Kit.Render<MeshRenderer>(gib, Kit.Mat("GibMat", new Color(0.6f, 0, 0, 0.6f)));
        Kit.Add<KillGibScript>(gib);
        GameObject arm = Kit.Obj("FloppyArm", (Transform)null, new Vector3(-2, 0.1f, -2));
        Kit.Render<SkinnedMeshRenderer>(arm, Kit.Mat("ArmMat", new Color(0.8f, 0.6f, 0.5f, 1f)));
        Kit.Add<KillFloppyArmScript>(arm);

        GameObject meatWall = Kit.Obj("MeatWall", (Transform)null, new Vector3(11.5f, 1.5f, 0));
        Kit.Box(meatWall, new Vector3(1, 3, 32));
        Kit.Add<AllowZombiesThroughMeatWall>(meatWall);
        PlayerIgnorCollider ignore = Kit.Add<PlayerIgnorCollider>(meatWall);
        ignore.playerRed = red;
        ignore.playerBlue = blue;

        Kit.Obj("RedPlayerStart", (Transform)null, new Vector3(4, 0, -5));
        Kit.Obj("BluePlayerStart", (Transform)null, new Vector3(4, 0, 5));
    }

    static void Goal(string colour, float z)
    {
        GameObject goal = Kit.Obj("Goal" + colour, (Transform)null, new Vector3(0, 1, z), "Goal");
        BoxCollider crease = Kit.Box(goal, new Vector3(6, 2, 2), true);
        Kit.Add<PlayerColour>(goal).playerColour = colour;
        FireEffectStopZombies fire = Kit.Add<FireEffectStopZombies>(goal);
        fire.goalCrease = crease;
        fire.net = Kit.Obj("Net" + colour, goal, new Vector3(0, 0.5f, Mathf.Sign(z)));
        Kit.Render<MeshRenderer>(fire.net, Kit.Mat("Soot" + colour, new Color(0, 0, 0, 0)));
        Kit.Add<sootGenerator>(fire.net);
        Kit.Source(fire.net, Kit.Clip("netFire", 1f));
        ParticleSystem burst = Kit.Particles("Fire", Kit.Obj("PS_fireBurst", fire.net));
        Kit.Particles("Smoke", burst.gameObject);
    }

    static GameObject Digit(string name, GameObject parent)
    {
        GameObject digit = Kit.Obj(name, parent);
        Kit.Render<MeshRenderer>(digit, Kit.Mat("Blank", Color.white));
        return digit;
    }

    static GameObject Puddle(string name)
    {
        GameObject puddle = Kit.Obj(name);
        Kit.Render<MeshRenderer>(puddle, Kit.Mat(name, new Color(0.5f, 0, 0)));
        return Engine.Prefab(puddle);
    }

    static GameObject Voice(string name, GameObject parent)
    {
        ProfilesScript profile = Kit.Add<ProfilesScript>(Kit.Obj(name, parent));
        profile.deathScreams = Kit.Clips(name + "DeathScream", 3, 1.5f);
        profile.shockedScreams = Kit.Clips(name + "Shocked", 3);
        profile.yes = Kit.Clips(name + "Yes", 3);
        profile.whoa = Kit.Clips(name + "Whoa", 3);
        profile.effort = Kit.Clips(name + "Effort", 3, 0.3f);
        return profile.gameObject;
    }

    static GameObject Player(string colour, string name, string pad, Vector3 cagePosition, Vector3 startPosition, GameObject ball, Collider arena,
        List<GameObject> maleVoices, List<GameObject> femaleVoices)
    {
        GameObject player = Kit.Obj(name, (Transform)null, startPosition, "Player");
        Kit.Add<Rigidbody>(player);
        SphereCollider eat = Body(player, 1f);
        eat.enabled = false;
        Animator animator = Kit.Add<Animator>(player);
        animator.runtimeAnimatorController = new RuntimeAnimatorController { defaultState = "Grounded", rootMotionSpeed = 4f }
            .State("Punch", 0.6f).Event("Punch", "PunchStart", 0.1f).Event("Punch", "PunchEnd", 0.4f).Event("Punch", "EndPunch", 0.5f)
            .State("ThrowForeward", 0.8f).Event("ThrowForeward", "GetThrowInput", 0.1f).Event("ThrowForeward", "SpawnMeat", 0.2f).Event("ThrowForeward", "Throw", 0.4f)
            .State("IsDead", 2f).Event("IsDead", "DeadDone", 1.5f)
            .State("GotPunched", 0.5f).Event("GotPunched", "ResetPunchStun", 0.5f)
            .State("Idle", 0.3f).State("Roll", 0.6f).State("PickUp", 0.5f);
        Kit.Add<PlayerColour>(player).playerColour = colour;
        Kit.Source(player);

        // Children the scripts find by name
        Kit.Particles("PS_RollDust", player);
        Kit.Particles("PS_RollAir", player);
        Kit.Particles("particles", Kit.Obj("PS_hit", player, new Vector3(0, 1.2f, 0)));
        Kit.Particles("splat", Kit.Obj("PS_bloodSplat_01", player));
        Material teamMat = Kit.Mat("Team" + colour, Color.white);
        GameObject morph = Kit.Obj("PlayerCharacterMorph", player);
        Kit.Render<SkinnedMeshRenderer>(morph, Kit.Mat("Skin", Color.white), Kit.Mat("Clothes", Color.gray), teamMat);
        Kit.Source(morph);
        GameObject pads = Kit.Obj("ShoulderPads", player);
        Kit.Render<SkinnedMeshRenderer>(pads, Kit.Mat("Pads", Color.white), Kit.Mat("PadStraps", Color.gray), Kit.Mat("PadRivets", Color.gray));
        Kit.Add<MorphShoulderPads>(pads);
        Kit.Render<MeshRenderer>(Kit.Obj("EyeLeft", player, new Vector3(0.1f, 1.7f, 0.15f)), Kit.Mat("Eye", Color.white));
        SetMorph setMorph = Kit.Add<SetMorph>(morph);
        setMorph.maleTex = new Texture2D(4, 4) { name = "MaleBody" };
        setMorph.femaleTex = new Texture2D(4, 4) { name = "FemaleBody" };
        setMorph.details = new List<Texture> { new Texture2D(4, 4) { name = "Tattoos" }, new Texture2D(4, 4) { name = "Scars" } };
        setMorph.splatList = Kit.Clips("splat", 2, 0.5f);

        GameObject fist = Kit.Obj("Fist", player, new Vector3(0, 1.2f, 0.5f));
        BoxCollider fistCollider = Kit.Box(fist, new Vector3(0.3f, 0.3f, 0.4f));
        Kit.Source(fist, Kit.Clip("punchHit", 0.4f));
        AudioSource miss = Kit.Source(Kit.Obj("PunchMiss", player), Kit.Clip("punchMiss", 0.4f));
        Punch punch = Kit.Add<Punch>(player);
        punch.punchCollider = fistCollider;
        punch.stunLength = 1f;
        punch.punchMissSound = miss;
        punch.punchDelay = 0.8f;
        PunchCollisionDetection detection = Kit.Add<PunchCollisionDetection>(fist);
        detection.punch = punch;
        detection.missSound = miss;

        // Meat: the prefab thrown, the dummy held, where it leaves the hand
        GameObject meat = Kit.Obj("Meat" + colour, (Transform)null, Vector3.zero, "Meat");
        Kit.Add<Rigidbody>(meat);
        Kit.Add<SphereCollider>(meat).radius = 0.25f;
        Kit.Render<MeshRenderer>(meat, Kit.Mat("Meat", new Color(0.7f, 0.2f, 0.2f)));
        Kit.Add<KillMeatOverTime>(meat).pickupDelay = 1.5f;
        Kit.Add<PlayerColour>(meat).playerColour = colour;
        Kit.Particles("redBloom", meat);
        Engine.Prefab(meat);
        GameObject spawner = Kit.Obj("MeatSpawner", player, new Vector3(0, 2.3f, 0.6f));
        // ThrowMeat throws along -forward for the vertical stick and along right for the
        // horizontal one, from the rotation the spawner has at Start; turned so stick up throws
        // toward +x and stick right toward -z, as the camera sees them.
        spawner.transform.localEulerAngles = new Vector3(0, -90, 180);
        GameObject dummy = Kit.Obj("DummyMeat", player, new Vector3(-0.3f, 1.2f, 0.2f));
        Kit.Render<MeshRenderer>(dummy, Kit.Mat("Meat", new Color(0.7f, 0.2f, 0.2f)));

        Kit.Add<ThirdPersonCharacter>(player);
        ThirdPersonUserControl control = Kit.Add<ThirdPersonUserControl>(player);
        ThrowMeat throwMeat = Kit.Add<ThrowMeat>(player);
        foreach (string input in new[] { "Jump", "Roll", "Taunt", "Horizontal", "Vertical", "Punch" })
        {
            Kit.Set(control, "strController" + input, input + "_" + pad);
        }
        throwMeat.strControllerThrow_Horizontal = "Throw_Horizontal_" + pad;
        throwMeat.strControllerThrow_Vertical = "Throw_Vertical_" + pad;
        throwMeat.strFireButton = "Fire_" + pad;
        throwMeat.spawnPoint = spawner.transform;
        throwMeat.meatSpawner = spawner;
        throwMeat.meatThrowPoint = spawner;
        throwMeat.theBall = ball;
        throwMeat.meat = meat;
        throwMeat.dummyMeat = dummy;
        throwMeat.meatDestroyer = arena;
        throwMeat.deadZone = 0.1f;
        throwMeat.throwStrength = 12f;

        PlayerSounds sounds = Kit.Add<PlayerSounds>(player);
        sounds.maleAudioProfiles = maleVoices;
        sounds.femaleAudioProfiles = femaleVoices;

        // The cage the player respawns in, and what the respawn uses
        GameObject cage = Kit.Obj(colour + "Cage", (Transform)null, cagePosition);
        Kit.Source(cage);
        Kit.Add<Animator>(cage).runtimeAnimatorController = new RuntimeAnimatorController { defaultState = "Closed" }.Event("OpenInterior", "GateOpen", 1f);
        OpenUpTheGates cageGates = Kit.Add<OpenUpTheGates>(cage);
        cageGates.player = player;
        cageGates.gateOpen = Kit.Clip("cageOpen", 1f);
        cageGates.gateClosed = Kit.Clip("cageClosed", 1f);

        GameObject splash = Kit.Obj("BloodSplash" + colour, cage);
        Kit.Source(splash, Kit.Clip("bloodSpray", 0.5f));
        Kit.Particles("bloodySplash", splash);
        Kit.Obj("SprayDir", splash);
        BloodSplashScript splashScript = Kit.Add<BloodSplashScript>(splash);

        ZombieTargets targets = Kit.Add<ZombieTargets>(player);
        targets.thisPlayer = player;
        targets.playerSpawn = Kit.Obj(colour + "PlayerSpawn", (Transform)null, cagePosition);
        targets.playerStart = Kit.Obj(colour + "PlayerStartMarker", (Transform)null, startPosition);
        targets.wanderTarget = Kit.Obj(colour + "WanderTarget", (Transform)null, new Vector3(-6, 0, 8 * Mathf.Sign(cagePosition.z)), colour + "WanderTarget");
        targets.theBall = ball;
        targets.respawnSplash = splashScript;
        targets.playerCage = cage;
        targets.zombieCage = cage;
        targets.eatCollider = eat;
        targets.deathCollider = player.GetComponent<CapsuleCollider>();
        targets.redChipper = Chipper("RedChipper", new Vector3(9, 0, -12));
        targets.blueChipper = Chipper("BlueChipper", new Vector3(9, 0, 12));

        GameObject stopWander = Kit.Obj("StopWander" + colour, (Transform)null, targets.wanderTarget.transform.position);
        Kit.Box(stopWander, new Vector3(3, 2, 3), true, new Vector3(0, 1, 0));
        Kit.Add<StopWander>(stopWander);

        // The player's indicators
        DodgeIndicator dodge = Kit.Add<DodgeIndicator>(Kit.Obj("DodgeIndicator_" + pad, (Transform)null, new Vector3(0, 0.05f, 0)));
        dodge.player = player;
        dodge.currentPlayer = pad == "P1" ? DodgeIndicator.Players.P1 : DodgeIndicator.Players.P2;
        dodge.imgDodgeCooldown = Kit.Add<Image>(Kit.Obj("DodgeCooldown_" + pad, dodge.gameObject));
        control.dodgeTimer = dodge;

        MeatThrowIndicator indicator = Kit.Add<MeatThrowIndicator>(Kit.Obj("ThrowIndicator_" + pad, player, new Vector3(0, 0.05f, 0)));
        indicator.player = player;
        indicator.currentType = MeatThrowIndicator.Types.Rotate;
        indicator.currentPlayer = pad == "P1" ? MeatThrowIndicator.Players.P1 : MeatThrowIndicator.Players.P2;
        indicator.powerSlider = Kit.Add<Slider>(Kit.Obj("ThrowPower_" + pad, indicator.gameObject));

        Kit.Add<PlayerRing>(Kit.Obj("Ring_" + pad, (Transform)null, new Vector3(0, 0.02f, 0))).player = player;
        PlayerCanvasFollow follow = Kit.Add<PlayerCanvasFollow>(Kit.Obj("CanvasFollow_" + pad));
        follow.player = player;
        follow.canvas = Kit.Obj("PlayerCanvas_" + pad);
        Kit.Add<Canvas>(follow.canvas);
        return player;
    }

    /// <summary>
    /// A character's body: a capsule standing on its base, and a trigger sphere of the given reach around it.
    /// </summary>
    static SphereCollider Body(GameObject character, float reach)
    {
        CapsuleCollider capsule = Kit.Add<CapsuleCollider>(character);
        capsule.center = new Vector3(0, 0.9f, 0);
        capsule.height = 1.8f;
        capsule.radius = 0.3f;
        SphereCollider sphere = Kit.Add<SphereCollider>(character);
        sphere.center = capsule.center;
        sphere.radius = reach;
        sphere.isTrigger = true;
        return sphere;
    }

    static GameObject Chipper(string name, Vector3 position)
    {
        GameObject chipper = GameObject.Find(name);
        if (chipper == null)
        {
            chipper = Kit.Obj(name, (Transform)null, position);
            Kit.Add<Animator>(chipper).runtimeAnimatorController = new RuntimeAnimatorController { defaultState = "Still" }.State("PlayChipper", 2f);
        }
        return chipper;
    }

    static void Zombies(string colour, GameObject player, GameObject otherPlayer, Vector3 around)
    {
        for (int i = 0; i < 4; i++)
        {
            string tag = i < 3 ? "Zombie" : "PlayerChaseZombie";
            GameObject zombie = Kit.Obj(colour + tag + i, (Transform)null, around + new Vector3(0, 0, 2f * i - 3f), tag);
            Kit.Add<Rigidbody>(zombie).mass = 2f;
            Body(zombie, 0.8f);
            Kit.Add<Animator>(zombie).runtimeAnimatorController = new RuntimeAnimatorController { defaultState = "Chase" }
                .State("Attack", 1f).Event("Attack", "Swipe", 0.3f).Event("Attack", "AttackAnimDone", 0.9f)
                .State("Eating", 2.5f).Event("Eating", "EatingPlaying", 0f).Event("Eating", "FinishEating", 2.5f);
            Kit.Add<PlayerColour>(zombie).playerColour = colour;
            Kit.Particles("PS_SWIPE", zombie);
            Kit.Particles("exclamation", Kit.Obj("PS_SUPRISE", zombie, new Vector3(0, 2.2f, 0)));
            AICharacterControl ai = Kit.Add<AICharacterControl>(zombie);
            ai.target = player.transform;
            ai.rotationSpeed = 3f;
            ai.thisColourZombieTargets = player.GetComponent<ZombieTargets>();
            ai.otherColourZombieTargets = otherPlayer.GetComponent<ZombieTargets>();
        }
    }

    static GameObject Gate(string name, Vector3 position, string tag)
    {
        GameObject gate = Kit.Obj(name, (Transform)null, position, tag);
        Kit.Source(gate);
        Kit.Add<Animator>(gate).runtimeAnimatorController = new RuntimeAnimatorController { defaultState = "Closed" }.Event("OpenExterior", "ZombieGateOpen", 0.5f);
        OpenUpTheGates gates = Kit.Add<OpenUpTheGates>(gate);
        gates.gateOpen = Kit.Clip("gateOpen", 1f);
        gates.gateClosed = Kit.Clip("gateClosed", 1f);
        return gate;
    }

    static void BuildPauseMenu()
    {
        GameObject menu = Kit.Obj("PauseMenu", (Transform)null, new Vector3(-8, 10, 0));
        PauseMenu pause = Kit.Add<PauseMenu>(menu);
        pause.p1EventSystem = Kit.Add<EventSystem>(Kit.Obj("EventSystem_P1", menu));
        pause.p2EventSystem = Kit.Add<EventSystem>(Kit.Obj("EventSystem_P2", menu));
        pause.spotlight = Kit.Add<Light>(Kit.Obj("PauseSpotlight", menu, new Vector3(0, 3, -1)));

        string[] panels = { "PausePanel", "OptionsPanel", "AudioPanel", "DisplayPanel", "ControlsPanel" };
        for (int i = 0; i < panels.Length; i++)
        {
            pause.menuPanel[i] = Kit.Obj(panels[i], menu, new Vector3(0, 0, 0.1f * i));
            pause.menuPanel[i].SetActive(false);
        }
        pause.firstSelectables[0] = PauseButton("Resume", pause.menuPanel[0], 2, pause.ResumeGame);
        PauseButton("Options", pause.menuPanel[0], 1, () => pause.GoToMenuPanel(1));
        PauseButton("ReturnToMainMenu", pause.menuPanel[0], 0, pause.ReturnToMainMenu);
        PauseButton("QuitGame", pause.menuPanel[0], -1, pause.QuitGame);
        pause.firstSelectables[1] = PauseButton("AudioOptions", pause.menuPanel[1], 1, () => pause.GoToMenuPanel(2));
        PauseButton("DisplayOptions", pause.menuPanel[1], 0, () => pause.GoToMenuPanel(3));
        PauseButton("ControlsOptions", pause.menuPanel[1], -1, () => pause.GoToMenuPanel(4));

        // A slider's third child holds its handle, which the spotlight follows
        GameObject master = Kit.Obj("PauseMasterSlider", pause.menuPanel[2], new Vector3(0, 1, 0));
        Kit.Add<Slider>(master);
        Kit.Obj("Background", master);
        Kit.Obj("Fill Area", master);
        Kit.Obj("Handle", Kit.Obj("Handle Slide Area", master), new Vector3(0.5f, 0, 0));
        pause.firstSelectables[2] = master;
        pause.firstSelectables[3] = PauseButton("PauseResolution", pause.menuPanel[3], 1, () => { });
        pause.firstSelectables[4] = PauseButton("PauseControlsBack", pause.menuPanel[4], 1, () => { });
    }

    static GameObject PauseButton(string name, GameObject panel, float y, UnityEngine.Events.UnityAction click)
    {
        GameObject button = Kit.Obj(name, panel, new Vector3(0, y, 0));
        Kit.Add<Button>(button).onClick.AddListener(click);
        Kit.Add<Text>(Kit.Obj("Text", button)).text = name;
        return button;
    }
}
