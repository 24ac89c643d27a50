/*
 * Runs the match clock and the end of a round. While the PauseMenu is not paused, Update counts
 * roundSeconds down, pushes an m:ss string to the ScoreBoard, drives the launcher lights and the
 * announcer, and compares the ScoreGUI scores once time runs out. A decided round starts
 * DropWinnersSign. Once that coroutine sets winnerSignDropped and the announcer is silent,
 * WaitToLoad announces the winner, fades the screen through OnGUI and loads the EndGame scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Characters.ThirdPerson;
using System.Collections.Generic;

public class CountDownClock : MonoBehaviour
{
  public ScoreBoard txtCountdown;
  public float roundSeconds;
  int currentMinutes;
  int currentSeconds;
  bool roundOver;
  public ThirdPersonUserControl playerRed;
  public ThirdPersonUserControl playerBlue;
  public FuckenStupidGoalLght ballLauncherLights;
  bool trackingLastTenSeconds;
  public Canvas tempWinnerCanvas;
  public Text tempWinnerText;
  PauseMenu pause;
  AnnouncerScript announcers;
  public GameObject redWinnerSign;
  public GameObject blueWinnerSign;
  public OnGoalBallHit resetZombieToSpawn;
  bool winnerSignDropped;
  public List<ParticleSystem> winnerEffects;

  bool gameOver;
  bool deathFound;
  string winner;

  void Start()
  {
    gameOver = false;
    pause = FindObjectOfType<PauseMenu>();
    deathFound = false;
    ballLauncherLights.TurnOffLights();
    trackingLastTenSeconds = false;
    // The loaded scenes must hold an object tagged PersistentScene that carries an
    // AnnouncerScript.
    announcers = GameObject.FindGameObjectWithTag("PersistentScene").GetComponent<AnnouncerScript>();
    playOnce = false;
    winnerSignDropped = false;
    winner = string.Empty;
  }

  void Update()
  {
    if (!pause.gamePaused && !roundOver)
    {
      roundSeconds -= Time.deltaTime;

      if (roundSeconds > 0)
      {
        // Minutes stop updating once time is no longer positive, so below zero the seconds are
        // computed against the last minute value.
        currentMinutes = (int)(roundSeconds / 60f);
      }

      // Example: 75.4 s gives 1 minute and (int)15.4 = 15 seconds, shown as "1:15". The cast
      // truncates toward zero, so between 0 and -1 s the seconds are still 0: "0:00" is shown and
      // the lights turn red. Below -1 s the string stops updating.
      currentSeconds = (int)(roundSeconds - (currentMinutes * 60));
      if (currentSeconds >= 0)
      {

        txtCountdown.SetTimerString(string.Format("{0:0}:{1:00}", currentMinutes, currentSeconds));

        if (currentSeconds == 0 && currentMinutes == 0)
        {
          ballLauncherLights.StopFlashing();
          ballLauncherLights.TurnLightRed();
        }
      }

      announcers.AnnounceTimekeep(roundSeconds);

      // The flag makes FlashingLight start once, on the first frame under ten seconds.
      if (roundSeconds < 10 && !trackingLastTenSeconds)
      {
        trackingLastTenSeconds = true;
        ballLauncherLights.FlashingLight(Color.red);
      }



      // GetComponent<ScoreGUI> means a ScoreGUI must sit on this same GameObject. When the scores
      // differ exactly one inner branch runs, and roundOver stops all further counting.
      if (roundSeconds <= 0 && GetComponent<ScoreGUI>().rdScore != GetComponent<ScoreGUI>().bluScore)
      {
        if (GetComponent<ScoreGUI>().rdScore > GetComponent<ScoreGUI>().bluScore)
        {
          resetZombieToSpawn.ResetGameOnGoal();
          winner = "Red";
          StartCoroutine(DropWinnersSign("Red"));

          gameOver = true;
        }
        else if (GetComponent<ScoreGUI>().rdScore < GetComponent<ScoreGUI>().bluScore)
        {
          resetZombieToSpawn.ResetGameOnGoal();
          winner = "Blue";
          StartCoroutine(DropWinnersSign("Blue"));
          gameOver = true;
        }
        roundOver = true;

        // Final scores are handed to TeamData only when one exists in the scene.
        var tempData = FindObjectOfType<TeamData>();

        if (tempData != null)
        {
          tempData.redFinalScore = GetComponent<ScoreGUI>().rdScore;

          tempData.blueFinalScore = GetComponent<ScoreGUI>().bluScore;
        }
      }
      else if (roundSeconds <= 0 && roundSeconds >= -4 && GetComponent<ScoreGUI>().rdScore == GetComponent<ScoreGUI>().bluScore)
      {
        announcers.AnnounceTie();
      }
    }

    // endEffects is started on each frame while gameOver holds, but playOnce lets it act only
    // once. Clearing gameOver right after WaitToLoad starts keeps the scene load from being queued
    // twice.
    if (gameOver)
    {


      if (!announcers.audioSource.isPlaying && winnerSignDropped)
      {
        StartCoroutine(WaitToLoad(winner));
        gameOver = false;
      }
      StartCoroutine(endEffects());
    }

    // These key chords are checked even while paused or after the round. Ctrl+Alt+R reloads the
    // Game scene, and Ctrl+Alt+V or Ctrl+Alt+B moves the red or blue player to its start object.
    if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftAlt) && Input.GetKey(KeyCode.R))
    {

      SceneManager.LoadScene("Game");
    }

    if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.V) && Input.GetKey(KeyCode.LeftAlt))
    {
      playerRed.transform.position = GameObject.Find("RedPlayerStart").transform.position;
    }

    if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.B) && Input.GetKey(KeyCode.LeftAlt))
    {
      playerBlue.transform.position = GameObject.Find("BluePlayerStart").transform.position;
    }
  }

  IEnumerator WaitToLoad(string winnerColour)
  {
    yield return new WaitForSeconds(0.5f);

    if (winnerColour == "Red")
    {
      announcers.announceRedWinner();
    }
    else if (winnerColour == "Blue")
    {
      announcers.announceBlueWinner();
    }

    // beginFade(1) turns the OnGUI alpha toward opaque and returns FADE_SPEED, which is used here
    // as the wait in seconds before loading.
    float fadeTime = beginFade(1);
    yield return new WaitForSeconds(fadeTime);

    SceneManager.LoadScene("EndGame", LoadSceneMode.Single);

  }
  public IEnumerator DropWinnersSign(string winnerColour)
  {
    if (winnerColour == "Red")
    {
      // The sign sinks at 1.67 units per second until its height is 7.25 or lower, so each unit of
      // drop takes about 0.6 s. The 2 s wait that follows holds back the end sequence through
      // winnerSignDropped.
      while (redWinnerSign.transform.position.y > 7.25)
      {
        redWinnerSign.transform.position = new Vector3(redWinnerSign.transform.position.x, redWinnerSign.transform.position.y - 1.67f * Time.deltaTime, redWinnerSign.transform.position.z);
        yield return null;
      }
    }
    else if (winnerColour == "Blue")
    {
      while (blueWinnerSign.transform.position.y > 7.25)
      {
        blueWinnerSign.transform.position = new Vector3(blueWinnerSign.transform.position.x, blueWinnerSign.transform.position.y - 1.67f * Time.deltaTime, blueWinnerSign.transform.position.z);
        yield return null;
      }
    }

    yield return new WaitForSeconds(2f);
    winnerSignDropped = true;
  }

  bool playOnce;
  IEnumerator endEffects()
  {
    if (!playOnce)
    {
      foreach (ParticleSystem effect in winnerEffects)
      {
        // Each particle system gets a random burst. The int overload of Random.Range excludes 180,
        // so each burst is 120 to 179 particles.
        effect.Emit(Random.Range(120, 180));
      }

      GameObject.Find("NetBlue").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("NetBlue").GetComponent<AudioSource>().clip);
    }
    playOnce = true;
    yield return null;
  }

  public Texture2D fadeTex;
  private const float FADE_SPEED = 0.8f;

  private int drawDepth = -1000;
  private float alpha = 1.0f;
  private int fadeDir = -1;

  /// <summary>
  /// Alpha only advances on Repaint events because OnGUI can run several times per frame. Alpha
  /// starts at 1 with fadeDir -1, so when the scene opens the black texture fades away over 1 / 0.8
  /// = 1.25 s.
  /// </summary>
  void OnGUI()
  {
    //fade out/in the alpha value using a direction, a speed and delta time to convert the operation to units/seconds
    if (Event.current.type == EventType.Repaint)
      alpha += fadeDir * FADE_SPEED * Time.deltaTime;
    //force (clamp) the number between 0 and 1 because GUI.color uses alpha values between 0 and 1
    alpha = Mathf.Clamp01(alpha);

    //set color of our GUI (in this case our texture). All color values remain the same & the alpha is set to the alpha variable
    GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);     // set the alpha value
    GUI.depth = drawDepth;                                                  //make the black texture render on top (drawn last)
    GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTex);  //draw the texture to fit the entire screen area
  }

  //sets fadeDir to the direction parameter making the scene fade in if -1 and out if 1
  public float beginFade(int dir)
  {
    fadeDir = dir;
    return (FADE_SPEED);                        //return the fade speed so it's easy to time the scene load
  }
}
