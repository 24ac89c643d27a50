/*
 * Voices an announcer during a match and gives keyboard control over the mixer's volume groups.
 * Update advances timeSinceLastAudio only while the Game scene is active, starts the startGame
 * coroutine once, and triggers a flavour line after 20 quiet seconds. Other components call the
 * Announce methods for deaths, goals, shocks, results and time marks. Every line plays through one
 * AudioSource via PlayOneShot and waits for that source to be idle; most lines also wait for the
 * dontStartNewClip flag, which AnnounceTimekeep recomputes, to be clear, and for a minimum gap
 * since the last line. Volume levels are read from the mixer in Start, then tracked in the
 * current* fields that the OnGUI readout shows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class AnnouncerScript : MonoBehaviour
{
    public List<AudioClip> gameStartClips;
    public List<AudioClip> playerDeathClips;
    public List<AudioClip> goalClips;
    public List<AudioClip> shockClips;
    public List<AudioClip> flavourClips;
    public List<AudioClip> heSheScores;
    public List<AudioClip> tieGame;
    public List<AudioClip> blueWins;
    public List<AudioClip> redWins;

    public List<AudioClip> countdown;
    public List<AudioClip> timekeep;

    public List<AudioClip> zombieSports;


    public AudioSource audioSource;
    /// <summary>
    /// Kept apart from lastPlayed, so flavour lines avoid repeating only among themselves.
    /// </summary>
    AudioClip lastPlayedFlavour;
    /// <summary>
    /// Last clip played by the random death, goal and shock lines. All three re-roll a pick equal
    /// to it, so a clip from those lists is not chosen twice in a row, even across the three lists.
    /// </summary>
    AudioClip lastPlayed;
    public AudioMixerGroup masterMix;

    /// <summary>
    /// Seconds since the last announcement started. Each play resets it to 0, or to -2 at game
    /// start, and it is compared against the two constants below.
    /// </summary>
    public float timeSinceLastAudio;

    bool gameStarted;
    bool firstShock;
    /// <summary>
    /// Set by AnnounceTimekeep while a time call is near. It blocks the flavour, goal, death, shock
    /// and start lines so they don't occupy the AudioSource; tie and winner lines ignore it.
    /// </summary>
    bool dontStartNewClip;
    bool saidIntroPhrase;
    /// <summary>
    /// Each toggle flag is true while a plain key press holds its mixer group at -70. The matching
    /// current value is the level the group returns to.
    /// </summary>
    bool toggleAnnouncers;
    bool toggleMute;
    bool toggleCrowd;
    bool toggleSFX;
    bool toggleZombie;

    //constants
    const int TIME_UNTIL_FLAVOUR = 20;
    /// <summary>
    /// Minimum gap, in seconds, before a death, shock or gender-based goal line may play; flavour
    /// lines wait TIME_UNTIL_FLAVOUR instead.
    /// </summary>
    const int TIME_BETWEEN_COMMENTS = 6;

    /// <summary>
    /// Mixer levels read in Start; only the current copies below change afterwards.
    /// </summary>
    float defaultAnnouncervol;
    float defaultMasterVol;
    float defaultCrowdVolume;
    float defaultSFXVolume;
    float defaultZombieVolume;

    float currentAnnouncerVol;
    float currentMasterVol;
    float currentCrowdVol;
    float currentSFXVol;
    float currentZombieVol;

    /// <summary>
    /// Seconds the volume readout has been on screen; startDisplayTimer switches the readout on.
    /// </summary>
    float displayVolTimer;
    bool startDisplayTimer;

    void Awake()
    {
        firstShock = true;
        gameStarted = false;
        toggleAnnouncers = false;
        toggleMute = false;
        toggleCrowd = false;
        toggleSFX = false;
        toggleZombie = false;
        startDisplayTimer = false;
        // Replaces any inspector value with the AudioSource on this object.
        audioSource = GetComponent<AudioSource>();
        timeSinceLastAudio = 0.0f;
        dontStartNewClip = false;
        saidIntroPhrase = false;
        displayVolTimer = 0.0f;
    }

    // Use this for initialization
    void Start()
    {
        timeSinceLastAudio = 0.0f;

        // GetFloat reads the exposed mixer parameters, and writing each value straight back leaves
        // the mixer unchanged. The values read here seed the current levels used by the key
        // controls.
        masterMix.audioMixer.GetFloat("AnnouncersVolume", out defaultAnnouncervol);
        masterMix.audioMixer.GetFloat("MasterVolume", out defaultMasterVol);
        masterMix.audioMixer.GetFloat("CrowdVolume", out defaultCrowdVolume);

        masterMix.audioMixer.SetFloat("CrowdVolume", defaultCrowdVolume);

        masterMix.audioMixer.GetFloat("SFXVolume", out defaultSFXVolume);

        masterMix.audioMixer.SetFloat("SFXVolume", defaultSFXVolume);
        masterMix.audioMixer.SetFloat("MasterVolume", defaultMasterVol);
        masterMix.audioMixer.SetFloat("AnnouncersVolume", defaultAnnouncervol);

        masterMix.audioMixer.GetFloat("ZombieVolume", out defaultZombieVolume);
        masterMix.audioMixer.SetFloat("ZombieVolume", defaultZombieVolume);

        //now store current volumes
        currentAnnouncerVol = defaultAnnouncervol;
        currentMasterVol = defaultMasterVol;
        currentCrowdVol = defaultCrowdVolume;
        currentSFXVol = defaultSFXVolume;

        currentZombieVol = defaultZombieVolume;
    }

    // Update is called once per frame
    void Update()
    {
        // The quiet-time clock only advances in the Game scene, but the flavour check below is not
        // scene-gated and uses whatever value the clock holds.
        if (SceneManager.GetActiveScene().name == "Game")
        {
            timeSinceLastAudio += Time.deltaTime;
        }

        // Fires every frame once 20 quiet seconds pass. AnnounceFlavour resets the clock only when
        // it actually plays, so while the source is busy the call simply repeats next frame.
        if (timeSinceLastAudio > TIME_UNTIL_FLAVOUR && !dontStartNewClip)
        {
            AnnounceFlavour();
        }

        if (SceneManager.GetActiveScene().name == "Game" && !gameStarted)
        {
            // startGame sets gameStarted before its first yield, so this starts the coroutine only
            // once for this component.
            StartCoroutine(startGame());
        }


        //DEBUG PEOPLE SCORING
        if (Input.GetKeyDown(KeyCode.R) && SceneManager.GetActiveScene().name == "Game")
        {
            // R and B call AnnounceGoal for objects found by name. Those objects must exist and
            // carry PlayerSounds whenever the gender branch runs.
            AnnounceGoal(GameObject.Find("RedPlayer_P1"));
        }
        if (Input.GetKeyDown(KeyCode.B) && SceneManager.GetActiveScene().name == "Game")
        {
            AnnounceGoal(GameObject.Find("BluePlayer_P2"));
        }

        //JANKY VOLUME CONTROL - I KNOW WHAT AM DOING

        //ANNOUNCERS
        if (Input.GetKeyUp(KeyCode.T) && Input.GetKey(KeyCode.LeftControl))
        {
            // Ctrl wins over Alt because it is tested first. Ctrl+T raises and Alt+T lowers the
            // announcer level by 5, and both clear the mute toggle, so adjusting also unmutes.
            // Example: from 0, Ctrl+T twice gives 10, T sets -70, and T again restores 10.
            currentAnnouncerVol += 5.0f;
            masterMix.audioMixer.SetFloat("AnnouncersVolume", currentAnnouncerVol);
            toggleAnnouncers = false;
        }
        else if (Input.GetKeyUp(KeyCode.T) && Input.GetKey(KeyCode.LeftAlt))
        {
            currentAnnouncerVol -= 5.0f;
            masterMix.audioMixer.SetFloat("AnnouncersVolume", currentAnnouncerVol);
            toggleAnnouncers = false;
        }
        else if (Input.GetKeyUp(KeyCode.T))
        {
            if (!toggleAnnouncers)
            {
                masterMix.audioMixer.SetFloat("AnnouncersVolume", -70);
                toggleAnnouncers = true;
            }
            else if (toggleAnnouncers)
            {
                // Restores currentAnnouncerVol rather than the default, so changes made with Ctrl
                // or Alt survive a mute.
                masterMix.audioMixer.SetFloat("AnnouncersVolume", currentAnnouncerVol);
                toggleAnnouncers = false;
            }
        }

        //MUTE
        if (Input.GetKeyUp(KeyCode.M) && Input.GetKey(KeyCode.LeftControl))
        {
            // Same scheme as the announcers for master, crowd, SFX and zombie groups, but with
            // steps of 2 instead of 5.
            currentMasterVol += 2.0f;
            masterMix.audioMixer.SetFloat("MasterVolume", currentMasterVol);
            toggleMute = false;
        }
        else if (Input.GetKeyUp(KeyCode.M) && Input.GetKey(KeyCode.LeftAlt))
        {
            currentMasterVol -= 2.0f;
            masterMix.audioMixer.SetFloat("MasterVolume", currentMasterVol);
            toggleMute = false;
        }
        else if (Input.GetKeyUp(KeyCode.M))
        {
            if (!toggleMute)
            {
                masterMix.audioMixer.SetFloat("MasterVolume", -70);
                toggleMute = true;
            }
            else if (toggleMute)
            {
                masterMix.audioMixer.SetFloat("MasterVolume", currentMasterVol);
                toggleMute = false;
            }
        }

        //CROWD
        if (Input.GetKeyUp(KeyCode.C) && Input.GetKey(KeyCode.LeftControl))
        {
            currentCrowdVol += 2.0f;
            masterMix.audioMixer.SetFloat("CrowdVolume", currentCrowdVol);
            toggleCrowd = false;
        }
        else if (Input.GetKeyUp(KeyCode.C) && Input.GetKey(KeyCode.LeftAlt))
        {
            currentCrowdVol -= 2.0f;
            masterMix.audioMixer.SetFloat("CrowdVolume", currentCrowdVol);
            toggleCrowd = false;
        }
        else if (Input.GetKeyUp(KeyCode.C))
        {
            if (!toggleCrowd)
            {
                masterMix.audioMixer.SetFloat("CrowdVolume", -70);
                toggleCrowd = true;
            }
            else if (toggleCrowd)
            {
                masterMix.audioMixer.SetFloat("CrowdVolume", currentCrowdVol);
                toggleCrowd = false;
            }
        }


        // SFX
        if (Input.GetKeyUp(KeyCode.X) && Input.GetKey(KeyCode.LeftControl))
        {
            currentSFXVol += 2.0f;
            masterMix.audioMixer.SetFloat("SFXVolume", currentSFXVol);
            toggleSFX = false;
        }
        else if (Input.GetKeyUp(KeyCode.X) && Input.GetKey(KeyCode.LeftAlt))
        {
            currentSFXVol -= 2.0f;
            masterMix.audioMixer.SetFloat("SFXVolume", currentSFXVol);
            toggleSFX = false;
        }
        else if (Input.GetKeyUp(KeyCode.X))
        {
            if (!toggleSFX)
            {
                masterMix.audioMixer.SetFloat("SFXVolume", -70);
                toggleSFX = true;
            }
            else if (toggleSFX)
            {
                masterMix.audioMixer.SetFloat("SFXVolume", currentSFXVol);
                toggleSFX = false;
            }
        }


        //ZOMBIES
        if (Input.GetKeyUp(KeyCode.Z) && Input.GetKey(KeyCode.LeftControl))
        {
            currentZombieVol += 2.0f;
            masterMix.audioMixer.SetFloat("ZombieVolume", currentZombieVol);
            toggleZombie = false;
        }
        else if (Input.GetKeyUp(KeyCode.Z) && Input.GetKey(KeyCode.LeftAlt))
        {
            currentZombieVol -= 2.0f;
            masterMix.audioMixer.SetFloat("ZombieVolume", currentZombieVol);
            toggleZombie = false;
        }
        else if (Input.GetKeyUp(KeyCode.Z))
        {
            if (!toggleZombie)
            {
                masterMix.audioMixer.SetFloat("ZombieVolume", -70);
                toggleZombie = true;
            }
            else if (toggleZombie)
            {
                masterMix.audioMixer.SetFloat("ZombieVolume", currentZombieVol);
                toggleZombie = false;
            }
        }


        if (Input.GetKey(KeyCode.M) && Input.GetKey(KeyCode.LeftAlt) && Input.GetKey(KeyCode.LeftControl))
        {
            // Holding M together with left Ctrl and left Alt loads MainMenu from any scene.
            SceneManager.LoadScene("MainMenu");
        }



        if (Input.GetKeyUp(KeyCode.Z) || Input.GetKeyUp(KeyCode.X) || Input.GetKey(KeyCode.T) || Input.GetKey(KeyCode.C) || Input.GetKey(KeyCode.M))
        {
            // Z and X count only on release, while T, C and M count on every frame they are held;
            // in each case the 5-second readout restarts from zero.
            startDisplayTimer = true;
            displayVolTimer = 0.0f;
        }
    }

    /// <summary>
    /// OnGUI runs for several events per frame, so the timer advances only on Repaint, counting
    /// each frame once. The readout shows while the timer is under 5 seconds, and the else branch
    /// switches it off once the timer passes 5.
    /// </summary>
    void OnGUI()
    {

        //Debug stuff
        if (displayVolTimer < 5.0f && startDisplayTimer)
        {
            GUI.Label(new Rect(Screen.width / 4, Screen.height / 2, 300, 300), "Master Volume: " + currentMasterVol);
            GUI.Label(new Rect(Screen.width / 4, Screen.height / 2 + 20, 300, 300), "Master toggle: " + toggleMute);
            GUI.Label(new Rect(Screen.width / 4, Screen.height / 2 + 40, 300, 300), "Announcer Volume: " + currentAnnouncerVol);
            GUI.Label(new Rect(Screen.width / 4, Screen.height / 2 + 60, 300, 300), "Announcer Toggle: " + toggleAnnouncers);
            GUI.Label(new Rect(Screen.width / 4, Screen.height / 2 + 80, 300, 300), "Crowd Volume: " + currentCrowdVol);
            GUI.Label(new Rect(Screen.width / 4, Screen.height / 2 + 100, 300, 300), "Crowd Toggle: " + toggleCrowd);
            GUI.Label(new Rect(Screen.width / 4, Screen.height / 2 + 120, 300, 300), "SFX Volume: " + currentSFXVol);
            GUI.Label(new Rect(Screen.width / 4, Screen.height / 2 + 140, 300, 300), "SFX Toggle: " + toggleSFX);

            GUI.Label(new Rect(Screen.width / 4, Screen.height / 2 + 160, 300, 300), "Zombie Volume: " + currentZombieVol);
            GUI.Label(new Rect(Screen.width / 4, Screen.height / 2 + 180, 300, 300), "Zombie Toggle: " + toggleZombie);






            if (Event.current.type == EventType.Repaint)
                displayVolTimer += Time.deltaTime;
        }
        else if (displayVolTimer > 5.0f)
        {
            startDisplayTimer = false;
            displayVolTimer = 0.0f;
        }
    }
    public IEnumerator startGame()
    {
        gameStarted = true;
        audioSource.Stop();
        yield return new WaitForSeconds(2.0f);
        int rand = Random.Range(0, gameStartClips.Count);
        if (!audioSource.isPlaying && !dontStartNewClip)
        {
            audioSource.PlayOneShot(gameStartClips[rand]);
            timeSinceLastAudio = -2.0f;
        }


    }

    /// <summary>
    /// Picks a random death clip; if it matches lastPlayed and the list holds more than one clip,
    /// calls itself for a fresh pick. Otherwise it plays only when the source is idle, more than 6
    /// seconds have passed and no time call is near. A rejected call is dropped, not queued.
    /// </summary>
    public void AnnouncePlayerDeath()
    {
        int rand = Random.Range(0, playerDeathClips.Count);
        if (playerDeathClips[rand] == lastPlayed && playerDeathClips.Count > 1)
        {
            rand = Random.Range(0, playerDeathClips.Count);
            AnnouncePlayerDeath();
        }
        else if (!audioSource.isPlaying && timeSinceLastAudio > TIME_BETWEEN_COMMENTS && !dontStartNewClip)
        {
            audioSource.PlayOneShot(playerDeathClips[rand]);
            timeSinceLastAudio = 0.0f;
            lastPlayed = playerDeathClips[rand];
        }
        else if (playerDeathClips[rand] == null)
        {
            return;
        }
    }

    public void AnnounceGoal(GameObject player)
    {
        // Random.Range with ints excludes the upper bound, so rand runs from 0 to 9. Values 3 to 9
        // (7 in 10) pick a general goal clip; 0 to 2 (3 in 10) pick by the scorer's gender.
        int rand = Random.Range(0, 10);

        if (rand > 2)
        {
            // The general goal line re-rolls repeats like the death line but skips the 6-second
            // gap that the gender line requires.
            int goalrand = Random.Range(0, goalClips.Count);
            if (goalClips[goalrand] == lastPlayed && goalClips.Count > 1)
            {
                goalrand = Random.Range(0, goalClips.Count);
                AnnounceGoal(player);
            }
            else if (!audioSource.isPlaying && !dontStartNewClip)
            {
                audioSource.PlayOneShot(goalClips[goalrand]);
                timeSinceLastAudio = 0.0f;
                lastPlayed = goalClips[goalrand];
            }
        }
        else
        {
            if (!audioSource.isPlaying && timeSinceLastAudio > TIME_BETWEEN_COMMENTS && !dontStartNewClip)
            {
                // Gender 1 plays heSheScores[0] and every other value, including 2, plays
                // heSheScores[1], so the list needs two entries. These lines do not update
                // lastPlayed.
                if (player.GetComponent<PlayerSounds>().gender == 1)
                {
                    audioSource.PlayOneShot(heSheScores[0]);
                    timeSinceLastAudio = 0.0f;
                }
                else
                {
                    audioSource.PlayOneShot(heSheScores[1]);
                    timeSinceLastAudio = 0.0f;
                }
            }

        }
    }
    /// <summary>
    /// The first shock that actually plays uses the fixed clip shockClips[6], so the list needs at
    /// least seven entries. firstShock is cleared only when that clip plays, so blocked first
    /// attempts keep aiming for it. Later shocks re-roll any pick equal to lastPlayed, which the
    /// fixed clip does not set.
    /// </summary>
    public void AnnounceShock()
    {
        int rand = Random.Range(0, shockClips.Count);
        if (!firstShock)
        {
            if (shockClips[rand] == lastPlayed)
            {
                rand = Random.Range(0, shockClips.Count);
                AnnounceShock();
            }
            else if (!audioSource.isPlaying && timeSinceLastAudio > TIME_BETWEEN_COMMENTS && !dontStartNewClip)
            {
                audioSource.PlayOneShot(shockClips[rand]);
                timeSinceLastAudio = 0.0f;
                lastPlayed = shockClips[rand];
            }
            else if (shockClips[rand] == null)
            {
                Debug.Log("uh oh");
                return;
            }
        }
        else
        {
            if (!audioSource.isPlaying && timeSinceLastAudio > TIME_BETWEEN_COMMENTS && !dontStartNewClip) //intro shock special case clip
            {
                audioSource.PlayOneShot(shockClips[6]);
                timeSinceLastAudio = 0.0f;
                firstShock = false;
            }

        }
    }

    /// <summary>
    /// Has no gap check because Update calls it only after TIME_UNTIL_FLAVOUR; repeats are judged
    /// against lastPlayedFlavour alone.
    /// </summary>
    public void AnnounceFlavour()
    {
        int rand = Random.Range(0, flavourClips.Count);
        if (flavourClips[rand] == lastPlayedFlavour && flavourClips.Count > 1)
        {
            rand = Random.Range(0, flavourClips.Count);
            AnnounceFlavour();
        }
        else
        {
            if (!audioSource.isPlaying && !dontStartNewClip)
            {
                audioSource.PlayOneShot(flavourClips[rand]);
                lastPlayedFlavour = flavourClips[rand];
                timeSinceLastAudio = 0.0f;
            }
        }
    }
    /// <summary>
    /// Tie and winner lines check only that the source is idle, so they can play inside the
    /// dontStartNewClip windows and without the usual gap.
    /// </summary>
    public void AnnounceTie()
    {
        int rand = Random.Range(0, tieGame.Count);
        if (!audioSource.isPlaying)
        {
            audioSource.PlayOneShot(tieGame[rand]);
            timeSinceLastAudio = 0.0f;
        }
    }

    public void announceRedWinner()
    {
        int rand = Random.Range(0, redWins.Count);
        if (!audioSource.isPlaying)
        {
            audioSource.PlayOneShot(redWins[rand]);
            timeSinceLastAudio = 0.0f;
        }
    }

    public void announceBlueWinner()
    {
        int rand = Random.Range(0, blueWins.Count);
        if (!audioSource.isPlaying)
        {
            audioSource.PlayOneShot(blueWins[rand]);
            timeSinceLastAudio = 0.0f;
        }
    }

    /// <summary>
    /// Each call tests roundSeconds against narrow windows, and a line fires on the first call that
    /// lands inside a window while the source is idle. 60.5 to 61 plays timekeep[2], 29 to 30 plays
    /// timekeep[3], and 9.5 to 10.5 plays timekeep[0] or [1], because the int range excludes 2.
    /// </summary>
    public void AnnounceTimekeep(float roundSeconds)
    {

        if (roundSeconds <= 61.0f && roundSeconds > 60.5f)
        {
            if (!audioSource.isPlaying)
            {
                audioSource.PlayOneShot(timekeep[2]); //one minute left
                timeSinceLastAudio = 0.0f;
            }

        }

        if (roundSeconds <= 30.0f && roundSeconds > 29.0f)
        {
            if (!audioSource.isPlaying)
            {
                audioSource.PlayOneShot(timekeep[3]); //30 seconds left
                timeSinceLastAudio = 0.0f;
            }

        }
        if (roundSeconds <= 10.5f && roundSeconds > 9.5f)
        {
            int rand = Random.Range(0, 2);

            if (!audioSource.isPlaying)
            {
                audioSource.PlayOneShot(timekeep[rand]); //10,9,8,7,6,5,4,3,2,1 
                timeSinceLastAudio = 0.0f;
            }


        }

        if (roundSeconds <= 0.0f && roundSeconds > -0.3f)
        {
            Debug.Log("OK");
            // Between 0 and -0.3 the first child's AudioSource plays its assigned clip, so this
            // sound does not compete with announcer lines. GetComponentInChildren also searches
            // the child itself.
            if (!transform.GetChild(0).GetComponent<AudioSource>().isPlaying)
            {
                transform.GetChild(0).GetComponent<AudioSource>().PlayOneShot(transform.GetChild(0).GetComponentInChildren<AudioSource>().clip);
            }
        }









        // The flag is rebuilt on every call, so it clears only if calls continue. Each window
        // below contains one of the call windows above. Example: 35 or 65 blocks new lines, 25 and
        // 50 do not, and 1 falls in two windows.
        dontStartNewClip = false;

        if (roundSeconds < 20.0f && roundSeconds > 0.0f)
        {
            dontStartNewClip = true;
        }

        if (roundSeconds < 40.0f && roundSeconds > 29.0f)
        {
            dontStartNewClip = true;
        }

        if (roundSeconds < 70.0f && roundSeconds > 59.0f)
        {
            dontStartNewClip = true;
        }

        if (roundSeconds < 2.0f && roundSeconds > -4.0f)
        {
            dontStartNewClip = true;
        }
    }
}
