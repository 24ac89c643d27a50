/*
 * Plays a blood spray for about one second. SprayBlood keeps the child "bloodySplash" particle
 * system and this object's audio running every frame until its timer reaches one. It then stops
 * the particles, clears the gib holder and resets the timer.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;


public class BloodSplashScript : MonoBehaviour
{

    public List<GameObject> gibs;
    List<GameObject> gib; //HOLDER


    /// <summary>
    /// True from the start of SprayBlood until one frame after cleanup.
    /// </summary>
    public bool sprayIsPlaying;

    ParticleSystem PS_Spray;
    GameObject sprayDir;

    AudioSource sprayAudio;

    float timer;


    // Use this for initialization
    void Start()
    {
        sprayIsPlaying = false;
        sprayAudio = gameObject.GetComponent<AudioSource>();
        PS_Spray = gameObject.transform.Find("bloodySplash").GetComponent<ParticleSystem>();
        gib = new List<GameObject>();
        sprayDir = transform.Find("SprayDir").gameObject;
        
          }

    // Update is called once per frame
    void Update()
    {
  

    }

    public IEnumerator SprayBlood()
    {
        sprayIsPlaying = true;
        while (timer < 1f)
        {
            timer += Time.deltaTime;
            PS_Spray.Play();

            if (sprayAudio.isPlaying == false)
            {
                // Restarts the clip whenever it ends, so a short clip repeats through the second.
                sprayAudio.Play();
            }


            yield return null;
        }

        //CLEANUP
        PS_Spray.Stop();
        gib.Clear();
        timer = 0f;
        yield return null;
        sprayIsPlaying = false;
    }
}
