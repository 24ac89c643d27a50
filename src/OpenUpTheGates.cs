/*
 * Drives a gate's Animator and sounds. Objects tagged "ZombieRed" open at start and play the open
 * clip 0.18 s later. ZombieGateOpen closes the gate 3.5 s after it is called and plays the close
 * clip 0.1 s after that. GateOpen runs the player's ZombieTargets gate coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OpenUpTheGates : MonoBehaviour
{

    public GameObject player;
    public AudioClip gateOpen;
    public AudioClip gateClosed;

    private AudioSource audio;
    /// <summary>
    /// Caching in Awake ensures the source exists before Start sets its volume.
    /// </summary>
    void Awake()
    {
        audio = GetComponent<AudioSource>();

    }



    // Use this for initialization
    void Start()
    {
        audio.volume = 0.5f;

        if(gameObject.tag =="ZombieRed")
        {
            gameObject.GetComponent<Animator>().SetBool("OpenExterior", true);
            StartCoroutine(delaySound());

        }

    }

    // Update is called once per frame
    void Update()
    {
    

        // GetKey stays true while held, so holding Ctrl+Alt+O reruns Start every frame.
        if (Input.GetKey(KeyCode.O) && Input.GetKey(KeyCode.LeftControl)
            && Input.GetKey(KeyCode.LeftAlt))
        {
            Start();
        }

    }

    public void GateOpen()
    {
      // The coroutine runs on this component, so it stops if this object is disabled or destroyed.
      StartCoroutine(player.GetComponent<ZombieTargets>().GateOpen());
    }

    public void ZombieGateOpen()
    {
        StartCoroutine(ZombieGateOpenNowClose(3.5f));
    }

    public IEnumerator ZombieGateOpenNowClose(float delayClose)
    {

        yield return new WaitForSeconds(delayClose);

        gameObject.GetComponent<Animator>().SetBool("OpenExterior", false);

        yield return new WaitForSeconds(0.1f);

        // A clip is only started when the source is idle.
        if (audio.isPlaying == false)
        {
            audio.PlayOneShot(gateClosed);
        }

    }

    IEnumerator delaySound()
    {
        yield return new WaitForSeconds(0.18f);

        if (audio.isPlaying == false)
        {
            audio.PlayOneShot(gateOpen);
        }
    }

}
