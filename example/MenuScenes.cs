/*
 * Builds the two menu scenes as their Unity scenes would hold them: MainMenu (the dropping sign with
 * its start menu, logo select, settings panels, credits and the idle demo video) and EndGame (both
 * players' lists, buttons and event systems, the score board and the two players). Each builder
 * only creates objects, sets the fields the scripts read and wires the buttons' events.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

public static class MenuScenes
{
    public static void MainMenu()
    {
        // First, so MenuNavigation.Awake finds it as EventSystem.current.
        EventSystem eventSystem = Kit.Add<EventSystem>(Kit.Obj("EventSystem"));

        // Where the menu camera sits for each panel: Main, Player, Settings, Credits.
        GameObject views = Kit.Obj("CameraViews");
        Transform camMain = View("CamMain", views, new Vector3(0, 2.5f, -8), new Vector3(10, 0, 0));
        Transform camPlayer = View("CamPlayer", views, new Vector3(8, 2, -4), new Vector3(0, 60, 0));
        Transform camSettings = View("CamSettings", views, new Vector3(0, 3, 4), new Vector3(20, -15, 0));
        Transform camCredits = View("CamCredits", views, new Vector3(0, 5, -14), new Vector3(-10, 180, 0));

        GameObject mainCamera = Kit.Obj("Main Camera", (Transform)null, camMain.position, "MainCamera");
        mainCamera.transform.rotation = camMain.rotation;
        Kit.Add<Camera>(mainCamera);
        Kit.Add<Camera>(Kit.Obj("videoCamera", (Transform)null, new Vector3(0, 2, -10)));

        GameObject menu = Kit.Obj("Menu");
        MenuNavigation navigation = Kit.Add<MenuNavigation>(menu);
        Kit.Add<MenuController>(menu);
        Kit.Add<OptionsData>(menu);

        // The main sign drops in; its buttons appear once MenuNavigation's start coroutine shows them.
        GameObject sign = Kit.Obj("MenuSign", (Transform)null, new Vector3(0, 3, 0));
        Animator signAnimator = Kit.Add<Animator>(sign);
        signAnimator.runtimeAnimatorController = new RuntimeAnimatorController { name = "MenuSign", defaultState = "SignDrop" }
            .State("SignDrop", 2.5f);
        GameObject mainButtons = Kit.Obj("MainButtons", sign);
        GameObject play = MakeButton("PlayButton", mainButtons, new Vector3(0, 0.5f, 0), "Play", () => navigation.GoToMenuPanel(1));
        MakeButton("SettingsButton", mainButtons, new Vector3(0, 0, 0), "Settings", () => navigation.GoToMenuPanel(2));
        MakeButton("ExitButton", mainButtons, new Vector3(0, -0.5f, 0), "Exit", () => navigation.ExitGame());

        GameObject creditsSign = Kit.Obj("CreditsSign", (Transform)null, new Vector3(3, 1, 0));
        GameObject creditsButton = MakeButton("CreditsButton", creditsSign, Vector3.zero, "Credits", () => navigation.GoToMenuPanel(6));

        // The settings sign and its three panels, seen from the settings view.
        GameObject settingsSign = Kit.Obj("SettingsSign", (Transform)null, new Vector3(0.75f, 2, 10));
        GameObject audioButton = MakeButton("AudioButton", settingsSign, new Vector3(0, 0.5f, 0), "Audio", () => navigation.GoToMenuPanel(3));
        MakeButton("DisplayButton", settingsSign, new Vector3(0, 0, 0), "Display", () => navigation.GoToMenuPanel(4));
        MakeButton("ControlsButton", settingsSign, new Vector3(0, -0.5f, 0), "Controls", () => navigation.GoToMenuPanel(5));

        GameObject audioPanel = Kit.Obj("AudioPanel", (Transform)null, new Vector3(-2.5f, 2, 10));
        AudioSettings audioSettings = Kit.Add<AudioSettings>(audioPanel);
        audioSettings.masterMix = Kit.masterGroup;
        audioSettings.masterSlider = MakeSlider("MasterSlider", audioPanel, new Vector3(0, 0.75f, 0), audioSettings);
        audioSettings.sfxSlider = MakeSlider("SFXSlider", audioPanel, new Vector3(0, 0.25f, 0), audioSettings);
        audioSettings.dialogueSlider = MakeSlider("DialogueSlider", audioPanel, new Vector3(0, -0.25f, 0), audioSettings);
        audioSettings.ambienceSlider = MakeSlider("AmbienceSlider", audioPanel, new Vector3(0, -0.75f, 0), audioSettings);

        GameObject displayPanel = Kit.Obj("DisplayPanel", (Transform)null, new Vector3(-1.25f, 2, 10));
        SettingsScript settings = Kit.Add<SettingsScript>(displayPanel);
        settings.resolutionButton = MakeButton("ResolutionButton", displayPanel, new Vector3(0, 0.75f, 0), "Resolution", null).GetComponent<Button>();
        settings.refreshRateButton = MakeButton("RefreshRateButton", displayPanel, new Vector3(0, 0.25f, 0), "Refresh Rate", null).GetComponent<Button>();
        settings.displayToggle = Kit.Add<Toggle>(Kit.Obj("FullscreenToggle", displayPanel, new Vector3(0, -0.25f, 0)));
        MakeButton("ApplyButton", displayPanel, new Vector3(0, -0.75f, 0), "Apply", () => settings.SetDisplaySettings());

        GameObject controlsPanel = Kit.Obj("ControlsPanel", (Transform)null, new Vector3(3, 2, 10));
        MakeImage("ControlsLayout", controlsPanel, new Vector3(0, 0.5f, 0));
        GameObject controlsBack = MakeButton("ControlsBack", controlsPanel, new Vector3(0, -0.75f, 0), "Back", null);

        // The credits roll up from y 0 behind the main sign.
        GameObject credits = Kit.Obj("CreditsRoll", (Transform)null, new Vector3(0, 0, -20));
        Kit.Add<Text>(Kit.Obj("CreditsText", credits)).text = "Credits";
        GameObject creditsBack = MakeButton("CreditsBack", Kit.Obj("CreditsPanel", (Transform)null, new Vector3(2, 4, -19)), Vector3.zero, "Back", null);

        navigation.startMenu = new[] { mainButtons, creditsSign, settingsSign };
        navigation.animSign = signAnimator;
        navigation.menuSignSpotlight = Spot("MenuSignSpotlight", new Vector3(-1.5f, 3, -1), Color.white, 2f);
        navigation.settingsSpotlight = Spot("SettingsSpotlight", new Vector3(0.75f, 2, 9), Color.white, 2f);
        navigation.creditsSignSpotlight = Spot("CreditsSignSpotlight", new Vector3(3, 2, -1), Color.white, 2f);
        navigation.settingsMenu = new[] { audioPanel, displayPanel, controlsPanel };
        navigation.firstSelectables = new[] { play, audioButton, audioSettings.masterSlider.gameObject, settings.resolutionButton.gameObject, controlsBack, creditsBack };
        navigation.cameraTransforms = new[] { camMain, camPlayer, camSettings, camCredits };
        navigation.credits = credits;
        navigation.creditsButton = creditsButton;
        foreach (GameObject hidden in new[] { mainButtons, creditsSign, settingsSign, audioPanel, displayPanel, controlsPanel })
        {
            hidden.SetActive(false);
        }

        // Logo select: two rows of four logos, a pin and a banner per player.
        GameObject logoSelectObject = Kit.Obj("LogoSelect");
        LogoSelect logoSelect = Kit.Add<LogoSelect>(logoSelectObject);
        GameObject logoCanvas = Kit.Obj("LogoCanvas", (Transform)null, new Vector3(11, 2, 1));
        logoSelect.panelLogoSelect = Kit.Add<Canvas>(logoCanvas);
        for (int i = 0; i < 8; i++)
        {
            GameObject logo = MakeButton("LogoButton" + i, logoCanvas, new Vector3((i % 4) * 0.5f, -(i / 4) * 0.5f, 0), null, null);
            MakeImage("LogoImage" + i, logo, Vector3.zero);
        }
        logoSelect.bluePin = Kit.Obj("BluePin");
        Kit.Render<MeshRenderer>(logoSelect.bluePin, Kit.Mat("BluePin", Color.blue));
        logoSelect.redPin = Kit.Obj("RedPin");
        Kit.Render<MeshRenderer>(logoSelect.redPin, Kit.Mat("RedPin", Color.red));
        logoSelect.p1Banner = Kit.Mat("P1Banner", Color.red);
        logoSelect.p2Banner = Kit.Mat("P2Banner", Color.blue);
        Kit.Render<MeshRenderer>(Kit.Obj("RedBanner", (Transform)null, new Vector3(10, 3.5f, 1)), logoSelect.p1Banner);
        Kit.Render<MeshRenderer>(Kit.Obj("BlueBanner", (Transform)null, new Vector3(13, 3.5f, 1)), logoSelect.p2Banner);
        logoSelect.rowLength = 4;
        logoSelect.numRows = 2;
        logoSelect.fadeTex = Kit.blankTexture;

        GameObject demo = Kit.Obj("DemoVideo");
        Kit.Add<VideoPlayer>(demo);
        Kit.Add<PlayDemoVid>(demo);

        // The event system's first selected object.
        eventSystem.SetSelectedGameObject(play);
    }

    public static void EndGame()
    {
        Kit.Add<Camera>(Kit.Obj("Main Camera", (Transform)null, new Vector3(0, 1.5f, -8), "MainCamera"));

        // One event system per player; P1 plays red, P2 blue.
        EventSystem p1System = Kit.Add<EventSystem>(Kit.Obj("EventSystemP1"));
        EventSystem p2System = Kit.Add<EventSystem>(Kit.Obj("EventSystemP2"));

        // Lists: child 0 is the blue column, child 1 the red one, each column/viewport/content.
        GameObject end = Kit.Obj("EndGame", (Transform)null, new Vector3(0, 2, 0));
        EndGameScript endGame = Kit.Add<EndGameScript>(end);
        GameObject blueColumn = Kit.Obj("BlueColumn", end, new Vector3(2.5f, 0, 0));
        Kit.Obj("BlueContent", Kit.Obj("BlueViewport", blueColumn));
        GameObject redColumn = Kit.Obj("RedColumn", end, new Vector3(-2.5f, 0, 0));
        Kit.Obj("RedContent", Kit.Obj("RedViewport", redColumn));

        // A convict's line: background, portrait, frame, deceased mark, name and crime.
        GameObject info = Kit.Obj("PlayerInfo");
        Image background = Kit.Add<Image>(info);
        background.sprite = Kit.Sprite();
        background.sprite.name = "PlayerInfo";
        MakeImage("Portrait", info, new Vector3(-0.6f, 0, 0));
        MakeImage("Frame", info, new Vector3(-0.6f, 0, 0));
        MakeImage("Deceased", info, new Vector3(-0.6f, 0, 0)).enabled = false;
        Kit.Add<Text>(Kit.Obj("Name", info, new Vector3(0.2f, 0.1f, 0))).text = "Name";
        Kit.Add<Text>(Kit.Obj("Crime", info, new Vector3(0.2f, -0.1f, 0))).text = "Crime";
        endGame.playerInfo = Engine.Prefab(info);

        // Each player's buttons, in their own event system.
        GameObject p1Buttons = Kit.Obj("P1Buttons", (Transform)null, new Vector3(-4, 0, -1));
        GameObject p2Buttons = Kit.Obj("P2Buttons", (Transform)null, new Vector3(4, 0, -1));
        GameObject[] p1 =
        {
            MakeButton("Rematch_P1", p1Buttons, new Vector3(0, 1, 0), "Rematch", () => endGame.Rematch(1)),
            MakeButton("MainMenu_P1", p1Buttons, new Vector3(0, 0.5f, 0), "Main Menu", () => endGame.MainMenu(1)),
            MakeButton("Quit_P1", p1Buttons, new Vector3(0, 0, 0), "Quit", () => endGame.QuitGame(1)),
        };
        GameObject[] p2 =
        {
            MakeButton("Rematch_P2", p2Buttons, new Vector3(0, 1, 0), "Rematch", () => endGame.Rematch(2)),
            MakeButton("MainMenu_P2", p2Buttons, new Vector3(0, 0.5f, 0), "Main Menu", () => endGame.MainMenu(2)),
            MakeButton("Quit_P2", p2Buttons, new Vector3(0, 0, 0), "Quit", () => endGame.QuitGame(2)),
        };
        foreach (GameObject button in p1)
        {
            Kit.clickOwner[button] = p1System;
        }
        foreach (GameObject button in p2)
        {
            Kit.clickOwner[button] = p2System;
        }

        // The scrollbars start at the top; reaching the bottom hands the selection to Rematch.
        Scrollbar p1Scrollbar = MakeScrollbar("RedScrollbar", redColumn, p1[0], p1System, 1);
        Scrollbar p2Scrollbar = MakeScrollbar("BlueScrollbar", blueColumn, p2[0], p2System, 2);

        // The score board: two score digits and the clock's three, showing 0.
        Material[] numbers = new Material[10];
        for (int i = 0; i < 10; i++)
        {
            numbers[i] = Kit.Mat(i.ToString(), Color.white);
        }
        GameObject board = Kit.Obj("ScoreBoard", (Transform)null, new Vector3(0, 5, 2));
        ScoreBoard scoreBoard = Kit.Add<ScoreBoard>(board);
        scoreBoard.numberMats = numbers;
        scoreBoard.redScore = Digit("RedScore", board, new Vector3(-1.5f, 0, 0), numbers[0]);
        scoreBoard.blueScore = Digit("BlueScore", board, new Vector3(1.5f, 0, 0), numbers[0]);
        scoreBoard.clockMins = Digit("ClockMins", board, new Vector3(-0.5f, 0.5f, 0), numbers[0]);
        scoreBoard.clockTensOfSecs = Digit("ClockTensOfSecs", board, new Vector3(0, 0.5f, 0), numbers[0]);
        scoreBoard.clockSecs = Digit("ClockSecs", board, new Vector3(0.5f, 0.5f, 0), numbers[0]);

        // The two players, who cheer or sulk.
        RuntimeAnimatorController playerController = new RuntimeAnimatorController { name = "EndGamePlayer", defaultState = "Idle" }
            .State("Idle", 2f).State("Winner", 3f).State("Loser", 3f);
        GameObject redPlayer = Kit.Obj("RedPlayer", (Transform)null, new Vector3(-2, 0, 2));
        Kit.Add<Animator>(redPlayer).runtimeAnimatorController = playerController;
        GameObject bluePlayer = Kit.Obj("BluePlayer", (Transform)null, new Vector3(2, 0, 2));
        Kit.Add<Animator>(bluePlayer).runtimeAnimatorController = playerController;

        endGame.p1EventSystem = p1System;
        endGame.p2EventSystem = p2System;
        endGame.p1Button = p1[0];
        endGame.p2Button = p2[0];
        endGame.p1Scrollbar = p1Scrollbar;
        endGame.p2Scrollbar = p2Scrollbar;
        endGame.redPlayer = redPlayer;
        endGame.bluePlayer = bluePlayer;
        endGame.redSpotlight = Spot("RedSpotlight", new Vector3(-4, 1, -2), new Color32(255, 0, 0, 255), 1f);
        endGame.blueSpotlight = Spot("BlueSpotlight", new Vector3(4, 1, -2), new Color32(0, 86, 255, 255), 4.5f);
        endGame.redScore = scoreBoard.redScore;
        endGame.blueScore = scoreBoard.blueScore;
        endGame.fadeTex = Kit.blankTexture;

        // Each event system's first selected object.
        p1System.SetSelectedGameObject(p1[0]);
        p2System.SetSelectedGameObject(p2[0]);
    }

    /// <summary>
    /// A UI button with an optional label and click listener.
    /// </summary>
    static GameObject MakeButton(string name, GameObject parent, Vector3 position, string label, UnityAction onClick)
    {
        GameObject g = Kit.Obj(name, parent, position);
        Button button = Kit.Add<Button>(g);
        if (label != null)
        {
            Kit.Add<Text>(Kit.Obj(name + "Label", g)).text = label;
        }
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return g;
    }

    static Image MakeImage(string name, GameObject parent, Vector3 position)
    {
        Image image = Kit.Add<Image>(Kit.Obj(name, parent, position));
        image.sprite = Kit.Sprite();
        image.sprite.name = name;
        image.sprite.texture.name = name;
        return image;
    }

    /// <summary>
    /// A volume slider laid out as Unity's: Background, Fill Area/Fill, Handle Slide Area/Handle.
    /// </summary>
    static Slider MakeSlider(string name, GameObject parent, Vector3 position, AudioSettings audioSettings)
    {
        GameObject g = Kit.Obj(name, parent, position);
        Slider slider = Kit.Add<Slider>(g);
        slider.minValue = -80f;
        slider.maxValue = 20f;
        MakeImage(name + "Background", g, Vector3.zero);
        MakeImage(name + "Fill", Kit.Obj(name + "FillArea", g), Vector3.zero);
        MakeImage(name + "Handle", Kit.Obj(name + "HandleArea", g), new Vector3(0, 0, -0.05f));
        slider.onValueChanged.AddListener(value => audioSettings.ValueChanged(slider));
        return slider;
    }

    static Scrollbar MakeScrollbar(string name, GameObject column, GameObject button, EventSystem system, int player)
    {
        GameObject g = Kit.Obj(name, column, new Vector3(1.2f, 0, 0));
        Scrollbar scrollbar = Kit.Add<Scrollbar>(g);
        scrollbar.value = 1f;
        MyScrollView view = Kit.Add<MyScrollView>(g);
        view.scrollbar = scrollbar;
        view.button = button;
        view.eventSystem = system;
        scrollbar.onValueChanged.AddListener(value => view.ValueChanged(player));
        return scrollbar;
    }

    static Transform View(string name, GameObject parent, Vector3 position, Vector3 angles)
    {
        Transform t = Kit.Obj(name, parent, position).transform;
        t.eulerAngles = angles;
        return t;
    }

    static Light Spot(string name, Vector3 position, Color colour, float intensity)
    {
        Light light = Kit.Add<Light>(Kit.Obj(name, (Transform)null, position));
        light.color = colour;
        light.intensity = intensity;
        return light;
    }

    static GameObject Digit(string name, GameObject board, Vector3 position, Material material)
    {
        GameObject g = Kit.Obj(name, board, position);
        Kit.Render<MeshRenderer>(g, material);
        return g;
    }
}
