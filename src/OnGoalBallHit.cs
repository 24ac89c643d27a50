/*
 * Sits on the ball. Start records where the ball and every zombie stand. A goal trigger scores one
 * for the team opposite the goal's colour, has the announcer call it, fires the goal's net, resets
 * the field and starts the goal camera, which later runs LaunchBall: the launcher spins for a
 * second, shoots the ball out along its forward axis and the zombies pick their targets again.
 * scored holds from the goal until the launch; resetting holds from any reset until the launch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnGoalBallHit : MonoBehaviour
{
    public bool scored;
    public bool resetting;
    public float launchForce = 10f;

    Rigidbody ballRB;
    Vector3 ballStartPosition;
    List<GameObject> zombies;
    List<Vector3> zombieStartPositions;

    void Start()
    {
        ballRB = GetComponent<Rigidbody>();
        ballStartPosition = transform.position;

        // Both kinds of zombie go back to their start on a reset.
        zombies = new List<GameObject>();
        zombies.AddRange(GameObject.FindGameObjectsWithTag("Zombie"));
        zombies.AddRange(GameObject.FindGameObjectsWithTag("PlayerChaseZombie"));
        zombieStartPositions = new List<Vector3>();
        foreach (GameObject zombie in zombies)
        {
            zombieStartPositions.Add(zombie.transform.position);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Goal" && !scored)
        {
            scored = true;

            // The goal belongs to one team, so the other team scores.
            string goalColour = other.gameObject.GetComponent<PlayerColour>().playerColour;
            string scoringColour = goalColour == "Red" ? "Blue" : "Red";

            ScoreGUI score = FindObjectOfType<ScoreGUI>();
            if (scoringColour == "Red")
            {
                score.rdScore++;
            }
            else
            {
                score.bluScore++;
            }

            GameObject scorer = null;
            foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
            {
                if (player.GetComponent<PlayerColour>().playerColour == scoringColour)
                {
                    scorer = player;
                }
            }
            GameObject.FindGameObjectWithTag("PersistentScene").GetComponent<AnnouncerScript>().AnnounceGoal(scorer);

            FireEffectStopZombies fire = other.gameObject.GetComponent<FireEffectStopZombies>();
            if (fire != null)
            {
                fire.FireFire();
            }

            ResetGameOnGoal();
            FindObjectOfType<GoalCameraMovement>().StartGoalCam();
        }
    }

    public void ResetGameOnGoal()
    {
        resetting = true;

        // Park the ball where it started until LaunchBall.
        ballRB.velocity = Vector3.zero;
        ballRB.angularVelocity = Vector3.zero;
        ballRB.isKinematic = true;
        transform.position = ballStartPosition;

        for (int i = 0; i < zombies.Count; i++)
        {
            zombies[i].transform.position = zombieStartPositions[i];
            zombies[i].GetComponent<AICharacterControl>().Clearflags();
        }

        // Each side's zombies walk to their wander target.
        foreach (ZombieTargets zombieTargets in FindObjectsOfType<ZombieTargets>())
        {
            StartCoroutine(zombieTargets.Wander());
        }
    }

    public IEnumerator LaunchBall()
    {
        SpinningBallLauncher launcher = FindObjectOfType<SpinningBallLauncher>();
        launcher.StartSpinning();

        yield return new WaitForSeconds(1f);

        transform.position = launcher.transform.position;
        ballRB.isKinematic = false;
        ballRB.AddForce(launcher.transform.forward * launchForce, ForceMode.Impulse);
        launcher.StopSpinning();

        scored = false;
        resetting = false;

        // Zombies choose their targets again.
        foreach (ZombieTargets zombieTargets in FindObjectsOfType<ZombieTargets>())
        {
            zombieTargets.TargetsChanged = true;
        }
    }
}
