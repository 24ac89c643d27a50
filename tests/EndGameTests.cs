/*
 * The end screen after a played round (lists, board, cheers, Rematch and Back), the wheel demo and the
 * post-processing material factory; then the end screen's choice rules, its navigation and scroll
 * rules, and the goal net's soot and the zombies' sounds.
 */
using System;
using System.Linq;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The fixture keeps no fields and has no set-up, so each test builds its own state, most through
/// Play.Start and the choice tests through EndScreenAfter.
/// </summary>
[TestFixture]
public class EndGameTests
{
    [Test]
    public void EndScreenAfterARoundListsThePlayersShowsTheScoreAndBothRematchesLoadTheGame()
    {
        // Red walks the ball into blue's goal and leads 1-0 when the clock runs out.
        Play.Start("Game", 1);
        GameObject red = Play.Find("RedPlayer_P1");
        // Only red's first walk, to z = -1.5, is asserted, and the second walk heads on towards z
        // = 14, near blue's goal at z = 14.5.
        Assert.That(Play.WalkTo("P1", red, new Vector3(0, 0, -1.5f)));
        Play.WalkTo("P1", red, new Vector3(0, 0, 14f), 0.3f, 8f);
        // The match tests read 0:29 on the clock after 90.5 s, which is about two minutes in all,
        // so 140 one-second waits cover the round and its ending. The loop stops as soon as the
        // scene is no longer Game.
        for (int i = 0; i < 140 && Play.Scene == "Game"; i++)
        {
            Play.Wait(1);
        }
        Assert.That(Play.Scene, Is.EqualTo("EndGame"));
        Play.Wait(0.1f);

        // TeamData is read from PersistentScene after the Game scene has gone, and the death check
        // on the next line shows that its lists still hold the round's players.
        TeamData teams = Play.Find<TeamData>("PersistentScene");
        Assert.That(teams.RedTeam.Count(p => p.deseased), Is.GreaterThan(0), "someone died in the round");
        // Each pair names a column's content object and the team list it shows. The column must
        // have one line per player, and line i must show player i's name, crime and death mark, in
        // list order.
        foreach (var column in new[] { ("RedContent", teams.RedTeam), ("BlueContent", teams.BlueTeam) })
        {
            Transform content = Play.Find(column.Item1).transform;
            Assert.That(content.childCount, Is.EqualTo(column.Item2.Count), column.Item1);
            for (int i = 0; i < content.childCount; i++)
            {
                PlayerData player = column.Item2[i];
                Transform line = content.GetChild(i);
                Assert.That(line.Find("Name").GetComponent<Text>().text, Is.EqualTo(player.firstName + " " + player.lastName));
                Assert.That(line.Find("Crime").GetComponent<Text>().text, Is.EqualTo(player.crime));
                Assert.That(line.Find("Deceased").GetComponent<Image>().enabled, Is.EqualTo(player.deseased));
            }
        }
        // The score digits are shown through materials named for the digit, so red reads 1 and
        // blue reads 0 after the single goal.
        Assert.That(Play.Find<Renderer>("RedScore").sharedMaterial.name, Is.EqualTo("1"));
        Assert.That(Play.Find<Renderer>("BlueScore").sharedMaterial.name, Is.EqualTo("0"));
        Assert.That(Play.Find<Animator>("RedPlayer").GetCurrentAnimatorStateInfo(0).IsName("Winner"));
        Assert.That(Play.Find<Animator>("BluePlayer").GetCurrentAnimatorStateInfo(0).IsName("Loser"));

        // Red takes back a Rematch, so blue's alone starts nothing; both choosing it does.
        Play.Do("click Rematch_P1", "press Back_P1", "wait 0.1", "click Rematch_P2", "wait 1");
        // P1's Back after Rematch withdraws that choice, so P2's Rematch is a lone choice and the
        // scene stays EndGame. P1 choosing again makes two Rematches, and a second later Game is
        // loaded.
        Assert.That(Play.Scene, Is.EqualTo("EndGame"));
        Play.Do("click Rematch_P1", "wait 1");
        Assert.That(Play.Scene, Is.EqualTo("Game"));
    }

    [Test]
    public void ArrowKeysSpinTheWheelAndItsMotionAmountFollowsClampedToAQuarter()
    {
        Play.Start("Wheel");
        Rigidbody wheel = Play.Find<Rigidbody>("Wheel");
        Renderer motion = Play.Find<Renderer>("MotionVectors");

        // The amount tracks -angularVelocity.x / 100, so 0.03 to 0.1 after a quarter second of
        // UpArrow means an angular velocity x of about -3 to -10.
        Play.Do("hold UpArrow", "wait 0.25");
        float early = motion.material.GetFloat("_MotionAmount");
        Assert.That(early, Is.InRange(0.03f, 0.1f));
        Assert.That(early, Is.EqualTo(-wheel.angularVelocity.x / 100).Within(0.005f));

        Play.Do("wait 1.5", "release UpArrow", "wait 0.1");
        // After 1.75 s the formula gives more than 0.3, yet the amount reads exactly 0.25, which
        // shows the clamp at work.
        Assert.That(-wheel.angularVelocity.x / 100, Is.GreaterThan(0.3f));
        Assert.That(motion.material.GetFloat("_MotionAmount"), Is.EqualTo(0.25f));

        Play.Do("hold DownArrow", "wait 2.5", "release DownArrow");
        float back = motion.material.GetFloat("_MotionAmount");
        // Holding DownArrow turns the spin round, and the negative amount still equals the formula
        // within 0.005.
        Assert.That(back, Is.LessThan(0f));
        Assert.That(back, Is.EqualTo(-wheel.angularVelocity.x / 100).Within(0.005f));
    }

    [Test]
    public void MaterialFactoryBuildsOneNamedMaterialPerShaderAndBuildsAnewAfterDispose()
    {
        Engine.Reset();
        Shader uberShader = new Shader("Hidden/Post FX/Uber");
        MaterialFactory factory = new MaterialFactory();

        Material uber = factory.Get("Hidden/Post FX/Uber");
        Assert.That(uber.name, Is.EqualTo("PostFX - Uber"));
        Assert.That(uber.shader, Is.SameAs(uberShader));
        // A second Get for the same shader name returns the very same material, while an unknown
        // shader name throws ArgumentException rather than giving null.
        Assert.That(factory.Get("Hidden/Post FX/Uber"), Is.SameAs(uber));
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/Missing"));

        factory.Dispose();
        // One frame runs between Dispose and the check. After it, uber must compare equal to null
        // even though the variable still holds the object, and ReferenceEquals tells the fresh
        // material apart from it.
        Engine.Frame();
        Assert.That(uber == null, "disposed material destroyed");
        Material fresh = factory.Get("Hidden/Post FX/Uber");
        Assert.That(fresh != null && !ReferenceEquals(fresh, uber));
    }

    /// <summary>
    /// The end screen after a round the Game scene recorded: three convicts a team and the final score.
    /// </summary>
    static TeamData EndScreenAfter(int redScore, int blueScore)
    {
        // EndGame is started first so that PersistentScene and its TeamData exist to be filled.
        // The scene is then loaded again, so the end screen is built from the three convicts per
        // team and the scores set below.
        Play.Start("EndGame");
        TeamData teams = Play.Find<TeamData>("PersistentScene");
        foreach (TeamData.Teams team in new[] { TeamData.Teams.Red, TeamData.Teams.Blue })
        {
            for (int i = 0; i < 3; i++)
            {
                PlayerData player = new PlayerData();
                player.GeneratePlayer(null, team + "Convict", i.ToString(), "Crime" + i);
                teams.AddPlayer(team, player);
            }
        }
        teams.redFinalScore = redScore;
        teams.blueFinalScore = blueScore;
        // In the stub, LoadScene only records the scene as pending, and the 0.1 s wait lets it
        // load before the screen is used.
        SceneManager.LoadScene("EndGame");
        Play.Wait(0.1f);
        return teams;
    }

    [Test]
    public void BothChoicesGoWithTheHigherOneAndKeepOnlyTheLosersLastPlayer()
    {
        // Red won: red's Main Menu outranks blue's Rematch; blue's last convict stays for next time.
        TeamData teams = EndScreenAfter(3, 1);
        // Red won 3-1, so blue is the losing team, and its last convict, index 2 of three, is the
        // one expected to stay. Both lists are checked right after the clicks, before the
        // one-second wait that lets the menu load.
        PlayerData blueLast = teams.BlueTeam[2];
        Play.Do("click MainMenu_P1", "click Rematch_P2");
        Assert.That(teams.RedTeam, Is.Empty);
        Assert.That(teams.BlueTeam, Is.EqualTo(new[] { blueLast }));
        Play.Wait(1);
        Assert.That(Play.Scene, Is.EqualTo("MainMenu"));

        // Blue won: blue's Quit outranks red's Rematch; red's last convict stays.
        teams = EndScreenAfter(1, 2);
        PlayerData redLast = teams.RedTeam[2];
        // Blue won 2-1 this time, so red's last convict is kept, and Quit is seen only through
        // Application.quitRequested.
        Play.Do("click Rematch_P1", "click Quit_P2");
        Assert.That(Application.quitRequested);
        Assert.That(teams.RedTeam, Is.EqualTo(new[] { redLast }));
        Assert.That(teams.BlueTeam, Is.Empty);
    }

    [Test]
    public void ChoosingLocksTheButtonsNavigationAndBackUnlocksIt()
    {
        EndScreenAfter(1, 2);
        Light spotlight = Play.Find<Light>("BlueSpotlight");
        Button mainMenu = Play.Find<Button>("MainMenu_P2");

        Play.Do("click MainMenu_P2");
        // A chosen button's navigation becomes None, so the player can't move off it, and the
        // winner's spotlight dims to 2.5.
        Assert.That(mainMenu.navigation.mode, Is.EqualTo(Navigation.Mode.None));
        Assert.That(spotlight.intensity, Is.EqualTo(2.5f));

        Play.Do("press Back_P2", "wait 0.1");
        Assert.That(mainMenu.navigation.mode, Is.EqualTo(Navigation.Mode.Automatic));
        Assert.That(spotlight.intensity, Is.EqualTo(4.5f));
        // The Color32 (0, 86, 255, 255) converts to about (0, 0.337, 1, 1) as a Color, and Back
        // restores that colour together with the 4.5 intensity.
        Assert.That(spotlight.color, Is.EqualTo((Color)new Color32(0, 86, 255, 255)));
        Assert.That(Play.Scene, Is.EqualTo("EndGame"));
    }

    [Test]
    public void ScrollingToTheBottomHandsTheSelectionToRematchUnlessTheStickIsUp()
    {
        EndScreenAfter(1, 2);
        Scrollbar redBar = Play.Find<Scrollbar>("RedScrollbar");
        Scrollbar blueBar = Play.Find<Scrollbar>("BlueScrollbar");
        EventSystem p1 = Play.Find<EventSystem>("EventSystemP1");
        EventSystem p2 = Play.Find<EventSystem>("EventSystemP2");
        p1.SetSelectedGameObject(redBar.gameObject);
        p2.SetSelectedGameObject(blueBar.gameObject);

        Play.Do("slide RedScrollbar 0.5");
        Assert.That(p1.currentSelectedGameObject, Is.SameAs(redBar.gameObject), "not at the bottom");
        Play.Do("axis Vertical_P1 1", "slide RedScrollbar 0");
        Assert.That(p1.currentSelectedGameObject, Is.SameAs(redBar.gameObject), "stick pushed up");

        // P1's stick is still up; P2 reads only their own.
        Play.Do("slide BlueScrollbar 0");
        Assert.That(p2.currentSelectedGameObject, Is.SameAs(Play.Find("Rematch_P2")));

        // A Scrollbar set to the value it already holds raises no onValueChanged, so going by 0.5
        // makes the final 0 a change that the end screen hears.
        Play.Do("axis Vertical_P1 0", "slide RedScrollbar 0.5", "slide RedScrollbar 0");
        Assert.That(p1.currentSelectedGameObject, Is.SameAs(Play.Find("Rematch_P1")));
    }

    [Test]
    public void SootFadesInOnTheNetUntilOpaque()
    {
        Play.Start("Game");
        sootGenerator soot = Play.Find<sootGenerator>("NetBlue");
        Renderer net = soot.GetComponent<Renderer>();
        // The net starts fully transparent. Alpha must be partway at 0.45 s and exactly 1 by 1.45
        // s, so the fade has to end on full opacity rather than just below it.
        Assert.That(net.material.color.a, Is.EqualTo(0f));

        soot.StartCoroutine(soot.FadeSootIn());
        Play.Wait(0.45f);
        Assert.That(net.material.color.a, Is.InRange(0.3f, 0.7f));
        Play.Wait(1f);
        Assert.That(net.material.color.a, Is.EqualTo(1f));
    }

    [Test]
    public void ZombieAudioPlaysOneClipOfEachList()
    {
        Play.Start("Wheel");
        ZombieAudioController zombies = Play.Find<ZombieAudioController>("ZombieAudio");
        zombies.PlayZombieShout();
        zombies.PlayZombieSuprise();
        zombies.zombieLightHit();
        // Each entry in Play.sounds starts with the clip name and ends with "on" and the playing
        // object. Each call must add exactly one entry from its own list.
        Assert.That(Play.sounds, Has.Exactly(1).StartsWith("zombieShout").And.EndsWith("on ZombieAudio"));
        Assert.That(Play.sounds, Has.Exactly(1).StartsWith("zombieSuprise"));
        Assert.That(Play.sounds, Has.Exactly(1).StartsWith("zombieLightHit"));
    }
}
