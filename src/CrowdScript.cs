/*
 * Drives crowd audio from match state: a looping ambience, a boo source and a cheer source whose
 * volumes follow the players and the ball. Start finds the ball, goals and players by tag. In the
 * Game scene, Update repeats that lookup when a reference is missing, which also starts the
 * introCheering fade. Until the fade sets introDone only the ambience is managed; afterwards
 * booing follows the first two players' booWorthy flags and cheering grows as the ball nears a
 * goal. In the IntroVideo scene every source is silenced.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class CrowdScript : MonoBehaviour
{
    AudioSource mainAudio;
    public AudioSource booSource;
    public AudioSource cheerSource;
    public AudioClip crowdAmbience;

    public List<AudioClip> angryCrowd;
    public List<AudioClip> happyCrowd;

    GameObject ball;
    GameObject[] goals;
    GameObject[] player;

    float booTimer;

    public AudioMixer crowdMix;

    bool introDone;

    void Awake()
    {
        mainAudio = GetComponent<AudioSource>();
        booTimer = 0.0f;
        introDone = false;
    }

    // Use this for initialization
    void Start()
    {
        ball = GameObject.FindGameObjectWithTag("Ball");
        goals = GameObject.FindGameObjectsWithTag("Goal");
        player = GameObject.FindGameObjectsWithTag("Player");

        mainAudio.clip = crowdAmbience;
        // Index 1 of each list is used, so both lists need at least two clips.
        booSource.clip = angryCrowd[1];
        cheerSource.clip = happyCrowd[1];
    }

    // Update is called once per frame
    void Update()
    {
        if (SceneManager.GetActiveScene().name == "Game")
        {
            // FindGameObjectsWithTag returns an empty array rather than null, so a missing ball is
            // what normally repeats this lookup. Each pass starts another introCheering.
            if (ball == null || goals == null || player == null)
            {
                ball = GameObject.FindGameObjectWithTag("Ball");
                goals = GameObject.FindGameObjectsWithTag("Goal");
                player = GameObject.FindGameObjectsWithTag("Player");
                Debug.Log("skinner burgers");
                StartCoroutine(introCheering());
            }
        }




        //unless we are in the intro video: 
        if (SceneManager.GetActiveScene().name != "IntroVideo")
        {
            mainAudio.volume = 1.0f;





            //crowd ambience
            if (!mainAudio.isPlaying)
            {
                mainAudio.Play();
            }

            if (!cheerSource.isPlaying && introDone)
            {
                Debug.Log("where is jesus christ ");
                cheerSource.Play();
                booSource.volume = 0.0f;
                cheerSource.volume = 1.0f;
            }


            if (ball != null && goals != null && player != null && introDone)
            {
                // Reads indices 0 and 1, so at least two Player-tagged objects with PlayerSounds
                // are required. Boo fades up with t of Time.deltaTime and down with a sixth of
                // that, so it lingers after the cause ends.
                if (player[0].GetComponent<PlayerSounds>().booWorthy || player[1].GetComponent<PlayerSounds>().booWorthy)
                {
                    if (!booSource.isPlaying)
                    {
                        booSource.Play();
                    }


                    booSource.volume = Mathf.Lerp(booSource.volume, 1.0f, Time.deltaTime);


                }
                else
                {
                    booSource.volume = Mathf.Lerp(booSource.volume, 0.0f, Time.deltaTime / 6f);
                    if (booSource.volume <= 0.0f)
                    {
                        booSource.Stop();
                    }
                }


                // Cheer volume moves toward the inverse of the ball's distance to the nearer goal;
                // for example, 4 units gives a target of 0.25. Within 1 unit it jumps to full
                // volume.
                if (Vector3.Distance(goals[0].transform.position, ball.transform.position) < Vector3.Distance(goals[1].transform.position, ball.transform.position) && !ball.GetComponent<OnGoalBallHit>().scored)
                {
                    if (Vector3.Distance(goals[0].transform.position, ball.transform.position) > 1)
                    {
                        if (!cheerSource.isPlaying)
                        {
                            cheerSource.time = 0.0f;
                        }

                        cheerSource.volume = Mathf.Lerp(cheerSource.volume, 1.0f / Vector3.Distance(goals[0].transform.position, ball.transform.position), Time.deltaTime);


                    }
                    else
                    {
                        cheerSource.volume = 1.0f;
                    }
                }
                else if (Vector3.Distance(goals[1].transform.position, ball.transform.position) < Vector3.Distance(goals[0].transform.position, ball.transform.position) && !ball.GetComponent<OnGoalBallHit>().scored)
                {
                    if (Vector3.Distance(goals[1].transform.position, ball.transform.position) > 1)
                    {
                        if (!cheerSource.isPlaying)
                        {
                            // Only the goals[1] side restarts cheering at a random whole-second
                            // offset from 1 to 9 and pulls the crowd mixer group to -10. It
                            // restores 0 once the ball is within 1 unit.
                            cheerSource.time = Random.Range(1, 10);
                            cheerSource.Play();
                        }
                        crowdMix.SetFloat("CrowdVolume", -10);

                        cheerSource.volume = Mathf.Lerp(cheerSource.volume, 1.0f / Vector3.Distance(goals[1].transform.position, ball.transform.position), Time.deltaTime);

                    }
                    else
                    {
                        cheerSource.volume = 1.0f;
                        crowdMix.SetFloat("CrowdVolume", 0);
                    }
                }
                else if (ball.GetComponent<OnGoalBallHit>().scored)
                {

                    // After a score, cheering rises toward 1. With the ball equidistant and no
                    // score, it fades toward 0.
                    cheerSource.volume = Mathf.Lerp(cheerSource.volume, 1.0f, Time.deltaTime);
                }
                else if (!ball.GetComponent<OnGoalBallHit>().scored)
                {
                    cheerSource.volume = Mathf.Lerp(cheerSource.volume, 0.0f, Time.deltaTime);
                }
            }
        }
        else
        {
            mainAudio.volume = 0.0f;
            booSource.volume = 0.0f;
            cheerSource.volume = 0.0f;
        }
    }


    /// <summary>
    /// Lowers cheer volume by one frame's deltaTime every 0.35 seconds. At 60 frames per second, a
    /// volume of 1 takes about 60 steps, roughly 21 seconds; introDone is set only at the end.
    /// </summary>
    IEnumerator introCheering()
    {

        while (cheerSource.volume > 0.0f)
        {
            cheerSource.volume -= Time.deltaTime;
            yield return new WaitForSeconds(0.35f);
        }
        cheerSource.volume = 0.0f;
        introDone = true;
    }
}
