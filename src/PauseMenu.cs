/*
 * Freezes and unfreezes the running scene and drives a two-player pause menu. The player who
 * presses pause owns the menu: their flag is set, their EventSystem gets the selection, and the
 * other player's pause and back inputs are ignored until ResumeGame clears both flags. PauseGame
 * snapshots every Rigidbody, Animator and AudioSource it finds and stops them. ResumeGame first
 * backs out to the top panel and hides all panels, then restores physics, animation and audio. A
 * single spotlight, coloured per player, tracks the owner's selected control.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class PauseMenu : MonoBehaviour
{
    /// <summary>
    /// Update only sets one of these while the other is clear, which keeps one player in charge of
    /// the menu.
    /// </summary>
    bool gamePausedByP1 = false;
    bool gamePausedByP2 = false;

    public bool gamePaused = false;
    public EventSystem p1EventSystem;
    public EventSystem p2EventSystem;

    GameObject p1LastSelectedObject;
    GameObject p2LastSelectedObject;

    public enum PausePanel { Pause, Options, Audio, Display, Controls}
    public PausePanel currentMenu;

    public Light spotlight;
    public GameObject[] firstSelectables = new GameObject[5];
    public GameObject[] menuPanel = new GameObject[5];

    /// <summary>
    /// Snapshots are parallel: entry i of each list belongs to pausedBodies[i] or
    /// pausedAnimators[i].
    /// </summary>
    Rigidbody[] pausedBodies = new Rigidbody[0];
    List<Vector3> prePauseVelocity = new List<Vector3>();
    List<Vector3> prePauseAngularVelocity = new List<Vector3>();
    List<bool> prePauseKinematic = new List<bool>();
    Animator[] pausedAnimators = new Animator[0];
    List<float> animatorSpeeds = new List<float>();

    void Start()
    {
		
	}

    void Update()
    {
        // While the mouse is held, each player's last selection is put back so clicks don't drop
        // gamepad navigation.
        if (Input.GetMouseButton(0))
        {
            p1EventSystem.SetSelectedGameObject(p1LastSelectedObject);
            p2EventSystem.SetSelectedGameObject(p2LastSelectedObject);
        }

        // Pause_P1 toggles, so a second press while paused resumes; a red light at 9.5 intensity
        // marks player one.
        if (Input.GetButtonDown("Pause_P1") && !gamePausedByP2)
        {
            gamePausedByP1 = true;
            gamePaused = !gamePaused;
            if (gamePaused)
            {
                spotlight.intensity = 9.5f;
                spotlight.color = new Color32(255, 0, 0, 255);
                p1EventSystem.SetSelectedGameObject(firstSelectables[0]);
                menuPanel[0].SetActive(true);
                PauseGame();
            }
            else
            {
                ResumeGame();
            }
        }
        // Back on the top panel resumes; on a deeper panel it climbs one level.
        if (Input.GetButtonDown("Back_P1") && !gamePausedByP2 && gamePausedByP1)
        {
            if (currentMenu != PausePanel.Pause)
            {
                BackOutOfMenu(p1EventSystem);
            }
            else
            {
                ResumeGame();
            }
        }


        // Same flow for player two, marked by a blue light at 4.5 intensity.
        if (Input.GetButtonDown("Pause_P2") && !gamePausedByP1)
        {
            gamePausedByP2 = true;
            gamePaused = !gamePaused;
            if (gamePaused)
            {
                spotlight.intensity = 4.5f;
                spotlight.color = new Color32(0, 86, 255, 255);
                p2EventSystem.SetSelectedGameObject(firstSelectables[0]);
                menuPanel[0].SetActive(true);
                PauseGame();
            }
            else
            {
                ResumeGame();
            }
        }
        if (Input.GetButtonDown("Back_P2") && !gamePausedByP1 && gamePausedByP2)
        {
            if (currentMenu != PausePanel.Pause)
            {
                BackOutOfMenu(p2EventSystem);
            }
            else
            {
                ResumeGame();
            }
        }

        // Player one is checked first; the light follows only the owner's selection.
        if (gamePausedByP1)
        {
            LightSelectedGameObject(p1EventSystem);
        }
        else if (gamePausedByP2)
        {
            LightSelectedGameObject(p2EventSystem);
        }

        p1LastSelectedObject = p1EventSystem.currentSelectedGameObject;
        p2LastSelectedObject = p2EventSystem.currentSelectedGameObject;
    }


    public void PauseGame()
    {
        gamePaused = true;
        PausePhysics();
        PauseAnimations();
        PauseAudio();
    }

    /// <summary>
    /// Lists are cleared first, so a repeat pause replaces the snapshot instead of appending to it;
    /// every body is then made kinematic after its flag and velocities are saved.
    /// </summary>
    void PausePhysics()
    {
        pausedBodies = FindObjectsOfType<Rigidbody>();
        prePauseAngularVelocity.Clear();
        prePauseVelocity.Clear();
        prePauseKinematic.Clear();
        foreach (Rigidbody body in pausedBodies)
        {
            prePauseKinematic.Add(body.isKinematic);
            prePauseVelocity.Add(body.velocity);
            prePauseAngularVelocity.Add(body.angularVelocity);
            body.isKinematic = true;
        }
    }

    /// <summary>
    /// The shared index i advances even for skipped entries to stay aligned. Destroyed bodies are
    /// skipped, and bodies that were kinematic before the pause stay kinematic without a velocity
    /// restore.
    /// </summary>
    void ResumePhysics()
    {
        int i = 0;
        foreach (Rigidbody body in pausedBodies)
        {
            if (body != null && !prePauseKinematic[i])
            {
                body.isKinematic = false;
                body.velocity = prePauseVelocity[i];
                body.angularVelocity = prePauseAngularVelocity[i];
            }
            i += 1;
        }
    }

    /// <summary>
    /// Speed 0 freezes each Animator in place, and the saved speed comes back unchanged, so 1.5
    /// returns as 1.5.
    /// </summary>
    void PauseAnimations()
    {
        pausedAnimators = FindObjectsOfType<Animator>();
        animatorSpeeds.Clear();
        foreach (Animator animator in pausedAnimators)
        {
            animatorSpeeds.Add(animator.speed);
            animator.speed = 0;
        }
    }

    void ResumeAnimations()
    {
        int i = 0;
        foreach (Animator animator in pausedAnimators)
        {
            if (animator != null)
            {
                animator.speed = animatorSpeeds[i];
            }
            i += 1;
        }
    }

    /// <summary>
    /// Sources are found at call time, so ResumeAudio also reaches sources that appeared during the
    /// pause.
    /// </summary>
    void PauseAudio()
    {
        AudioSource[] audioSources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audio in audioSources)
        {
            audio.Pause();
        }
    }

    void ResumeAudio()
    {
        AudioSource[] audioSources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audio in audioSources)
        {
            audio.UnPause();
        }
    }

    /// <summary>
    /// The do-while runs BackOutOfMenu at least once: from Audio it steps to Options and then to
    /// Pause in two passes, and from Pause it only hides menuPanel[0].
    /// </summary>
    public void ResumeGame()
    {
        do
        {
            if (gamePausedByP1)
            {
                BackOutOfMenu(p1EventSystem);
            }
            else if (gamePausedByP2)
            {
                BackOutOfMenu(p2EventSystem);
            }
        }
        while (currentMenu != PausePanel.Pause);
        // Every panel is then hidden regardless of which was open.
        foreach (GameObject panel in menuPanel)
        {
            panel.SetActive(false);
        }

        // Both ownership flags are cleared so either player can pause next.
        gamePaused = false;
        gamePausedByP1 = false;
        gamePausedByP2 = false;

        ResumePhysics();
        ResumeAnimations();
        ResumeAudio();
    }

    /// <summary>
    /// Keeps only the last player of each team: both lists are read at Count - 1, so each must be
    /// non-empty, then they are cleared and refilled with that one entry. Audio is unpaused before
    /// the menu scene loads.
    /// </summary>
    public void ReturnToMainMenu()
    {
        TeamData teamData = FindObjectOfType<TeamData>();
        PlayerData lastRedPlayer = teamData.RedTeam[teamData.RedTeam.Count - 1];
        PlayerData lastBluePlayer = teamData.BlueTeam[teamData.BlueTeam.Count - 1];

        teamData.RedTeam.Clear();
        teamData.BlueTeam.Clear();

        teamData.AddPlayer(TeamData.Teams.Red, lastRedPlayer);
        teamData.AddPlayer(TeamData.Teams.Blue, lastBluePlayer);

        ResumeAudio();
        SceneManager.LoadScene("MainMenu");
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Places the light at a fixed offset from the selected control. The Pause case sets world
    /// position and keeps the light's own z; e.g. a button at (2, 1, 0) puts it at (0.5, 2.5, z).
    /// The other panels write the control's world coordinates plus offsets into localPosition.
    /// </summary>
    void LightSelectedGameObject(EventSystem currentSystem)
    {
        if (currentSystem.currentSelectedGameObject != null)
        {
            switch (currentMenu)
            {
                case PausePanel.Pause:
                    spotlight.transform.position = new Vector3(currentSystem.currentSelectedGameObject.transform.position.x - 1.5f,
                                                                currentSystem.currentSelectedGameObject.transform.position.y + 1.5f,
                                                                spotlight.transform.position.z);
                    break;

                case PausePanel.Options:
                    spotlight.transform.localPosition = new Vector3(currentSystem.currentSelectedGameObject.transform.position.x - 4.5f,
                                                                    currentSystem.currentSelectedGameObject.transform.position.y + 0.5f,
                                                                    currentSystem.currentSelectedGameObject.transform.position.z + 1.625f);
                    break;

                case PausePanel.Audio:
                    // Audio tracks the grandchild at child 2, child 0, so those selectables need
                    // that hierarchy.
                    spotlight.transform.localPosition = new Vector3(currentSystem.currentSelectedGameObject.transform.GetChild(2).GetChild(0).transform.position.x - 0.25f,
                                                                    currentSystem.currentSelectedGameObject.transform.GetChild(2).GetChild(0).transform.position.y - 3.55f,
                                                                    currentSystem.currentSelectedGameObject.transform.GetChild(2).GetChild(0).transform.position.z + 1.625f);
                    break;

                case PausePanel.Display:
                    spotlight.transform.localPosition = new Vector3(currentSystem.currentSelectedGameObject.transform.position.x - 1.5f,
                                                                    currentSystem.currentSelectedGameObject.transform.position.y - 2.25f,
                                                                    currentSystem.currentSelectedGameObject.transform.position.z + 1.625f);
                    break;

                case PausePanel.Controls:
                    spotlight.transform.localPosition = new Vector3(currentSystem.currentSelectedGameObject.transform.position.x - 5.5f,
                                                                    currentSystem.currentSelectedGameObject.transform.position.y - 0.25f,
                                                                    currentSystem.currentSelectedGameObject.transform.position.z + 1.625f);
                    break;
            }
        }
    }

    /// <summary>
    /// Hands that player's system the parent panel's default selection: Audio, Display and Controls
    /// lead to Options, and Options leads to Pause.
    /// </summary>
    void BackOutOfMenu(EventSystem currentSystem)
    {
        switch (currentMenu)
        {
            case PausePanel.Pause:
                menuPanel[0].SetActive(false);
                break;

            case PausePanel.Options:
                currentSystem.SetSelectedGameObject(firstSelectables[0]);
                menuPanel[1].SetActive(false);
                // Runs while currentMenu is still Options, so the light briefly uses Options
                // offsets; the next Update repositions it with Pause offsets.
                LightSelectedGameObject(currentSystem);
                currentMenu = PausePanel.Pause;
                break;

            case PausePanel.Audio:
                currentSystem.SetSelectedGameObject(firstSelectables[1]);
                menuPanel[2].SetActive(false);
                currentMenu = PausePanel.Options;
                break;

            case PausePanel.Display:
                currentSystem.SetSelectedGameObject(firstSelectables[1]);
                menuPanel[3].SetActive(false);
                currentMenu = PausePanel.Options;
                break;

            case PausePanel.Controls:
                currentSystem.SetSelectedGameObject(firstSelectables[1]);
                menuPanel[4].SetActive(false);
                currentMenu = PausePanel.Options;
                break;
        }
    }

    /// <summary>
    /// Player one's system is used when player one owns the pause, otherwise player two's. Pause
    /// and unknown values do nothing.
    /// </summary>
    public void GoToMenuPanel(int targetPanel)
    {
        EventSystem currentSystem;
        if (gamePausedByP1)
        {
            currentSystem = p1EventSystem;
        }
        else
        {
            currentSystem = p2EventSystem;
        }

        switch (targetPanel)
        {
            case (int)PausePanel.Pause:
                break;

            case (int)PausePanel.Options:
                currentSystem.SetSelectedGameObject(firstSelectables[1]);
                menuPanel[1].SetActive(true);
                currentMenu = PausePanel.Options;
                break;

            case (int)PausePanel.Audio:
                currentSystem.SetSelectedGameObject(firstSelectables[2]);
                menuPanel[2].SetActive(true);
                currentMenu = PausePanel.Audio;
                break;

            case (int)PausePanel.Display:
                currentSystem.SetSelectedGameObject(firstSelectables[3]);
                menuPanel[3].SetActive(true);
                currentMenu = PausePanel.Display;
                break;

            case (int)PausePanel.Controls:
                currentSystem.SetSelectedGameObject(firstSelectables[4]);
                menuPanel[4].SetActive(true);
                currentMenu = PausePanel.Controls;
                break;
        }
    }
}
