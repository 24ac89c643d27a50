/*
 * Detects the fist touching a player of another colour; the first such contact per punch plays the
 * hit sound and starts the stun coroutine, or the miss sound if that player is dead, and hasHit
 * then suppresses repeats until Punch.PunchEnd clears it.
 */
using UnityEngine;

public class PunchCollisionDetection : MonoBehaviour
{

    public bool hasHit;
    public AudioSource missSound;

    private AudioSource punchSound;
    public Punch punch;
    ParticleSystem hitParticles;

    PlayerColour m_PlayerColour;
    // Start is called before the first frame update
    void Start()
    {
        hasHit = false;
        punchSound = gameObject.GetComponent<AudioSource>();
        m_PlayerColour = punch.gameObject.GetComponent<PlayerColour>();
    }

    public void OnCollisionEnter(Collision other)
    {
        // Players of the puncher's own colour are ignored; every object tagged Player must carry
        // PlayerColour and a PS_hit/particles child.
        if (other.gameObject.tag == "Player" && m_PlayerColour.playerColour != other.gameObject.GetComponent<PlayerColour>().playerColour) {


            hitParticles = other.gameObject.transform.Find("PS_hit").Find("particles").GetComponent<ParticleSystem>();


            if (!hasHit)
            {
               
                if (!other.gameObject.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().dead)
                {
                    punchSound.Play();
                    // The stun is applied to punch.otherPlayer rather than the collided object,
                    // and runs on this component, so it stops if this object is disabled.
                    StartCoroutine(punch.PlayerHitStunned(punch.stunLength, hitParticles));
                }
                else
                {
                    missSound.Play();
                }

            }

            hasHit = true;
         
        }
    }
}
