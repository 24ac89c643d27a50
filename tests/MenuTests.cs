/*
 * The menus: the intro fade, the loading screen, the main menu's panels and credits, the team logo
 * select, the idle demo video and the display and audio settings, each driven as a player would.
 */
using System.Globalization;
using System.Linq;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Drives each menu scene as a player would and checks what the player would see. Each test starts
/// a scene with Play.Start, sends input lines through Play.Do and lets time pass with Play.Wait. It
/// then inspects named objects, the active scene, the event system's selection, the audio mixer or
/// the screen mode. The small helpers read back shared state, such as the alpha of the last drawn
/// fade texture and a button's label. Animations only advance while a test waits, so the order of
/// waits and commands matters: a command sent too early lands in an earlier state.
/// </summary>
[TestFixture]
public class MenuTests
{
    /// <summary>
    /// The main menu, once the sign's start animation has ended and it takes clicks.
    /// </summary>
    static void MainMenu()
    {
        Play.Start("MainMenu");
        // 1.8 seconds covers the start animation: the navigation test finds MainButtons inactive
        // at 0.1 seconds and active at 1.8 seconds (0.1 + 1.7).
        Play.Wait(1.8f);
    }

    static float FadeAlpha()
    {
        // Takes the most recent DrawTexture record, so the alpha belongs to the last frame drawn,
        // and Last throws if none was recorded. For a record containing "alpha=0.35 ", the text is
        // split after "alpha=" and cut at the next space, and 0.35 is parsed with the invariant
        // culture so the decimal point does not depend on locale.
        string draw = GUI.draws.Last(d => d.StartsWith("DrawTexture"));
        return float.Parse(draw.Split("alpha=")[1].Split(' ')[0], CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Pushes a stick one way, then centres it.
    /// </summary>
    static void Flick(string axis, int value)
    {
        // The 0.05 seconds spent centred lets the menu see a release between flicks; a held stick
        // moves only one step, so two pushes with no release between them would count as one.
        Play.Do("axis " + axis + " " + value, "wait 0.1", "axis " + axis + " 0", "wait 0.05");
    }

    static string Label(string button)
    {
        // Reads the first Text under the button, which the display tests compare with mode strings
        // such as "1920x1080".
        return Play.Find(button).GetComponentInChildren<Text>().text;
    }

    static float Distance(string a, string b)
    {
        // Measures the world-space distance between two objects; the tests treat under 0.05 as a
        // camera having arrived and under 0.3 as a pin sitting on a logo button.
        return Vector3.Distance(Play.Find(a).transform.position, Play.Find(b).transform.position);
    }

    static GameObject Selected
    {
        // This can be null when nothing is selected; the tests read its name after Back to see
        // where focus returned.
        get { return EventSystem.current.currentSelectedGameObject; }
    }

    [Test]
    public void IntroFadesInHoldsThenFadesOutIntoTheMainMenu()
    {
        Play.Start("IntroVideo");
        Play.Wait(0.05f);
        // The screen is nearly opaque just after the start and fully clear at 4.05 seconds. At
        // 4.75 seconds it is fading back over 0.3 while still in the intro, and at 5.05 seconds
        // the main menu has loaded.
        Assert.That(FadeAlpha(), Is.GreaterThan(0.9f));
        Play.Wait(4f);
        Assert.That(FadeAlpha(), Is.EqualTo(0f));
        Play.Wait(0.7f);
        Assert.That(FadeAlpha(), Is.GreaterThan(0.3f));
        Assert.That(Play.Scene, Is.EqualTo("IntroVideo"));
        Play.Wait(0.3f);
        Assert.That(Play.Scene, Is.EqualTo("MainMenu"));
    }

    [Test]
    public void LoadingScreenLoadsTheGameAfterThreeSeconds()
    {
        Play.Start("Loading");
        // Brackets the three-second load: at 2.9 seconds the loading scene is still active, and at
        // 3.1 seconds the game is.
        Play.Wait(2.9f);
        Assert.That(Play.Scene, Is.EqualTo("Loading"));
        Play.Wait(0.2f);
        Assert.That(Play.Scene, Is.EqualTo("Game"));
    }

    [Test]
    public void MainMenuOpensPanelsMovesTheCameraRollsCreditsAndExits()
    {
        Play.Start("MainMenu");
        Play.Wait(0.1f);
        // Reached through the sign's transform because GameObject.Find does not return inactive
        // objects, and MainButtons starts out inactive.
        GameObject mainButtons = Play.Find("MenuSign").transform.Find("MainButtons").gameObject;
        Assert.That(mainButtons.activeSelf, Is.False);
        Play.Wait(1.7f);
        Assert.That(mainButtons.activeSelf, Is.True);
        // Compared exactly: the spotlight sits at the selected button's height, and PlayButton is
        // selected first.
        Assert.That(Play.Find("MenuSignSpotlight").transform.position.y, Is.EqualTo(Play.Find("PlayButton").transform.position.y));

        // The 5 seconds give the camera time to travel to the CamSettings anchor.
        Play.Do("click SettingsButton", "wait 5");
        Assert.That(Distance("Main Camera", "CamSettings"), Is.LessThan(0.05f));
        Assert.That(Play.Find("SettingsSpotlight").transform.position.y, Is.EqualTo(Play.Find("AudioButton").transform.position.y));

        Play.Do("click DisplayButton", "wait 0.1");
        GameObject display = Play.Find("DisplayPanel");
        Assert.That(Play.Find("SettingsSpotlight").transform.position.y, Is.EqualTo(Play.Find("ResolutionButton").transform.position.y));
        // Back from a settings sub-panel closes it and selects AudioButton, not the DisplayButton
        // that opened it.
        Play.Do("press Back_P1", "wait 0.1");
        Assert.That(display.activeSelf, Is.False);
        Assert.That(Selected.name, Is.EqualTo("AudioButton"));

        Play.Do("press Back_P1", "wait 5");
        Assert.That(Distance("Main Camera", "CamMain"), Is.LessThan(0.05f));

        Play.Do("click CreditsButton", "wait 4");
        Assert.That(Distance("Main Camera", "CamCredits"), Is.LessThan(0.05f));
        // After 4 seconds the credits have started scrolling upward; Back snaps them to y 0 and
        // selects PlayButton.
        Assert.That(Play.Find("CreditsRoll").transform.position.y, Is.GreaterThan(0.5f));
        Play.Do("press Back_P1", "wait 0.1");
        Assert.That(Play.Find("CreditsRoll").transform.position.y, Is.EqualTo(0f));
        Assert.That(Selected.name, Is.EqualTo("PlayButton"));
        // 52 seconds is longer than the credits run, so this checks that an interrupted roll does
        // not later pull the camera away from the settings view.
        Play.Do("click SettingsButton", "wait 52");
        Assert.That(Distance("Main Camera", "CamSettings"), Is.LessThan(0.05f), "the credits left behind move nothing");

        Play.Do("click ExitButton");
        // Exit is checked through a quit request that the test can read.
        Assert.That(Application.quitRequested, Is.True);
    }

    [Test]
    public void LogoSelectMovesPinsSelectsRefusesTheSameLogoAndStartsTheGame()
    {
        MainMenu();
        // The 0.6 seconds let the logo select open; the red pin starts on LogoButton3 and the blue
        // pin on LogoButton0.
        Play.Do("click PlayButton", "wait 0.6");
        LogoSelect logos = Play.Find<LogoSelect>("LogoSelect");
        Material redBanner = Play.Find<MeshRenderer>("RedBanner").sharedMaterial;
        Material blueBanner = Play.Find<MeshRenderer>("BlueBanner").sharedMaterial;
        Assert.That(Distance("RedPin", "LogoButton3"), Is.LessThan(0.3f));
        Assert.That(redBanner.mainTexture.name, Is.EqualTo("LogoImage3"));
        Assert.That(blueBanner.mainTexture.name, Is.EqualTo("LogoImage0"));

        // The rows hold four logos, 0 to 3 above 4 to 7. Red goes left from 3 to 2, then down to
        // 6; blue goes down from 0 to 4, then right twice to 6.
        Flick("Horizontal_P1", -1);
        Flick("Vertical_P1", -1);
        Assert.That(Distance("RedPin", "LogoButton6"), Is.LessThan(0.3f));
        Assert.That(redBanner.mainTexture.name, Is.EqualTo("LogoImage6"));
        Flick("Vertical_P2", -1);
        Flick("Horizontal_P2", 1);
        Flick("Horizontal_P2", 1);
        Assert.That(Distance("BluePin", "LogoButton6"), Is.LessThan(0.3f));
        Assert.That(blueBanner.mainTexture.name, Is.EqualTo("LogoImage6"));

        // Red confirms first, so blue's confirm on the same logo is refused; Back then clears
        // red's choice but leaves the scene as MainMenu.
        Play.Do("press Jump_P1", "wait 0.1", "press Jump_P2", "wait 0.1");
        Assert.That(logos.p1Selected, Is.True);
        Assert.That(logos.p2Selected, Is.False, "both on one logo");
        Play.Do("press Back_P1", "wait 0.1");
        Assert.That(logos.p1Selected, Is.False);
        Assert.That(Play.Scene, Is.EqualTo("MainMenu"));

        // Blue moves to 7, so the two logos differ and both confirms are accepted; the game loads
        // between 0.5 and 1.3 seconds after blue's confirm.
        Flick("Horizontal_P2", 1);
        Assert.That(blueBanner.mainTexture.name, Is.EqualTo("LogoImage7"));
        Play.Do("press Jump_P1", "wait 0.1", "press Jump_P2", "wait 0.5");
        Assert.That(Play.Scene, Is.EqualTo("MainMenu"));
        Play.Wait(0.8f);
        Assert.That(Play.Scene, Is.EqualTo("Game"));
    }

    [Test]
    public void IdleMenuPlaysTheDemoVideoUntilTheStickMoves()
    {
        Play.Start("MainMenu");
        Camera main = Play.Find<Camera>("Main Camera");
        Camera video = Play.Find<Camera>("videoCamera");
        VideoPlayer player = Play.Find<VideoPlayer>("DemoVideo");
        // The demo starts between 299 and 300.5 seconds without input, and the video camera takes
        // over from the main camera.
        Play.Wait(299f);
        Assert.That(player.isPlaying, Is.False);
        Play.Wait(1.5f);
        Assert.That(player.isPlaying, Is.True);
        Assert.That(video.enabled && !main.enabled, Is.True);

        // A 0.5 push on player two's stick ends the demo and restores the main camera.
        Play.Do("axis Vertical_P2 0.5", "wait 0.1", "axis Vertical_P2 0");
        Assert.That(player.isPlaying, Is.False);
        Assert.That(main.enabled && !video.enabled, Is.True);
    }

    [Test]
    public void DisplaySettingsShowTheModeCycleItAndApplyIt()
    {
        MainMenu();
        Play.Do("click SettingsButton", "click DisplayButton", "wait 0.1");
        // The panel opens on 1920x1080 at 60hz, in fullscreen.
        Assert.That(Label("ResolutionButton"), Is.EqualTo("1920x1080"));
        Assert.That(Label("RefreshRateButton"), Is.EqualTo("60hz"));
        Assert.That(Play.Find<Toggle>("FullscreenToggle").isOn, Is.True);

        // On the resolution button, a push right goes from 1920x1080 to 1280x720; after
        // RefreshRateButton is clicked, a push left gives 144hz.
        Flick("Horizontal_P1", 1);
        Assert.That(Label("ResolutionButton"), Is.EqualTo("1280x720"));
        Play.Do("click RefreshRateButton");
        Flick("Horizontal_P1", -1);
        Assert.That(Label("RefreshRateButton"), Is.EqualTo("144hz"));
        // The toggle is set directly, not through input; Apply is then expected to set the mode
        // and the windowed state together.
        Play.Find<Toggle>("FullscreenToggle").isOn = false;
        Play.Do("click ApplyButton");
        Resolution mode = Screen.currentResolution;
        Assert.That(new[] { mode.width, mode.height, mode.refreshRate }, Is.EqualTo(new[] { 1280, 720, 144 }));
        Assert.That(Screen.fullScreen, Is.False);
    }

    [Test]
    public void AudioSlidersStartAtTheMixerAndSetIt()
    {
        MainMenu();
        // These values are set after the scene has started but before the audio panel opens, so
        // the sliders cannot take their values any earlier than the panel's opening.
        Kit.mixer.SetFloat("MasterVolume", -10f);
        Kit.mixer.SetFloat("SFXVolume", -20f);
        Kit.mixer.SetFloat("VoiceVolume", 5f);
        Kit.mixer.SetFloat("AmbienceVolume", -40f);
        Play.Do("click SettingsButton", "click AudioButton", "wait 0.1");
        // The two arrays pair up by index, so DialogueSlider drives VoiceVolume.
        string[] sliders = { "MasterSlider", "SFXSlider", "DialogueSlider", "AmbienceSlider" };
        string[] volumes = { "MasterVolume", "SFXVolume", "VoiceVolume", "AmbienceVolume" };
        Assert.That(sliders.Select(s => Play.Find<Slider>(s).value), Is.EqualTo(new[] { -10f, -20f, 5f, -40f }));

        for (int i = 0; i < 4; i++)
        {
            // Slider i is moved to -70 + 20i, giving -70, -50, -30 and -10, and the matching mixer
            // parameter must then read the same value.
            Play.Do("slide " + sliders[i] + " " + (-70 + i * 20));
            float volume;
            Kit.mixer.GetFloat(volumes[i], out volume);
            Assert.That(volume, Is.EqualTo(-70f + i * 20), volumes[i]);
        }
    }

    /// <summary>
    /// Flicks the stick a number of times, noting the selected button's label after each.
    /// </summary>
    static string[] Cycle(string button, int direction, int times)
    {
        // ToArray forces the lazy Select, so each flick happens in turn and its label is read
        // right after it.
        return Enumerable.Range(0, times).Select(i =>
        {
            Flick("Horizontal_P1", direction);
            return Label(button);
        }).ToArray();
    }

    [Test]
    public void DisplayModesAreDistinctAndWrapBothWays()
    {
        MainMenu();
        Play.Do("click SettingsButton", "click DisplayButton", "wait 0.1");
        // Held right for a while, the stick moves one step only.
        Play.Do("axis Horizontal_P1 1", "wait 0.5", "axis Horizontal_P1 0", "wait 0.05");
        // The half-second hold moves from 1920x1080 to 1280x720, the same as a single flick.
        Assert.That(Label("ResolutionButton"), Is.EqualTo("1280x720"));
        // Going right, the order is 1920x1080, 1280x720, 2560x1440 and back around. Going left
        // from 1280x720, the labels are 1920x1080, 2560x1440, then 1280x720 again, so three steps
        // in either direction return to the start.
        Assert.That(Cycle("ResolutionButton", 1, 3), Is.EqualTo(new[] { "2560x1440", "1920x1080", "1280x720" }));
        Assert.That(Cycle("ResolutionButton", -1, 3), Is.EqualTo(new[] { "1920x1080", "2560x1440", "1280x720" }));

        Play.Do("click RefreshRateButton");
        // With two rates, pushes in either direction from 60hz alternate between 144hz and 60hz.
        Assert.That(Cycle("RefreshRateButton", 1, 2), Is.EqualTo(new[] { "144hz", "60hz" }));
        Assert.That(Cycle("RefreshRateButton", -1, 2), Is.EqualTo(new[] { "144hz", "60hz" }));
    }

    [Test]
    public void LogoPinsStopAtTheRowEdges()
    {
        MainMenu();
        Play.Do("click PlayButton", "wait 0.6");
        // Red starts on 3, the last logo in the top row, and neither right nor up moves it.
        Flick("Horizontal_P1", 1);
        Flick("Vertical_P1", 1);
        Assert.That(Distance("RedPin", "LogoButton3"), Is.LessThan(0.3f), "right of the last, above the first row");
        Flick("Vertical_P1", -1);
        Flick("Horizontal_P1", 1);
        Assert.That(Distance("RedPin", "LogoButton7"), Is.LessThan(0.3f), "right of the last in row two");
        // From 7, four pushes left reach 4 and stop there; down from the bottom row stays put.
        for (int i = 0; i < 4; i++)
        {
            Flick("Horizontal_P1", -1);
        }
        Flick("Vertical_P1", -1);
        Assert.That(Distance("RedPin", "LogoButton4"), Is.LessThan(0.3f), "left of the first in row two, below the last row");
        Flick("Horizontal_P2", -1);
        Assert.That(Distance("BluePin", "LogoButton0"), Is.LessThan(0.3f), "left of the first");
    }

    [Test]
    public void BackLeavesEachPanelForItsParentAndStartClicksWait()
    {
        Play.Start("MainMenu");
        MenuNavigation menu = Play.Find<MenuNavigation>("Menu");
        Play.Wait(0.5f);
        // Clicks at 0.5 seconds fall inside the start animation and are ignored, so the menu stays
        // on Main.
        Play.Do("click SettingsButton", "click PlayButton");
        Assert.That(menu.currentMenu, Is.EqualTo(MenuNavigation.MenuPanel.Main), "clicked during the start animation");
        // 0.5 + 1.3 = 1.8 seconds, the same wait that MainMenu uses.
        Play.Wait(1.3f);

        foreach (string panel in new[] { "Audio", "Display", "Controls" })
        {
            // For each sub-panel, the first Back returns to Settings with AudioButton selected,
            // and the second returns to Main with PlayButton selected.
            Play.Do("click SettingsButton", "click " + panel + "Button", "wait 0.1");
            GameObject opened = Play.Find(panel + "Panel");
            Play.Do("press Back_P1", "wait 0.1");
            Assert.That(menu.currentMenu, Is.EqualTo(MenuNavigation.MenuPanel.Settings), panel);
            Assert.That(opened.activeSelf, Is.False, panel);
            Assert.That(Selected.name, Is.EqualTo("AudioButton"), panel);
            Play.Do("press Back_P1", "wait 0.1");
            Assert.That(menu.currentMenu, Is.EqualTo(MenuNavigation.MenuPanel.Main), panel);
            Assert.That(Selected.name, Is.EqualTo("PlayButton"), panel);
        }

        // Back from the logo select returns to Main and turns the logo buttons off.
        Play.Do("click PlayButton", "wait 0.6", "press Back_P1", "wait 0.1");
        Assert.That(menu.currentMenu, Is.EqualTo(MenuNavigation.MenuPanel.Main), "Player");
        Assert.That(Play.Find<LogoSelect>("LogoSelect").buttonsActive, Is.False);

        // Left alone, the credits roll up to 25 and return to the main menu.
        Play.Do("click CreditsButton", "wait 28.5");
        // Here Main is reached through the credits ending, not through Back.
        Assert.That(menu.currentMenu, Is.EqualTo(MenuNavigation.MenuPanel.Main), "Credits");
        Assert.That(Play.Find("CreditsRoll").transform.position.y, Is.EqualTo(0f));
    }

    [Test]
    public void SelectingTheCreditsButtonLightsTheCreditsSign()
    {
        MainMenu();
        Light menuLight = Play.Find<Light>("MenuSignSpotlight");
        Light creditsLight = Play.Find<Light>("CreditsSignSpotlight");
        // The stick's UI navigation moves the event system's selection.
        EventSystem.current.SetSelectedGameObject(Play.Find("CreditsButton"));
        Play.Wait(0.05f);
        // Selecting CreditsButton moves the light to the credits sign; selecting ExitButton moves
        // it back, and the menu light then sits at that button's height.
        Assert.That(creditsLight.enabled && !menuLight.enabled, Is.True);
        EventSystem.current.SetSelectedGameObject(Play.Find("ExitButton"));
        Play.Wait(0.05f);
        Assert.That(menuLight.enabled && !creditsLight.enabled, Is.True);
        Assert.That(menuLight.transform.position.y, Is.EqualTo(Play.Find("ExitButton").transform.position.y));
    }

    [Test]
    public void DemoIdleCountIgnoresSticksInsideTheDeadZone()
    {
        Play.Start("MainMenu");
        PlayDemoVid demo = Play.Find<PlayDemoVid>("DemoVideo");
        // 0.2 lies inside the dead zone, so the idle timer keeps counting to about 1 second; -0.3
        // lies outside it and resets the timer to 0.
        Play.Do("axis Horizontal_P1 0.2", "wait 1");
        Assert.That(demo.demoTimer, Is.EqualTo(1f).Within(0.05f));
        Play.Do("axis Horizontal_P1 -0.3", "wait 0.1");
        Assert.That(demo.demoTimer, Is.EqualTo(0f));
    }
}
