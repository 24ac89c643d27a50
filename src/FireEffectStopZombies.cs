/*
 * At startup this finds the red and blue players by their PlayerColour value. FireFire sets the
 * firing flag, restarts the net's fire and smoke particle systems, starts the net's soot fade-in,
 * and schedules stopFireEffect to stop the particles and clear the flag one second later. While
 * the flag is set, every Meat object that stays inside this trigger goes to the ZombieTargets of
 * the player whose colour matches it, through InstantRemove.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireEffectStopZombies : MonoBehaviour
{
    public Collider goalCrease;
    public GameObject net;
    /// <summary>
    /// True from a FireFire call until the pending stopFireEffect finishes, and OnTriggerStay
    /// removes meat only while it is true.
    /// </summary>
    bool firing;
    [HideInInspector]
    public bool playerInNet;
    public bool meatInNet;
    [HideInInspector]
    public List<GameObject> meats;
    GameObject redPlayer;
    GameObject bluePlayer;
    /// <summary>
    /// Handle to the pending stop coroutine, kept so that a later FireFire call can cancel it.
    /// </summary>
    Coroutine stopping;

	void Start ()
    {
        firing = false;
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach(GameObject player in players)
        {
            if (player.GetComponent<PlayerColour>().playerColour == "Red")
            {
                redPlayer = player;
            }
            else if (player.GetComponent<PlayerColour>().playerColour == "Blue")
            {
                bluePlayer = player;
            }          
        }
	}	
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// Runs on every physics step that a collider stays inside the trigger, so meat already in the
    /// net when firing starts is removed too; meat whose colour is neither Red nor Blue is left
    /// alone.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if(other.gameObject.tag == "Meat")
        {
            if (firing)
            {
                if (other.gameObject.GetComponent<PlayerColour>().playerColour == "Red")
                {
                    redPlayer.GetComponent<ZombieTargets>().InstantRemove(other.gameObject);
                }
                else if (other.gameObject.GetComponent<PlayerColour>().playerColour == "Blue")
                {
                    bluePlayer.GetComponent<ZombieTargets>().InstantRemove(other.gameObject);
                }
            }
        }
    }

    IEnumerator stopFireEffect(ParticleSystem fireEffect, ParticleSystem smoke)
    {
        yield return new WaitForSeconds(1.0f);
        fireEffect.Stop();
        smoke.Stop();
        firing = false;
    }

    public void FireFire()
    {
        firing = true;
        ParticleSystem fireEffect = net.gameObject.transform.Find("PS_fireBurst").GetChild(0).GetComponent<ParticleSystem>();
        ParticleSystem smokeEffect = fireEffect.GetComponentInChildren<ParticleSystem>();
        StartCoroutine(net.gameObject.GetComponent<sootGenerator>().FadeSootIn());
        // Resetting time to zero makes a burst start from the beginning even if the previous burst
        // is still playing.
        smokeEffect.time = 0f;
        fireEffect.time = 0f;
        fireEffect.Play();
        smokeEffect.Play();
        // Cancelling the earlier stop keeps it from cutting the new burst short: with calls at 0 s
        // and 0.6 s, firing ends at 1.6 s rather than 1.0 s.
        if (stopping != null)
        {
            StopCoroutine(stopping);
        }
        stopping = StartCoroutine(stopFireEffect(fireEffect, smokeEffect));
    }
}
