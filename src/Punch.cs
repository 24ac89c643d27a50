/*
 * Runs one player's punch: PunchStart enables the fist collider, PunchCollisionDetection records
 * whether it touched a rival, and PunchEnd plays the miss sound if not, then resets the flag and
 * disables the collider. A landed hit starts PlayerHitStunned against otherPlayer, and PunchDelay
 * gates canPunch as a cooldown; both are coroutines and must be started with StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Punch : MonoBehaviour
{
    public Collider punchCollider;
    public float stunLength;
    public GameObject otherPlayer;
    public bool canPunch;

    public AudioSource punchMissSound;
    public float punchDelay;

    // Start is called before the first frame update
    void Start()
    {
        // The collider stays off between punches so the fist only registers contacts between
        // PunchStart and PunchEnd.
        punchCollider.enabled = false;
        canPunch = true;
    }
    public void PunchStart()
    {
        punchCollider.enabled = true;
    }
    public void PunchEnd()
    {
        
        if (!punchCollider.GetComponent<PunchCollisionDetection>().hasHit)
        {
            punchMissSound.Play();
        }
        // Reset here so the next punch starts unhit; PunchStart must come before PunchEnd for the
        // flag to mean anything.
        punchCollider.GetComponent<PunchCollisionDetection>().hasHit = false;
        punchCollider.enabled = false;

    }

    public IEnumerator PlayerHitStunned(float stunLength, ParticleSystem hitParticles)
    {

        // A player whose movement is already disabled, as after AICharacterControl.CatchPlayer
        // marks them dead, is skipped, so stuns never stack.
        if (!otherPlayer.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().playerMovementDisabled)
        {

            otherPlayer.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().hitStun = true;
            otherPlayer.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().playerMovementDisabled = true;
            // Zeroing both velocities stops any sliding or spinning while the stun flags hold.
            otherPlayer.GetComponent<Rigidbody>().velocity = Vector3.zero;
            otherPlayer.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            hitParticles.Play();
            otherPlayer.GetComponent<Animator>().SetTrigger("GotPunched");
            yield return new WaitForSeconds(stunLength);
            hitParticles.Stop();
            otherPlayer.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().hitStun = false;
            otherPlayer.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().playerMovementDisabled = false;
        }
    }

    public IEnumerator PunchDelay(float punchDelay)
    {
        canPunch = false;
        yield return new WaitForSeconds(punchDelay);
        canPunch = true;
    }

}
