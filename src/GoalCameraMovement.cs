/*
 * Runs a goal-intro camera pass once StartGoalCam raises playIntroCamera. While notMoving is true,
 * Update places the main camera at the blue-side start and records the red-side start as the end;
 * otherwise it slides the camera along negative z at movePerSec until it passes the end, then
 * snaps to a fixed overhead pose, clears the flag and starts OnGoalBallHit.LaunchBall on the ball.
 */
using UnityEngine;


public class GoalCameraMovement : MonoBehaviour
{
    public GameObject ball;
    OnGoalBallHit ballLaunch;
    Camera goalCamera;

    public GameObject cameraStartPositionRedSide;

    public GameObject cameraStartPositionBlueSide;


    Vector3 endLocation;



    // position	Vector3, (-12.05, 15.82, 0.00)
    Vector3 cameraFinalLocation;
    Quaternion cameraFinalRotation;


    Quaternion cameraStartRotation;

    bool notMoving;

    public float movePerSec;

    public bool playIntroCamera;

    void Start()
    {
        ballLaunch = ball.GetComponent<OnGoalBallHit>();
        // Hard-coded final pose, independent of both start markers.
        cameraFinalLocation = new Vector3(-12.05f, 15.82f, 0f);

        cameraFinalRotation.eulerAngles = new Vector3(50.655f, 90.00001f, 0);
        goalCamera = Camera.main;
        notMoving = true;
        playIntroCamera = false;

    }

    void Update()
    {
        
        if (playIntroCamera)
        {
            if (notMoving)//waits for the first function call
            {
                goalCamera.transform.position = cameraStartPositionBlueSide.transform.position;
                endLocation = cameraStartPositionRedSide.transform.position;
                notMoving = false;
            }//if the camera is not at the final location, it moves
            else if (goalCamera.transform.position.z >= endLocation.z && playIntroCamera == true)
            {
                // Only z changes, so the end marker's x and y are never moved toward.
                goalCamera.transform.position = new Vector3(goalCamera.transform.position.x, goalCamera.transform.position.y, goalCamera.transform.position.z - (movePerSec * Time.deltaTime));
            }//once the camera is at the final location, it stops
            else
            {
                notMoving = true;
                goalCamera.transform.position = cameraFinalLocation;
                goalCamera.transform.rotation = cameraFinalRotation;
                playIntroCamera = false;
                // The launch coroutine runs on this component, so disabling this object stops it.
                StartCoroutine(ballLaunch.LaunchBall());
            }
        }

    }



    /// <summary>
    /// starts the goal camera intro
    /// </summary>
    public void StartGoalCam()
    {
        playIntroCamera = true;
    }
}
