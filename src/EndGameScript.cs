/*
 * Runs the end-of-match screen for two players, with red driven by the P1 event system and blue by
 * the P2 event system. Start fills two scrolling rosters from the scene's TeamData object, shows
 * the final scores and triggers the winner and loser animations; with no TeamData it builds
 * placeholder rows instead. Update keeps each controller's selection, spotlight and scrollbar in
 * step. Each player's Rematch, MainMenu or QuitGame call locks their button and records a choice.
 * Once both have chosen, BothSelected trims the teams and a fade coroutine loads the chosen scene,
 * or the game quits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class EndGameScript : MonoBehaviour
{

    ScoreBoard scoreBoard;
    /// <summary>
    /// Both are looked up once in Start. A null teamData makes Start build placeholder rows and
    /// makes BothSelected skip trimming the teams.
    /// </summary>
    TeamData teamData;

    /// <summary>
    /// Each player's locked choice. It stays None while the player is still browsing, and GoBack
    /// sets it back to None.
    /// </summary>
    Selection blueSelection;
    Selection redSelection;

    /// <summary>
    /// Declaration order matters because BothSelected compares these values numerically, so a later
    /// member (Quit is highest) wins over an earlier one.
    /// </summary>
    private enum Selection
    {
        None,
        Rematch,
        MainMenu,
        Quit
    }

    /// <summary>
    /// Selections from the end of the previous Update, used to restore focus after a mouse click.
    /// </summary>
    private GameObject redLastSelected = null, blueLastSelected = null;

    public GameObject playerInfo;
    public EventSystem p1EventSystem, p2EventSystem;
    public GameObject p1Button, p2Button;
    public Scrollbar p1Scrollbar, p2Scrollbar;
    public GameObject redPlayer, bluePlayer;

    public Light redSpotlight, blueSpotlight;
    public GameObject redScore, blueScore;

    void Start()
    {
        teamData = FindObjectOfType<TeamData>();
        scoreBoard = FindObjectOfType<ScoreBoard>();

        if(teamData != null)
        {
            int i = 0;

            foreach (var player in teamData.RedTeam)
            {
                // Red rows go under the content of child 1, and each row is placed 0.5 units lower
                // than the last: i=0 at y 0.46, i=1 at -0.04, i=2 at -0.54.
                GameObject playerStatObject = Instantiate(playerInfo, transform.GetChild(1).GetChild(0).GetChild(0));
                playerStatObject.transform.position = 
                    new Vector3(playerStatObject.transform.position.x, 0.46f - 0.5f * i, playerStatObject.transform.position.z);

                Image[] images = playerStatObject.GetComponentsInChildren<Image>();
                // The fourth Image in the row template shows the deseased marker, so this depends
                // on the prefab's child order.
                images[3].enabled = player.deseased;

                // By template order, the first Text holds the full name and the second holds the
                // crime.
                Text[] texts = playerStatObject.GetComponentsInChildren<Text>();
                texts[0].text = player.firstName + " " + player.lastName;
                texts[1].text = player.crime;

                i++;
            }

            i = 0;
            foreach (var player in teamData.BlueTeam)
            {
                // Blue rows fill child 0 using the same layout as red.
                GameObject playerStatObject = Instantiate(playerInfo, transform.GetChild(0).GetChild(0).GetChild(0));
                playerStatObject.transform.position = 
                    new Vector3(playerStatObject.transform.position.x, 0.46f - 0.5f * i, playerStatObject.transform.position.z);

                Image[] images = playerStatObject.GetComponentsInChildren<Image>();
                images[3].enabled = player.deseased;

                Text[] texts = playerStatObject.GetComponentsInChildren<Text>();
                texts[0].text = player.firstName + " " + player.lastName;
                texts[1].text = player.crime;

                i++;
            }

            // Rosters of two or fewer rows have their scrollbar pinned to 0, and Update repeats
            // this every frame.
            if(teamData.BlueTeam.Count <= 2)
            {
                p2Scrollbar.value = 0;
            }

            if(teamData.RedTeam.Count <= 2)
            {
                p1Scrollbar.value = 0;
            }

            scoreBoard.SetScoreRedString(teamData.redFinalScore.ToString());
            scoreBoard.SetScoreBlueString(teamData.blueFinalScore.ToString());

            // A tie plays neither animation. The winner gets its Winner trigger now and again 2
            // seconds later through Invoke, which finds the method by its string name, so renaming
            // that method breaks this call.
            if (teamData.redFinalScore > teamData.blueFinalScore)
            {
                Invoke("PlayRedWinnerAnim", 2f);
                PlayWinnerAnim(redPlayer);
                PlayLoserAnim(bluePlayer);
            }
            else if (teamData.blueFinalScore > teamData.redFinalScore)
            {
                Invoke("PlayBlueWinnerAnim", 2f);
                PlayWinnerAnim(bluePlayer);
                PlayLoserAnim(redPlayer);
            }
        }
        else
        {
            // Without TeamData, this builds ten numbered placeholder rows under child 0 (blue) and
            // one under child 1 (red), writes fixed digits to the score objects and plays a blue
            // win.
            for (int i = 0; i < 10; i++)
            {
                GameObject playerStatObject = Instantiate(playerInfo, transform.GetChild(0).GetChild(0).GetChild(0));
                playerStatObject.transform.position =
                    new Vector3(playerStatObject.transform.position.x, 0.46f - 0.5f * i, playerStatObject.transform.position.z);

                Text[] texts = playerStatObject.GetComponentsInChildren<Text>();
                texts[0].text = i.ToString();
                texts[1].text = i.ToString();
            }

            for (int i = 0; i < 1; i++)
            {
                GameObject playerStatObject = Instantiate(playerInfo, transform.GetChild(1).GetChild(0).GetChild(0));
                playerStatObject.transform.position =
                    new Vector3(playerStatObject.transform.position.x, 0.46f - 0.5f * i, playerStatObject.transform.position.z);

                Text[] texts = playerStatObject.GetComponentsInChildren<Text>();
                texts[0].text = i.ToString();
                texts[1].text = i.ToString();
            }

            scoreBoard.SetClockDigValue('4', redScore);
            scoreBoard.SetClockDigValue('5', blueScore);

            PlayWinnerAnim(bluePlayer);
        }
    }

    /// <summary>
    /// Both animation helpers expect an Animator on the given object that has Loser and Winner
    /// triggers.
    /// </summary>
    public void PlayLoserAnim(GameObject player)
    {
        player.gameObject.GetComponent<Animator>().SetTrigger("Loser");
    }

    public void PlayWinnerAnim(GameObject player)
    {
        player.gameObject.GetComponent<Animator>().SetTrigger("Winner");
    }

    void PlayRedWinnerAnim()
    {
        PlayWinnerAnim(redPlayer);
    }

    void PlayBlueWinnerAnim()
    {
        PlayWinnerAnim(bluePlayer);
    }

    // Update is called once per frame
    void Update()
    {
        // A mouse click can change or clear an event system's selection. Putting back last frame's
        // selections keeps each controller on its own item.
        if (Input.GetMouseButton(0))
        {
            p1EventSystem.SetSelectedGameObject(redLastSelected);
            p2EventSystem.SetSelectedGameObject(blueLastSelected);
        }

        // When P1's scrollbar is selected, sits at 0 and the stick is pushed below -0.3, focus
        // moves from the scrollbar down to p1Button.
        if(p1Scrollbar.value == 0 && Input.GetAxis("Vertical_P1") < -0.3f && 
            p1EventSystem.currentSelectedGameObject == p1Scrollbar.gameObject)
        {
            p1EventSystem.SetSelectedGameObject(p1Button);
        }

        if (p2Scrollbar.value == 0 && Input.GetAxis("Vertical_P2") < -0.3f && 
            p2EventSystem.currentSelectedGameObject == p2Scrollbar.gameObject)
        {
            p2EventSystem.SetSelectedGameObject(p2Button);
        }

        if (redSelection != Selection.None)
        {
            p1EventSystem.SetSelectedGameObject(p1EventSystem.currentSelectedGameObject);
        }

        // This runs after the scrollbar hand-off, so the spotlight follows this frame's final
        // selection.
        HighlightSelectedGameObject();

        if (Input.GetButtonDown("Back_P1"))
        {
            GoBack(1);
        }
        if (Input.GetButtonDown("Back_P2"))
        {
            GoBack(2);
        }

        // Short rosters are re-pinned every frame, so scrolling cannot move them.
        if (teamData != null)
        {
            if (teamData.RedTeam.Count <= 2)
            {
                p1Scrollbar.value = 0;
            }

            if (teamData.BlueTeam.Count <= 2)
            {
                p2Scrollbar.value = 0;
            }
        }

        // These are stored last so the next frame's mouse check can restore them.
        redLastSelected = p1EventSystem.currentSelectedGameObject;
        blueLastSelected = p2EventSystem.currentSelectedGameObject;
    }

    /// <summary>
    /// Each spotlight keeps its own x and moves to the selected object's y and z. It is hidden
    /// while the scrollbar is selected, and nothing changes when no object is selected.
    /// </summary>
    public void HighlightSelectedGameObject()
    {
        if(p1EventSystem.currentSelectedGameObject != null)
        {
            if (p1EventSystem.currentSelectedGameObject != p1Scrollbar.gameObject)
            {
                redSpotlight.enabled = true;
                redSpotlight.transform.position = new Vector3(redSpotlight.transform.position.x,
                    p1EventSystem.currentSelectedGameObject.transform.position.y, p1EventSystem.currentSelectedGameObject.transform.position.z);
            }
            else
            {
                redSpotlight.enabled = false;
            }
        }
        if (p2EventSystem.currentSelectedGameObject != null)
        {
            if (p2EventSystem.currentSelectedGameObject != p2Scrollbar.gameObject)
            {
                blueSpotlight.enabled = true;
                blueSpotlight.transform.position = new Vector3(blueSpotlight.transform.position.x,
                    p2EventSystem.currentSelectedGameObject.transform.position.y, p2EventSystem.currentSelectedGameObject.transform.position.z);
            }
            else
            {
                blueSpotlight.enabled = false;
            }
        }
    }

    /// <summary>
    /// Undoes a locked choice, but only if that player has made one. It restores the browsing
    /// colour (and blue's 4.5 intensity) and re-enables navigation on the still-selected button. A
    /// player value other than 1 or 2 does nothing.
    /// </summary>
    public void GoBack(int player)
    {
        if(player == 1 && redSelection != Selection.None)
        {
            redSelection = Selection.None;
            redSpotlight.color = new Color32(255, 0, 0, 255);

            EnableNavigation(p1EventSystem);
        }

        if (player == 2 && blueSelection != Selection.None)
        {
            blueSelection = Selection.None;
            blueSpotlight.intensity = 4.5f;
            blueSpotlight.color = new Color32(0, 86, 255, 255);

            EnableNavigation(p2EventSystem);
        }
    }

    /// <summary>
    /// Takes 1 for red or 2 for blue; any other value records nothing but still runs the
    /// both-chosen check. The spotlight turns green, blue's dims to 2.5, and the selected button's
    /// navigation is switched off so the choice stays put until GoBack. MainMenu and QuitGame
    /// follow the same steps.
    /// </summary>
    public void Rematch(int player)
    {
        if(player == 1)
        {
            redSelection = Selection.Rematch;
            redSpotlight.color = new Color32(0, 255, 44, 255);

            DisableNavigation(p1EventSystem);
        }

        if(player == 2)
        {
            blueSelection = Selection.Rematch;
            blueSpotlight.intensity = 2.5f;
            blueSpotlight.color = new Color32(0, 255, 44, 255);

            DisableNavigation(p2EventSystem);
        }

        CheckIfBothSelected();
    }

    public void MainMenu(int player)
    {
        if (player == 1)
        {
            redSelection = Selection.MainMenu;
            redSpotlight.color = new Color32(0, 255, 44, 255);

            DisableNavigation(p1EventSystem);
        }

        if (player == 2)
        {
            blueSelection = Selection.MainMenu;
            blueSpotlight.intensity = 2.5f;
            blueSpotlight.color = new Color32(0, 255, 44, 255);

            DisableNavigation(p2EventSystem);
        }

        CheckIfBothSelected();
    }

    public void QuitGame(int player)
    {
        if (player == 1)
        {
            redSelection = Selection.Quit;
            redSpotlight.color = new Color32(0, 255, 44, 255);

            DisableNavigation(p1EventSystem);
        }

        if (player == 2)
        {
            blueSelection = Selection.Quit;
            blueSpotlight.intensity = 2.5f;
            blueSpotlight.color = new Color32(0, 255, 44, 255);

            DisableNavigation(p2EventSystem);
        }

        CheckIfBothSelected();
    }

    public void CheckIfBothSelected()
    {
        // Nothing happens until both players have a choice other than None.
        if(redSelection != Selection.None && blueSelection != Selection.None)
        {
            BothSelected();
        }
    }

    public void BothSelected()
    {
        // The teams are reduced before loading. When blue wins, red's last listed player is kept
        // alone on Red; when red wins, blue's last player is kept alone on Blue. A tie or missing
        // TeamData leaves the teams unchanged. The losing list must be non-empty, or indexing
        // Count - 1 fails.
        if(teamData != null && teamData.blueFinalScore > teamData.redFinalScore)
        {
            PlayerData lastRedPlayer = teamData.RedTeam[teamData.RedTeam.Count - 1];
            teamData.RedTeam.Clear();
            teamData.BlueTeam.Clear();
            teamData.AddPlayer(TeamData.Teams.Red, lastRedPlayer);
        }
        else if(teamData != null && teamData.redFinalScore > teamData.blueFinalScore)
        {
            PlayerData lastBluePlayer = teamData.BlueTeam[teamData.BlueTeam.Count - 1];
            teamData.RedTeam.Clear();
            teamData.BlueTeam.Clear();
            teamData.AddPlayer(TeamData.Teams.Blue, lastBluePlayer);
        }

        // The higher enum value decides. For example, red Rematch (1) against blue Quit (3) takes
        // the else branch and quits. Equal choices also take the blue branch, which gives the same
        // result.
        if (redSelection > blueSelection)
        {
            switch (redSelection)
            {
                case Selection.Rematch:
                    StartCoroutine(loadGame("Game"));
                    break;
                case Selection.MainMenu:
                    StartCoroutine(loadGame("MainMenu"));
                    break;
                case Selection.Quit:
                    Application.Quit();
                    break;
            }
        }
        else
        {
            switch (blueSelection)
            {
                case Selection.Rematch:
                    StartCoroutine(loadGame("Game"));
                    break;
                case Selection.MainMenu:
                    StartCoroutine(loadGame("MainMenu"));
                    break;
                case Selection.Quit:
                    Application.Quit();
                    break;
            }
        }
    }

    /// <summary>
    /// Expects the current selection to carry a Button. Navigation is a struct, so it is copied,
    /// changed and assigned back for the change to take effect.
    /// </summary>
    public void DisableNavigation(EventSystem eventSystem)
    {
        Button button = eventSystem.currentSelectedGameObject.GetComponent<Button>();

        Navigation nav = button.navigation;
        nav.mode = Navigation.Mode.None;
        button.navigation = nav;
    }

    public void EnableNavigation(EventSystem eventSystem)
    {
        Button button = eventSystem.currentSelectedGameObject.GetComponent<Button>();

        Navigation nav = button.navigation;
        // Automatic mode lets the event system pick neighbours from the layout again.
        nav.mode = Navigation.Mode.Automatic;
        button.navigation = nav;
    }

    //Fading stuff

    public Texture2D fadeTex;
    /// <summary>
    /// Alpha starts at 1 with direction -1, so the screen opens covered by fadeTex and clears at
    /// 0.8 per second, which takes 1.25 seconds.
    /// </summary>
    const float FADE_SPEED = 0.8f;
    int drawDepth = -1000;
    float alpha = 1f;
    int fadeDir = -1;

    void OnGUI()
    {
        // OnGUI runs for several events per frame. Advancing only on Repaint moves alpha once per
        // rendered frame.
        if (Event.current.type == EventType.Repaint)
            alpha += fadeDir * FADE_SPEED * Time.deltaTime;
        // Clamping keeps alpha within 0 to 1 however long the fade runs in either direction.
        alpha = Mathf.Clamp01(alpha);

        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
        // A depth of -1000 draws this texture above OnGUI output with a higher depth.
        GUI.depth = drawDepth;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTex);
    }

    //Dir 1 clear to black
    //Dir -1 black to clear
    public float beginFade(int dir)
    {
        fadeDir = dir;
        // loadGame uses this return value as its wait before loading.
        return (FADE_SPEED);
    }

    IEnumerator loadGame(string SceneToLoad)
    {
        // Reverses the fade toward fadeTex and waits beginFade's 0.8 seconds before replacing the
        // scene. The Quit path in BothSelected takes no such wait.
        float fadeTime = beginFade(1);
        yield return new WaitForSeconds(fadeTime);
        SceneManager.LoadScene(SceneToLoad, LoadSceneMode.Single);
    }
}
