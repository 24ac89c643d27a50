/*
 * Runs the main menu: a camera glides between fixed viewpoints, spotlights follow the highlighted
 * control, and UI buttons call GoToMenuPanel with a panel number. Each panel change updates
 * currentMenu and currentTransform. Update then eases the camera toward
 * cameraTransforms[currentTransform] every frame and routes Back input to BackOutOfMenu, which
 * climbs one level. The animationPlaying flag is cleared by WaitForStartAnim after the intro, and
 * until then it blocks the top-level moves. Credits run as a coroutine that sets creditsPlaying,
 * and Update reads that flag to scroll the credits object upward.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.Collections;

public class MenuNavigation : MonoBehaviour
{
    public Camera menuCamera;
    public enum MenuPanel { Main, Player, Settings, Audio, Display, Controls, Credits}
    public MenuPanel currentMenu;

    public GameObject[] startMenu = new GameObject [3];
    public Animator animSign;
    public Light menuSignSpotlight;
    public Light settingsSpotlight;
    public Light creditsSignSpotlight;
    /// <summary>
    /// Sub-panels shown and hidden by panel changes: index 0 audio, 1 display, 2 controls.
    /// </summary>
    public GameObject[] settingsMenu = new GameObject[3];
    /// <summary>
    /// Default selection per panel as read by GoToMenuPanel and BackOutOfMenu: 0 main, 1 settings,
    /// 2 audio, 3 display, 4 controls, 5 credits.
    /// </summary>
    public GameObject[] firstSelectables = new GameObject[5];
    /// <summary>
    /// Viewpoints indexed by currentTransform as set in ChangeCameraTarget: 0 main, 1 player, 2
    /// settings, 3 credits.
    /// </summary>
    public Transform[] cameraTransforms = new Transform[3];

    public GameObject credits;
    public GameObject creditsButton;


    int currentTransform;
    float x, y, z;

    /// <summary>
    /// Starts true so the guarded cases of GoToMenuPanel ignore input until WaitForStartAnim clears
    /// it.
    /// </summary>
    bool animationPlaying = true;
    EventSystem eventSystem;
    GameObject lastSelectedObject;

    PlayDemoVid demo;
    LogoSelect logoSelect;
    /// <summary>
    /// Recorded in Awake, before anything moves the credits, so BackOutOfMenu can rewind the
    /// scroll.
    /// </summary>
    float creditStartY;
    bool creditsPlaying;
    Coroutine creditsRoll;

    void Awake()
    {
        creditStartY = credits.transform.position.y;
        menuCamera = Camera.main;
        eventSystem = EventSystem.current;
        logoSelect = FindObjectOfType<LogoSelect>();
        demo = FindObjectOfType<PlayDemoVid>();
        logoSelect.buttonsActive = false;
        StartCoroutine(WaitForStartAnim());
    }

    IEnumerator WaitForStartAnim()
    {
        yield return new WaitForSeconds(0.25f);
        foreach (GameObject menu in startMenu)
        {
            menu.SetActive(true);
        }
        // Waits one second less than the sign's current layer-0 state length; for a 3 s clip that
        // is 2 s, after which input is accepted.
        yield return new WaitForSeconds(animSign.GetCurrentAnimatorStateInfo(0).length - 1f);
        animationPlaying = false;
    }

    /// <summary>
    /// Fires the trigger, waits one second less than animSign's current state length, then
    /// retargets the camera to menuPos; animationPlaying stays true for the whole wait.
    /// </summary>
    IEnumerator WaitForAnimation(Animator animator, int animHash, MenuPanel menuPos)
    {
        animationPlaying = true;
        animator.SetTrigger(animHash);
        yield return new WaitForSeconds(animSign.GetCurrentAnimatorStateInfo(0).length - 1f);
        ChangeCameraTarget(menuPos);
        animationPlaying = false;
    }

    void Update()
    {
        if (creditsPlaying)
        { 
            // Adding deltaTime each frame raises the credits one world unit per second.
            credits.transform.position += new Vector3(0, Time.deltaTime, 0);

            // Back from either player, Escape, or the credits passing height 25 ends the roll;
            // starting at y = -20, the limit is reached after about 45 s of scrolling.
            if (Input.GetButtonDown("Back_P1") || Input.GetButtonDown("Back_P2") || Input.GetKey(KeyCode.Escape) || credits.transform.position.y > 25f)
            { BackOutOfMenu(); }
        }

        // While Credits or Controls is open, PlayDemoVid's demoTimer is held at zero every frame.
        if (currentMenu == MenuPanel.Credits || currentMenu == MenuPanel.Controls)
        {
            demo.demoTimer = 0;
        }

        // A left click outside any UI element would otherwise clear the selection; restoring last
        // frame's object keeps pad and keyboard navigation working.
        if (Input.GetMouseButton(0) && !EventSystem.current.IsPointerOverGameObject())
        {
            EventSystem.current.SetSelectedGameObject(lastSelectedObject);
        }


        if (menuCamera.transform.position != cameraTransforms[currentTransform].position || menuCamera.transform.eulerAngles != cameraTransforms[currentTransform].eulerAngles)
        {
            // Each frame covers 2.5% of the remaining gap: from 10 units away the camera moves
            // 0.25, then 0.24375, slowing as it nears the target.
            menuCamera.transform.position = Vector3.Lerp(menuCamera.transform.position, cameraTransforms[currentTransform].position, 0.025f); // Lerp position
            
            // LerpAngle takes the shorter way around, so 350 to 10 degrees turns through 0 rather
            // than back through 180.
            x = Mathf.LerpAngle(menuCamera.transform.eulerAngles.x, cameraTransforms[currentTransform].eulerAngles.x, 0.025f);// Lerp angle
            y = Mathf.LerpAngle(menuCamera.transform.eulerAngles.y, cameraTransforms[currentTransform].eulerAngles.y, 0.025f);// Lerp angle
            z = Mathf.LerpAngle(menuCamera.transform.eulerAngles.z, cameraTransforms[currentTransform].eulerAngles.z, 0.025f);// Lerp angle

            menuCamera.transform.eulerAngles = new Vector3(x, y, z);
        }

        // While LogoSelect reports player one selected, Back_P1 is left to it and does not leave
        // the panel.
        if (Input.GetButtonDown("Back_P1") && !logoSelect.p1Selected)
        {
            BackOutOfMenu();
        }

        if (EventSystem.current.currentSelectedGameObject != null)
        {
            LightSelectedGameObject();
        }

        // Stored last so next frame's mouse check restores this frame's selection.
        lastSelectedObject = EventSystem.current.currentSelectedGameObject;
    }


    private void LightSelectedGameObject()
    {
        switch (currentMenu)
        {
            case MenuPanel.Main:
                // Compares the objects' string forms rather than references; any selection other
                // than the credits button lights the main sign at that selection's height.
                if (EventSystem.current.currentSelectedGameObject.ToString() != creditsButton.ToString())
                { 
                    menuSignSpotlight.enabled = true;
                    creditsSignSpotlight.enabled = false;
                    menuSignSpotlight.transform.position = new Vector3(menuSignSpotlight.transform.position.x, EventSystem.current.currentSelectedGameObject.transform.position.y, menuSignSpotlight.transform.position.z);
                }
                else
                {
                    creditsSignSpotlight.enabled = true;
                    menuSignSpotlight.enabled = false;
                }
                break;

            case MenuPanel.Player:
                break;

            case MenuPanel.Settings:
                settingsSpotlight.transform.position = new Vector3(0.75f, EventSystem.current.currentSelectedGameObject.transform.position.y, EventSystem.current.currentSelectedGameObject.transform.position.z);
                break;

            case MenuPanel.Audio:
                // The light follows the first child of the selected object's third child, so every
                // audio selectable needs that hierarchy.
                settingsSpotlight.transform.position = new Vector3(-4f, EventSystem.current.currentSelectedGameObject.transform.GetChild(2).GetChild(0).transform.position.y, EventSystem.current.currentSelectedGameObject.transform.GetChild(2).GetChild(0).transform.position.z);
                break;

            case MenuPanel.Display:
                settingsSpotlight.transform.position = new Vector3(-1.25f, EventSystem.current.currentSelectedGameObject.transform.position.y, EventSystem.current.currentSelectedGameObject.transform.position.z);
                break;

            case MenuPanel.Controls:
                settingsSpotlight.transform.position = new Vector3(3, EventSystem.current.currentSelectedGameObject.transform.position.y, EventSystem.current.currentSelectedGameObject.transform.position.z);
                break;
        }
    }

    /// <summary>
    /// Climbs one level from currentMenu; from Main nothing happens. The settings sub-panels only
    /// hide their panel and reselect the settings default, leaving the camera on the settings view.
    /// </summary>
    private void BackOutOfMenu()
    {
        switch (currentMenu)
        {
            case MenuPanel.Main:
                break;

            case MenuPanel.Player:
                EventSystem.current.SetSelectedGameObject(firstSelectables[0]);
                ChangeCameraTarget(MenuPanel.Main);
                currentMenu = MenuPanel.Main;
                // Disables LogoSelect's buttons again, undoing the delayed enable from
                // GoToMenuPanel.
                logoSelect.buttonsActive = false;
                break;

            case MenuPanel.Settings:
                EventSystem.current.SetSelectedGameObject(firstSelectables[0]);
                ChangeCameraTarget(MenuPanel.Main);
                currentMenu = MenuPanel.Main;
                break;

            case MenuPanel.Audio:
                EventSystem.current.SetSelectedGameObject(firstSelectables[1]);
                settingsMenu[0].SetActive(false);
                currentMenu = MenuPanel.Settings;
                break;

            case MenuPanel.Display:
                EventSystem.current.SetSelectedGameObject(firstSelectables[1]);
                settingsMenu[1].SetActive(false);
                currentMenu = MenuPanel.Settings;
                break;

            case MenuPanel.Controls:
                settingsSpotlight.enabled = true;
                EventSystem.current.SetSelectedGameObject(firstSelectables[1]);
                settingsMenu[2].SetActive(false);
                currentMenu = MenuPanel.Settings;
                break;

            case MenuPanel.Credits:
                // Stops the roll, halts scrolling and puts the credits back at creditStartY before
                // returning to the main view.
                StopCoroutine(creditsRoll);
                creditsPlaying = false;
                credits.transform.position = new Vector3(credits.transform.position.x, creditStartY, credits.transform.position.z);
                EventSystem.current.SetSelectedGameObject(firstSelectables[0]);
                ChangeCameraTarget(MenuPanel.Main);
                currentMenu = MenuPanel.Main;
                break;
        }
    }


    /// <summary>
    /// Buttons pass the MenuPanel value as an int, and values outside the enum do nothing. Only
    /// Main, Player and Settings wait for animationPlaying; the sub-panels and Credits switch at
    /// once.
    /// </summary>
    public void GoToMenuPanel(int targetPanel)
    {
        switch (targetPanel)
        {
            case (int)MenuPanel.Main:
                // Main only fires the sign's "Down" trigger and changes neither currentMenu nor
                // the camera.
                if (!animationPlaying)
                    animSign.SetTrigger("Down");
                break;

            case (int)MenuPanel.Player:
                if (!animationPlaying)
                {
                    // Arrives with nothing selected, and LogoSelect's buttons stay inactive for
                    // 0.5 s.
                    EventSystem.current.SetSelectedGameObject(null);
                    ChangeCameraTarget(MenuPanel.Player);
                    currentMenu = MenuPanel.Player;
                    StartCoroutine(SetButtonActiveOnDelay(true, 0.5f));
                }
                break;

            case (int)MenuPanel.Settings:
                if (!animationPlaying)
                {
                    EventSystem.current.SetSelectedGameObject(firstSelectables[1]);
                    ChangeCameraTarget(MenuPanel.Settings);
                    currentMenu = MenuPanel.Settings;
                }
                break;

            case (int)MenuPanel.Audio:
                EventSystem.current.SetSelectedGameObject(firstSelectables[2]);
                settingsMenu[0].SetActive(true);
                currentMenu = MenuPanel.Audio;
                break;

            case (int)MenuPanel.Display:
                EventSystem.current.SetSelectedGameObject(firstSelectables[3]);
                settingsMenu[1].SetActive(true);
                currentMenu = MenuPanel.Display;
                break;

            case (int)MenuPanel.Controls:
                EventSystem.current.SetSelectedGameObject(firstSelectables[4]);
                settingsMenu[2].SetActive(true);
                currentMenu = MenuPanel.Controls;
                break;

            case (int)MenuPanel.Credits:
                EventSystem.current.SetSelectedGameObject(firstSelectables[5]);
                creditsRoll = StartCoroutine(PlayCredits());
                currentMenu = MenuPanel.Credits;
                break;
        }
    }

    /// <summary>
    /// Audio, Display and Controls have no case, so currentTransform keeps its value and the camera
    /// stays on the settings view.
    /// </summary>
    public void ChangeCameraTarget(MenuPanel target)
    {
        switch (target)
        {
            case (MenuPanel.Main):
                currentTransform = 0;
                break;

            case (MenuPanel.Player):
                currentTransform = 1;
                break;

            case (MenuPanel.Settings):
                currentTransform = 2;
                break;

            case (MenuPanel.Credits):
                currentTransform = 3;
                break;
        }
    }

    /// <summary>
    /// Camera moves to the credits view, scrolling starts after 3 s, after 52 s more the menu
    /// returns to Main, and 0.5 s later scrolling stops; Update can end it sooner through
    /// BackOutOfMenu.
    /// </summary>
    IEnumerator PlayCredits()
    {
        ChangeCameraTarget(MenuPanel.Credits);
        yield return new WaitForSeconds(3f);
        creditsPlaying = true;
        yield return new WaitForSeconds(52f);
        EventSystem.current.SetSelectedGameObject(firstSelectables[0]);
        currentMenu = MenuPanel.Main;
        ChangeCameraTarget(MenuPanel.Main);
        yield return new WaitForSeconds(0.5f);
        creditsPlaying = false;
    }

    IEnumerator SetButtonActiveOnDelay(bool value, float delay)
    {
        yield return new WaitForSeconds(delay);
        logoSelect.buttonsActive = value;
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
