/*
 * Builds what Unity's scenes and assets would hold: the persistent objects made once before the
 * first scene, and the scenes by build index. MainMenu and EndGame are in MenuScenes, Game in
 * GameScene. Each builder only creates objects and sets the fields the scripts read.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public static class Scenes
{
    /// <summary>
    /// A fresh start: registers the scenes, makes the persistent objects, lets them start as they
    /// would during the intro, then loads the given scene.
    /// </summary>
    public static void Start(string scene)
    {
        Engine.Reset();
        // Program.Click looks up a target's event system in this map and falls back to
        // EventSystem.current, so clearing it keeps no pairing from an earlier build of the
        // scenes.
        Kit.clickOwner.Clear();
        Kit.standardShader = new Shader("Standard");
        Kit.blankTexture = new Texture2D(4, 4) { name = "Blank" };
        // Each Expose call returns the mixer, so the chain adds seven volume parameters, each
        // starting at 0, before the mixer is stored.
        Kit.mixer = new AudioMixer { name = "Master" }
            .Expose("MasterVolume", 0).Expose("SFXVolume", 0).Expose("VoiceVolume", 0).Expose("AmbienceVolume", 0)
            .Expose("AnnouncersVolume", 0).Expose("CrowdVolume", 0).Expose("ZombieVolume", 0);
        // The group is built from Kit.mixer, so it must follow the mixer; the announcer's
        // masterMix below reads it.
        Kit.masterGroup = new AudioMixerGroup(Kit.mixer) { name = "Master" };
        // The current resolution, 1920x1080 at 60 Hz, is also the second of the four listed modes.
        Screen.SetModes(new[]
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 144 },
            new Resolution { width = 2560, height = 1440, refreshRate = 144 },
        }, new Resolution { width = 1920, height = 1080, refreshRate = 60 }, true);

        // Registration comes first because LoadSceneNow finds the scene by the name registered
        // here.
        Register();
        Engine.Build(Persistent);
        // One frame runs between building the persistent objects and loading the scene, so they
        // start before any scene script looks for them.
        Engine.Frame();
        SceneManager.LoadSceneNow(scene);
    }

    public static void Register()
    {
        // The names are what the scene argument must match and what the sceneLoaded handler
        // prints; IntroVideo at index 0 is the default start.
        SceneManager.Register(0, "IntroVideo", IntroVideo);
        SceneManager.Register(1, "MainMenu", MenuScenes.MainMenu);
        SceneManager.Register(2, "Game", GameScene.Build);
        SceneManager.Register(3, "EndGame", MenuScenes.EndGame);
        SceneManager.Register(4, "Loading", Loading);
        SceneManager.Register(5, "Wheel", Wheel);
    }

    public static void Persistent()
    {
        // OnGoalBallHit finds the announcer through the PersistentScene tag, so the
        // AnnouncerScript must sit on this object.
        GameObject persistent = Kit.Obj("PersistentScene", (Transform)null, Vector3.zero, "PersistentScene");
        Kit.Source(persistent);
        GameObject timekeeper = Kit.Obj("Timekeeper", persistent);
        Kit.Source(timekeeper, Kit.Clip("buzzer", 1.5f));

        AnnouncerScript announcer = Kit.Add<AnnouncerScript>(persistent);
        announcer.masterMix = Kit.masterGroup;
        announcer.gameStartClips = Kit.Clips("gameStart", 3, 3f);
        announcer.playerDeathClips = Kit.Clips("playerDeath", 3, 2f);
        announcer.goalClips = Kit.Clips("goal", 3, 2f);
        announcer.shockClips = Kit.Clips("shock", 7, 2f);
        announcer.flavourClips = Kit.Clips("flavour", 3, 4f);
        announcer.heSheScores = Kit.Clips("heSheScores", 2, 2f);
        announcer.tieGame = Kit.Clips("tieGame", 2, 2f);
        announcer.blueWins = Kit.Clips("blueWins", 2, 2f);
        announcer.redWins = Kit.Clips("redWins", 2, 2f);
        announcer.countdown = Kit.Clips("countdown", 10, 1f);
        announcer.timekeep = Kit.Clips("timekeep", 4, 2f);
        announcer.zombieSports = Kit.Clips("zombieSports", 2, 2f);

        Kit.Add<TeamData>(persistent);
        Kit.Add<PlayerNamesAndCrimes>(persistent);

        GameObject crowdObject = Kit.Obj("Crowd", persistent);
        Kit.Source(crowdObject);
        // The crowd has three sources: one on its own object and one each on the Boo and Cheer
        // children.
        CrowdScript crowd = Kit.Add<CrowdScript>(crowdObject);
        crowd.booSource = Kit.Source(Kit.Obj("Boo", crowdObject));
        crowd.cheerSource = Kit.Source(Kit.Obj("Cheer", crowdObject));
        crowd.crowdAmbience = Kit.Clip("crowdAmbience", 30f);
        crowd.angryCrowd = Kit.Clips("angryCrowd", 2, 5f);
        crowd.happyCrowd = Kit.Clips("happyCrowd", 2, 5f);
        crowd.crowdMix = Kit.mixer;
        // Timekeeper and Crowd are children of this root, so they survive scene loads with it.
        Object.DontDestroyOnLoad(persistent);

        GameObject zombieAudio = Kit.Obj("ZombieAudio", (Transform)null, Vector3.zero, "AudioController");
        // The source is added before the controller, whose Awake fetches the AudioSource on this
        // object.
        Kit.Source(zombieAudio);
        ZombieAudioController zombieSounds = Kit.Add<ZombieAudioController>(zombieAudio);
        // PlayRandom picks an index with Random.Range(0, Count), so with three clips it draws 0, 1
        // or 2.
        zombieSounds.zombieShouts = Kit.Clips("zombieShout", 3);
        zombieSounds.zombieSuprises = Kit.Clips("zombieSuprise", 3);
        zombieSounds.zombieLightHits = Kit.Clips("zombieLightHit", 3, 0.5f);
        Object.DontDestroyOnLoad(zombieAudio);
    }

    public static void IntroVideo()
    {
        // Each of the three small scenes makes the same MainCamera-tagged camera at (0, 1, -10).
        Kit.Add<Camera>(Kit.Obj("Main Camera", (Transform)null, new Vector3(0, 1, -10), "MainCamera"));
        Kit.Add<PlayIntro>(Kit.Obj("Intro")).fadeTex = Kit.blankTexture;
    }

    public static void Loading()
    {
        Kit.Add<Camera>(Kit.Obj("Main Camera", (Transform)null, new Vector3(0, 1, -10), "MainCamera"));
        Kit.Add<LoadGame>(Kit.Obj("Loader"));
    }

    public static void Wheel()
    {
        Kit.Add<Camera>(Kit.Obj("Main Camera", (Transform)null, new Vector3(0, 1, -10), "MainCamera"));
        GameObject wheel = Kit.Obj("Wheel", (Transform)null, new Vector3(0, 1, 0));
        Rigidbody body = Kit.Add<Rigidbody>(wheel);
        // Without gravity the wheel's body stays at height 1 until the controller moves it.
        body.useGravity = false;
        GameObject motion = Kit.Obj("MotionVectors", wheel);
        ExampleWheelController controller = Kit.Add<ExampleWheelController>(wheel);
        controller.acceleration = 20f;
        // The motion-vector mesh sits on a child, so it follows the wheel's transform.
        controller.motionVectorRenderer = Kit.Render<MeshRenderer>(motion, Kit.Mat("MotionVectors", Color.white));
    }
}
