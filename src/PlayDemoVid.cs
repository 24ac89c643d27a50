/*
 * Counts idle seconds, and once the video is prepared and 300 seconds (five minutes) pass without
 * input, switches from the main camera to the video camera and plays it. Any stick movement or key
 * press resets the count. On the next frame it switches back, stops the video and prepares it
 * again.
 */
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine;
using UnityEngine.Video;

public class PlayDemoVid : MonoBehaviour
{
    Camera mainCam;
    Camera demoCam;

    //variables for reading controller inputs
    const float DEAD_ZONE = 0.25f;

    /// <summary>
    /// Seconds since the last input, compared against 300 in Update.
    /// </summary>
    public float demoTimer = 0.0f;

    VideoPlayer prepedVideo;

    // Use this for initialization
    void Start()
    {
        mainCam = Camera.main;
        mainCam.GetComponent<Camera>().enabled = true;

        demoCam = GameObject.Find("videoCamera").GetComponent<Camera>();
        // Preparing up front lets Update wait on isPrepared before switching cameras.
        GetComponent<VideoPlayer>().Prepare();
        demoCam.enabled = false;
    }


    // Update is called once per frame
    void Update()
    {
        demoTimer +=Time.deltaTime;

        if (GetComponent<VideoPlayer>().isPrepared)
        {
            if (demoTimer > 300f)
            {
                if (GetComponent<VideoPlayer>().isPlaying == false)
                {
                    // The isPlaying check keeps Play from being called again on every frame after
                    // the limit.
                    demoCam.enabled = true;
                    mainCam.enabled = false;
                    GetComponent<VideoPlayer>().Play();

                }
            }
            else
            {
                mainCam.GetComponent<Camera>().enabled = true;
                demoCam.enabled = false;

                if (GetComponent<VideoPlayer>().isPlaying)
                {
                    GetComponent<VideoPlayer>().Stop();
                    // Stop leaves the player unprepared, so it is prepared again for the next idle
                    // period.
                    GetComponent<VideoPlayer>().Prepare();
                }
            }
        }

        //RESET VIDEO IF ANY INPUT 


        if (CrossPlatformInputManager.GetAxis("Vertical_P1") > DEAD_ZONE ||
            CrossPlatformInputManager.GetAxis("Vertical_P1") < -DEAD_ZONE ||
            CrossPlatformInputManager.GetAxis("Horizontal_P1") > DEAD_ZONE ||
            CrossPlatformInputManager.GetAxis("Horizontal_P1") < -DEAD_ZONE ||
            CrossPlatformInputManager.GetAxis("Vertical_P2") > DEAD_ZONE ||
            CrossPlatformInputManager.GetAxis("Vertical_P2") < -DEAD_ZONE ||
            CrossPlatformInputManager.GetAxis("Horizontal_P2") > DEAD_ZONE ||
            CrossPlatformInputManager.GetAxis("Horizontal_P2") < -DEAD_ZONE || Input.anyKeyDown)
        {
            // An axis of 0.3 or -0.3 passes the 0.25 dead zone and resets the count; 0.2 does not.
            demoTimer = 0.0f;
        }
    }
}
