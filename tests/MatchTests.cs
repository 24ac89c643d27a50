/*
 * The match in the Game scene: a goal and the relaunch, the round clock and its winner, the pause
 * menu, the announcer and crowd, the arena effects, and the rules they rest on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// The fixture holds no state. Its helpers read the scoreboard, step frames until a condition
/// holds, drive red into a goal and collect the sounds that one call starts.
/// </summary>
[TestFixture]
public class MatchTests
{
    /// <summary>
    /// Each scoreboard digit is a renderer whose shared material is named for the digit it shows.
    /// </summary>
    static string Digit(string name)
    {
        return Play.Find<Renderer>(name).sharedMaterial.name;
    }

    /// <summary>
    /// The minutes, tens and units are joined, so materials 0, 2 and 9 give "0:29".
    /// </summary>
    static string Clock()
    {
        return Digit("ClockMins") + ":" + Digit("ClockTensOfSecs") + Digit("ClockSecs");
    }

    /// <summary>
    /// This steps at most seconds × 60 frames and stops once the condition holds, then tests it
    /// once more, so a condition met on the last frame still counts. For example, 0.2 s allows 12
    /// frames and 15 s allows 900.
    /// </summary>
    static bool Until(Func<bool> condition, float seconds)
    {
        for (int frame = 0; frame < seconds * 60 && !condition(); frame++)
        {
            Engine.Frame();
        }
        return condition();
    }

    /// <summary>
    /// Red walks behind the ball and shoves it at the goal at goalZ until it goes in, again after each death.
    /// </summary>
    static void Dribble(float goalZ, Action eachFrame = null)
    {
        GameObject red = Play.Find("RedPlayer_P1");
        ThirdPersonUserControl control = red.GetComponent<ThirdPersonUserControl>();
        OnGoalBallHit ball = Play.Find<OnGoalBallHit>("Ball");
        ScoreGUI score = Play.Find<ScoreGUI>("GameController");
        // A goal counts when the ball's flag is set or the two scores add up to more than before,
        // so a goal is still seen after a relaunch has cleared the flag.
        int before = score.rdScore + score.bluScore;
        Func<bool> scored = () => ball.scored || score.rdScore + score.bluScore > before;
        Vector3 goal = new Vector3(0, 0, goalZ);
        // There are up to four attempts. Before each one, up to 15 s pass until a goal is in or
        // red may move again, as after a death. If neither happens, the loop ends and the
        // assertion below fails.
        for (int attempt = 0; attempt < 4 && Until(() => scored() || !control.playerMovementDisabled, 15f) && !scored(); attempt++)
        {
            // Red stands 1.2 units behind the ball on the line from the goal. With the ball at (0,
            // 0.5, 0) and the goal at (0, 0, 14.5), that spot is about (0, 0.54, -1.2).
            Vector3 behind = ball.transform.position - (goal - ball.transform.position).normalized * 1.2f;
            Play.WalkTo("P1", red, behind, 0.3f, 5f);
            // Red then pushes for at most 360 frames, and a goal or red's death ends the attempt
            // early.
            for (int frame = 0; frame < 360 && !scored() && !control.dead; frame++)
            {
                Vector3 to = (goal - red.transform.position).normalized;
                // World x drives Vertical and the negative of world z drives Horizontal, so
                // heading straight down +z, to = (0, 0, 1), gives Vertical 0 and Horizontal -1.
                Input.SetAxis("Vertical_P1", to.x);
                Input.SetAxis("Horizontal_P1", -to.z);
                Engine.Frame();
                eachFrame?.Invoke();
            }
            Play.Stop("P1");
        }
        Assert.That(scored(), "the ball never went in");
    }

    [Test]
    public void BallInTheBlueGoalScoresForRedFiresTheNetAndIsRelaunched()
    {
        Play.Start("Game");
        // Zombie positions are noted before the goal, and afterwards each zombie must be back
        // within 0.1 of its start.
        AICharacterControl[] zombies = UnityEngine.Object.FindObjectsOfType<AICharacterControl>();
        Vector3[] starts = zombies.Select(z => z.transform.position).ToArray();
        Rigidbody ball = Play.Find<Rigidbody>("Ball");
        Play.Wait(2.5f);
        Dribble(14.5f);
        Assert.That(Digit("RedScore") + Digit("BlueScore"), Is.EqualTo("10"));
        Assert.That(Play.Find<ParticleSystem>("GoalBlue/NetBlue/PS_fireBurst/Fire").isPlaying, "the net fires");
        // Right after the goal, the ball is held kinematic at exactly (0, 0.5, 0).
        Assert.That(ball.isKinematic && ball.position == new Vector3(0, 0.5f, 0), "the ball waits at the centre");
        Assert.That(zombies.Select((z, i) => Vector3.Distance(z.transform.position, starts[i])).Max(), Is.LessThan(0.1f));

        Play.Wait(0.5f);
        Transform camera = Camera.main.transform;
        Assert.That(camera.position.z, Is.InRange(4f, 11f), "the goal camera sweeps from the blue end");
        SpinningBallLauncher launcher = Play.Find<SpinningBallLauncher>("BallLauncher");
        Assert.That(Until(() => launcher.spinning, 3f));
        Assert.That(camera.position.y, Is.EqualTo(15.82f), "then looks down from above");
        Assert.That(Play.Heard("launcherEngine on BallLauncher") && Play.Heard("goal"));
        Play.Wait(0.9f);
        // After 0.9 s of spin the ball must still be kinematic and then be freed within 0.2 s (12
        // frames). The shot therefore comes 0.9 to 1.1 s into the spin, from within 0.3 of the
        // launcher and within 5 degrees of its forward axis.
        Assert.That(ball.isKinematic && Until(() => !ball.isKinematic, 0.2f), "the ball is shot after a second's spin");
        Assert.That(Vector3.Distance(ball.position, launcher.transform.position), Is.LessThan(0.3f));
        Assert.That(Vector3.Angle(ball.velocity, launcher.transform.forward), Is.LessThan(5f), "shot along the launcher");
        Assert.That(Play.Heard("steam on Steam") && Play.Find<ParticleSystem>("BallLauncher/LaunchFire").isPlaying);
        Assert.That(ball.GetComponent<Renderer>().material.GetTextureOffset("_DetailAlbedoMap").x, Is.GreaterThan(1f), "the ball's texture scrolls");
    }

    [Test]
    public void ClockCountsDownFlashesInTheLastTenSecondsAndALeadAfterATieWins()
    {
        Play.Start("Game");
        Light[] lights = Play.Find<FuckenStupidGoalLght>("BallLauncher").lights;
        // 0:29 after 90.5 s fits a two-minute round shown rounded down: 120 - 90.5 = 29.5.
        Play.Wait(90.5f);
        Assert.That(Clock(), Is.EqualTo("0:29"));
        Assert.That(Play.Heard("timekeep2") && Play.Heard("timekeep3"), "one minute, then thirty seconds left");
        // At 109.8 s no launcher light is on. At 110.75 s the first light's state is noted, and
        // half a second later it must have changed and be red.
        Play.Wait(19.3f);
        Assert.That(lights.Any(l => l.enabled), Is.False);
        Play.Wait(0.95f);
        bool on = lights[0].enabled;
        Play.Wait(0.5f);
        Assert.That(lights[0].enabled != on && lights[0].color == Color.red, "the launcher lights flash red");
        Assert.That(Play.Heard("timekeep0") || Play.Heard("timekeep1"), "ten seconds left");

        // 90.5 + 19.3 + 0.95 + 0.5 + 8.9 = 120.15 s, which is past the round's end, so the clock
        // must show 0:00.
        Play.Wait(8.9f);
        Assert.That(Clock(), Is.EqualTo("0:00"));
        Assert.That(Play.Heard("buzzer on Timekeeper") && Play.Heard("tieGame"), "a tie is called");
        Play.Wait(1f);
        Assert.That(lights.All(l => l.enabled && l.color == Color.red), "the lights stay red");
        Assert.That(Play.Scene, Is.EqualTo("Game"), "a tie plays on");

        GameObject sign = Play.Find("RedWinnerSign");
        // After the tie, play goes on, and red's goal in that extra play must drop the sign to
        // 7.25 or lower, load EndGame and leave 1-0 in TeamData.
        Dribble(14.5f);
        Assert.That(Until(() => sign.transform.position.y <= 7.25f, 4f), "red's sign drops");
        Assert.That(Until(() => Play.Scene == "EndGame", 6f) && Play.Heard("redWins"));
        TeamData teams = UnityEngine.Object.FindObjectOfType<TeamData>();
        Assert.That(new[] { teams.redFinalScore, teams.blueFinalScore }, Is.EqualTo(new[] { 1, 0 }));
    }

    [Test]
    public void PauseFreezesPlayOpensItsPanelsAndResumeRestoresWhatItFroze()
    {
        Play.Start("Game");
        GameObject red = Play.Find("RedPlayer_P1");
        Rigidbody ball = Play.Find<Rigidbody>("Ball");
        Animator zombie = Play.Find<Animator>("RedPlayerChaseZombie3");
        AudioSource announcer = Play.Find<AudioSource>("PersistentScene");
        Play.Wait(2.5f);
        Assert.That(Play.WalkTo("P1", red, new Vector3(0, 0, -1.2f), 0.3f));
        // Red gets behind the ball at z = -1.2 and walks on towards z = 5, so the ball is rolling
        // towards +z faster than 1 when Pause is pressed.
        Play.WalkTo("P1", red, new Vector3(0, 0, 5f), 0.3f, 0.4f);
        Vector3 velocity = ball.velocity;
        Assert.That(velocity.z > 1f, "the ball rolls");

        Play.Do("press Pause_P1", "wait 0.02");
        // The position is taken 0.02 s after Pause. Half a second later it must be unchanged with
        // zero velocity, and the two animators' speeds must add to 0.
        Vector3 position = ball.position;
        Play.Wait(0.5f);
        Assert.That(Play.Find("PausePanel").activeSelf);
        Assert.That(ball.position == position && ball.velocity == Vector3.zero, "the ball stops");
        Assert.That(zombie.speed + red.GetComponent<Animator>().speed, Is.EqualTo(0f));
        Assert.That(announcer.isPlaying, Is.False, "the announcer's sound is paused");

        Play.Do("click Options", "wait 0.05");
        // Each sub-panel opens from OptionsPanel, and Back returns there. GameObject.Find then
        // giving null shows that the sub-panel is no longer active.
        foreach (string panel in new[] { "Audio", "Display", "Controls" })
        {
            Play.Do("click " + panel + "Options", "wait 0.05");
            Assert.That(Play.Find(panel + "Panel").activeSelf);
            Play.Do("press Back_P1", "wait 0.05");
            Assert.That(GameObject.Find(panel + "Panel") == null && Play.Find("OptionsPanel").activeSelf, panel + " closes on Back");
        }
        Play.Do("press Back_P1", "wait 0.05");
        Assert.That(GameObject.Find("OptionsPanel"), Is.Null);
        Play.Do("press Pause_P1", "wait 0.02");
        Assert.That(GameObject.Find("PausePanel"), Is.Null);
        // Resume must give the ball back a velocity within 0.05 of the one noted before the pause,
        // and the zombie's animator its speed of 1.
        Assert.That(Vector3.Distance(ball.velocity, velocity), Is.LessThan(0.05f), "the ball rolls on");
        Assert.That(zombie.speed, Is.EqualTo(1f));
        Assert.That(announcer.isPlaying, "and goes on");

        // After a death red's list holds more than one player; the main menu keeps each team's last.
        TeamData teams = UnityEngine.Object.FindObjectOfType<TeamData>();
        Assert.That(Until(() => teams.RedTeam.Count > 1, 15f));
        Assert.That(Until(() => announcer.isPlaying, 25f), "the announcer speaks as the game pauses");
        // The last players are taken before the return, red's first, so the trimmed lists are
        // compared with the players that were last at that moment.
        PlayerData[] last = { teams.RedTeam.Last(), teams.BlueTeam.Last() };
        Play.Do("press Pause_P2", "wait 0.05", "click ReturnToMainMenu", "wait 0.05");
        Assert.That(Play.Scene, Is.EqualTo("MainMenu"));
        Assert.That(teams.RedTeam.Concat(teams.BlueTeam), Is.EqualTo(last));

        // The next round still ends: nothing paused before the return holds up the winner.
        Play.Do("wait 1.8", "click PlayButton", "wait 0.6", "press Jump_P1", "wait 0.1", "press Jump_P2", "wait 1.3");
        Assert.That(Play.Scene, Is.EqualTo("Game"));
        Play.Wait(2.5f);
        // A two-second round with the ball placed in blue's goal at z = 14.5 gives red a lead, so
        // the round has a winner and should end quickly.
        Play.Find<CountDownClock>("GameController").roundSeconds = 2f;
        Play.Find("Ball").transform.position = new Vector3(0, 1, 14.5f);
        Assert.That(Until(() => announcer.isPlaying, 15f), "the announcer's calls are heard in the next game");
        Assert.That(Until(() => Play.Scene == "EndGame", 15f), "the round after the main menu ends");
    }

    [Test]
    public void AnnouncerCallsTheGameAndTheCrowdCheersAndBoos()
    {
        Play.Start("Game");
        float volume;
        Play.Wait(1.9f);
        Assert.That(Play.Heard("gameStart"), Is.False);
        Play.Wait(0.2f);
        Assert.That(Play.Heard("gameStart"), "the game-start call after 2 s");

        // Each modifier is released before the next key, so Control+T and Alt+C act separately.
        // Their results are read from the GUI labels and from the mixer.
        Play.Do("hold LeftControl", "press T", "wait 0.05", "release LeftControl", "hold LeftAlt", "press C", "wait 0.05", "release LeftAlt");
        Assert.That(GUI.draws, Is.SupersetOf(new[] { "Label Announcer Volume: 5", "Label Crowd Volume: -2" }));
        Kit.mixer.GetFloat("AnnouncersVolume", out volume);
        Assert.That(volume, Is.EqualTo(5f));
        Play.Do("press X", "wait 0.05");
        Kit.mixer.GetFloat("SFXVolume", out volume);
        Assert.That(volume == -70f && GUI.draws.Contains("Label SFX Toggle: True"), "X mutes the effects");

        // A pause keeps the zombies off, so nothing is said until the flavour fills the quiet.
        Play.Do("wait 3", "press Pause_P1", "wait 18.6");
        // Pause comes at about 5.1 s, so no flavour 18.6 s into the pause and a flavour 0.4 s
        // later place it between 23.7 and 24.1 s of play.
        Assert.That(Play.Heard("flavour"), Is.False);
        Play.Wait(0.4f);
        Assert.That(Play.Heard("flavour"), "flavour after 20 s of quiet");
        Play.Do("press Pause_P1", "wait 0.05");

        // The cheer swells as the ball nears the goal, from its lowest since the clip last restarted.
        AudioSource cheer = Play.Find<AudioSource>("Cheer");
        float low = 1f, last = 0f;
        Dribble(14.5f, () =>
        {
            // low restarts whenever the volume jumps more than 0.3 above the last frame's, which
            // is taken as the clip restarting, and otherwise keeps the minimum. For example,
            // volumes 0.2, 0.15, 0.6, 0.55, 0.7 leave low at 0.55 and last at 0.7, which passes
            // the 0.03 margin.
            low = cheer.volume > last + 0.3f ? cheer.volume : Mathf.Min(low, cheer.volume);
            last = cheer.volume;
        });
        Assert.That(last, Is.GreaterThan(low + 0.03f), "the crowd cheers as the ball nears the goal");

        AudioSource boo = Play.Find<AudioSource>("Boo");
        Assert.That(Until(() => boo.isPlaying, 20f) && Play.sounds.Any(s => s.Contains("DeathScream")), "the crowd boos a death");
        Assert.That(Until(() => Play.Heard("playerDeath"), 20f), "a death is called");
    }

    [Test]
    public void ZombieGatesOpenAndCloseTheFlasherBlinksAndGibsFadeAway()
    {
        Play.Start("Game");
        Animator gate = Play.Find<Animator>("ZombieGateRed");
        Light flasher = Play.Find<Light>("FlasherLight");
        Play.Wait(0.1f);
        // At 0.1 s the gate's OpenExterior flag is already set but its sound has not played, and
        // by 0.6 s gateOpen is heard on the red gate.
        Assert.That(gate.GetBool("OpenExterior") && !Play.Heard("gateOpen"), "the gate opens at the start");
        Assert.That(Play.Find<Animator>("ZombieGateBlue").GetBool("OpenExterior"), "and so does blue's");
        Play.Wait(0.5f);
        Assert.That(Play.Heard("gateOpen on ZombieGateRed"));

        Play.Wait(0.2f);
        Assert.That(Play.Find<Renderer>("Gib").material.color.a, Is.LessThan(0.5f), "the gib fades");
        Play.Wait(2.9f);
        // The gate is still open with no closing sound at 3.7 s in all and closed with it by 4.1
        // s, and by then the gib and the floppy arm are both destroyed.
        Assert.That(gate.GetBool("OpenExterior") && !Play.Heard("gateClosed"), "open until 3.5 s after its event");
        Play.Wait(0.4f);
        Assert.That(!gate.GetBool("OpenExterior") && Play.Heard("gateClosed on ZombieGateRed"), "then closed");
        Assert.That(GameObject.Find("Gib") == null && GameObject.Find("FloppyArm") == null, "gib and arm are gone");

        bool on = flasher.enabled;
        // Each Until allows 0.6 s, or 36 frames. The toggle back must come 0.5 s after the first
        // toggle, within 0.05, so one on or off phase lasts half a second.
        Assert.That(Until(() => flasher.enabled != on, 0.6f), "the flasher blinks");
        float since = Time.time;
        Assert.That(Until(() => flasher.enabled == on, 0.6f));
        Assert.That(Time.time - since, Is.EqualTo(0.5f).Within(0.05f), "every half second");
    }

    [Test]
    public void ScoreBoardShowsEachDigitAndKeepsOneForAnythingElse()
    {
        Play.Start("Game");
        ScoreBoard board = Play.Find<ScoreBoard>("GameController");
        for (int d = 0; d < 10; d++)
        {
            // Each pass writes one digit in every place, so for d = 3 the timer "3:33" and red "3"
            // must read back together as "3:333".
            board.SetTimerString(d + ":" + d + d);
            board.SetScoreRedString(d.ToString());
            Assert.That(Clock() + Digit("RedScore"), Is.EqualTo(d + ":" + d + d + d));
        }
        board.SetTimerString("2:35");
        // "4:-8" sets the minutes to 4 and the units to 8 but leaves the 3 from "2:35" where '-'
        // stands, giving 4:38. Likewise "-1" leaves blue's 7.
        board.SetTimerString("4:-8");
        board.SetScoreBlueString("7");
        board.SetScoreBlueString("-1");
        Assert.That(Clock() + " " + Digit("BlueScore"), Is.EqualTo("4:38 7"));
    }

    [Test]
    public void PauseRestoresExactlyTheVelocitiesAndAnimatorSpeedsItFroze()
    {
        Play.Start("Game");
        Play.Wait(0.1f);
        PauseMenu pause = Play.Find<PauseMenu>("PauseMenu");
        Rigidbody ball = Play.Find<Rigidbody>("Ball");
        Animator[] animators = { Play.Find<Animator>("BlueZombie1"), Play.Find<Animator>("RedPlayer_P1") };
        ball.velocity = new Vector3(1, 2, 3);
        ball.angularVelocity = new Vector3(0, 4, 0);
        animators[0].speed = 0.5f;
        animators[1].speed = 1.5f;
        // PauseGame and ResumeGame are called with no frame between them, and they must give back
        // exactly the velocities and speeds set just before.
        pause.PauseGame();
        Assert.That(animators.Select(a => a.speed), Is.EqualTo(new[] { 0f, 0f }));
        Assert.That(ball.velocity, Is.EqualTo(Vector3.zero));
        pause.ResumeGame();
        Assert.That(ball.velocity, Is.EqualTo(new Vector3(1, 2, 3)));
        Assert.That(ball.angularVelocity, Is.EqualTo(new Vector3(0, 4, 0)));
        Assert.That(animators.Select(a => a.speed), Is.EqualTo(new[] { 0.5f, 1.5f }));

        // A parked ball stays kinematic; a body destroyed or made during the pause shifts no other.
        ball.transform.position = new Vector3(0, 1, 14.5f);
        // The ball put at z = 14.5 goes in and is parked, and resuming must leave it kinematic.
        Play.Wait(0.1f);
        Rigidbody zombie = Play.Find<Rigidbody>("BlueZombie2");
        zombie.velocity = new Vector3(3, 0, 0);
        pause.PauseGame();
        // BlueZombie0 is destroyed and a meat copy is made while paused, with a frame between.
        // BlueZombie2 must still get back its own (3, 0, 0) velocity and speed 1, which would fail
        // if saved values were matched to bodies by their position in a list.
        UnityEngine.Object.Destroy(Play.Find("BlueZombie0"));
        UnityEngine.Object.Instantiate(Play.Find<ThrowMeat>("RedPlayer_P1").meat, new Vector3(0, 0.3f, 5), Quaternion.identity);
        Engine.Frame();
        pause.ResumeGame();
        Assert.That(ball.isKinematic, "the parked ball waits for its launch");
        Assert.That(zombie.velocity, Is.EqualTo(new Vector3(3, 0, 0)));
        Assert.That(zombie.GetComponent<Animator>().speed, Is.EqualTo(1f));
    }

    // The sounds the action starts; the announcer's sources are stopped after it.
    static string Called(Action action)
    {
        // Sounds are counted first so that only those the action adds are joined, as in "flavour0
        // on PersistentScene".
        int before = Play.sounds.Count;
        action();
        // Both announcer sources are stopped afterwards, so the next call in a loop begins with
        // neither playing.
        Play.Find<AudioSource>("PersistentScene").Stop();
        Play.Find<AudioSource>("PersistentScene/Timekeeper").Stop();
        return string.Join(",", Play.sounds.Skip(before));
    }

    [Test]
    public void AnnouncerRepeatsNoClipAndCallsTheTimeOnlyInItsWindows()
    {
        Play.Start("Game", 7);
        AnnouncerScript announcer = Play.Find<AnnouncerScript>("PersistentScene");
        GameObject red = Play.Find("RedPlayer_P1");
        List<string> flavours = Enumerable.Range(0, 30).Select(i => Called(announcer.AnnounceFlavour)).ToList();
        // Goal calls that play nothing are dropped, and the rest, like the flavours, are compared
        // each with the one before.
        List<string> goals = Enumerable.Range(0, 30).Select(i => Called(() => announcer.AnnounceGoal(red))).Where(c => c != "").ToList();
        foreach (List<string> calls in new[] { flavours, goals })
        {
            // Skip(1) pairs element i + 1 with calls[i], so the result is empty only if no two
            // neighbours are the same call.
            Assert.That(calls.Skip(1).Where((call, i) => call == calls[i]), Is.Empty);
        }

        // A long run of repeats may give up with no clip once, but the voice must not fall silent.
        ProfilesScript voice = Play.Find<ProfilesScript>("Voices/MaleVoiceA");
        List<AudioClip> screams = Enumerable.Range(0, 5000).Select(i => voice.GetDeathScream()).ToList();
        // Up to 24 of 5000 draws, under 0.5 %, may come back null. The other draws, with the nulls
        // removed, must still never repeat a neighbour.
        Assert.That(screams.Count(c => c == null), Is.LessThan(25));
        List<AudioClip> clips = screams.Where(c => c != null).ToList();
        Assert.That(clips.Skip(1).Where((clip, i) => clip == clips[i]), Is.Empty);

        // A list of one clip gives that clip again.
        voice.deathScreams.RemoveRange(1, voice.deathScreams.Count - 1);
        Assert.That(new[] { voice.GetDeathScream(), voice.GetDeathScream() }, Has.All.SameAs(voice.deathScreams[0]));
        announcer.flavourClips.RemoveRange(1, announcer.flavourClips.Count - 1);
        // The expected text is the two call strings joined with no separator, as each Called
        // result stands alone.
        Assert.That(Called(announcer.AnnounceFlavour) + Called(announcer.AnnounceFlavour), Is.EqualTo("flavour0 on PersistentSceneflavour0 on PersistentScene"));

        // Each entry maps seconds left to the expected call. Among these, time calls come only at
        // exactly 61, 30, 10.5 and 0, with nothing a tenth or half a second to either side.
        // "timekeep" is matched as a prefix, so any clip starting with it passes.
        var windows = new Dictionary<float, string>
        {
            { 61.1f, "" }, { 61f, "timekeep2" }, { 60.5f, "" }, { 30.1f, "" }, { 30f, "timekeep3" }, { 29f, "" },
            { 10.6f, "" }, { 10.5f, "timekeep" }, { 9.5f, "" }, { 0.1f, "" }, { 0f, "buzzer on Timekeeper" }, { -0.3f, "" },
        };
        foreach (KeyValuePair<float, string> call in windows)
        {
            string heard = Called(() => announcer.AnnounceTimekeep(call.Key));
            // An empty expectation means no sound at all. Otherwise the sounds heard must start
            // with the expected name.
            Assert.That(call.Value == "" ? heard == "" : heard.StartsWith(call.Value), call.Key + " s left gave " + heard);
        }

        // No new clip starts near a time call or the end.
        float[] open = { 20.1f, 28.9f, 40.1f, 58.9f, 70.1f, -4.1f }, quiet = { 19.9f, 30.5f, 39.9f, 59.5f, 69.9f, -3.9f };
        // A flavour must start after AnnounceTimekeep(left) only at the open times, and there it
        // must be the first sound, so no time call plays at those times. The pairs 19.9/20.1,
        // 39.9/40.1 and 69.9/70.1 mark one edge of a quiet span, 28.9/30.5 and 58.9/59.5 mark the
        // other edge, and -3.9/-4.1 marks the end.
        foreach (float left in open.Concat(quiet))
        {
            string heard = Called(() => { announcer.AnnounceTimekeep(left); announcer.AnnounceFlavour(); });
            Assert.That(heard.StartsWith("flavour"), Is.EqualTo(open.Contains(left)), left + " s left gave " + heard);
        }

        // While the game-start call waits, a call begun meanwhile plays on.
        Play.Wait(0.5f);
        // Half a second in, before the game-start call at about 2 s, a flavour begun now must
        // still be playing 0.5 s later.
        announcer.AnnounceFlavour();
        Play.Wait(0.5f);
        Assert.That(Play.Find<AudioSource>("PersistentScene").isPlaying, "not cut off");
    }

    [Test]
    public void AGoalScoresOnceForTheOtherTeamUntilTheBallIsRelaunched()
    {
        Play.Start("Game");
        Play.Wait(0.1f);
        OnGoalBallHit ball = Play.Find<OnGoalBallHit>("Ball");
        ScoreGUI score = Play.Find<ScoreGUI>("GameController");
        Func<string> scores = () => score.rdScore + "-" + score.bluScore;
        // z = -14.5 is red's goal, which scores for blue. The ball is then moved into blue's goal
        // at z = 14.5 at once, before any relaunch.
        ball.transform.position = new Vector3(0, 1, -14.5f);
        Play.Wait(0.1f);
        Assert.That(scores(), Is.EqualTo("0-1"), "red's goal scores for blue");
        ball.transform.position = new Vector3(0, 1, 14.5f);
        Play.Wait(0.1f);
        Assert.That(scores(), Is.EqualTo("0-1"), "no second goal before the relaunch");
        // Up to 5 s (300 frames) is allowed for the ball's scored flag to clear, which the test
        // takes as the relaunch, and only after that does a goal count again.
        Assert.That(Until(() => !ball.scored, 5f));
        Play.Wait(0.1f);
        ball.transform.position = new Vector3(0, 1, 14.5f);
        Play.Wait(0.1f);
        Assert.That(scores(), Is.EqualTo("1-1"), "blue's goal scores for red");
    }

    [Test]
    public void LauncherLightsFlashEveryHalfSecondUntilStopped()
    {
        Play.Start("Game");
        Play.Wait(0.1f);
        FuckenStupidGoalLght launcher = Play.Find<FuckenStupidGoalLght>("BallLauncher");
        Func<string> lit = () => string.Concat(launcher.lights.Select(l => l.enabled ? "1" : "0"));
        var seen = new List<string>();
        // Samples fall a quarter second into each half-second phase, away from the switch, and
        // must read on, off, on, off with both lights together.
        launcher.FlashingLight(Color.blue);
        for (int i = 0; i < 4; i++)
        {
            Play.Wait(0.25f);
            seen.Add(lit());
            Play.Wait(0.25f);
        }
        Assert.That(seen, Is.EqualTo(new[] { "11", "00", "11", "00" }));

        // After StopFlashing the lights keep whatever state they had, and it must stay unchanged
        // through the next 1.2 s.
        launcher.StopFlashing();
        string stopped = lit();
        Play.Wait(1.2f);
        Assert.That(lit(), Is.EqualTo(stopped));
    }
}
