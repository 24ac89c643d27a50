/*
 * Sits on the object tagged AudioController and plays zombie sounds for AICharacterControl: a
 * random shout when a player is caught, a surprise, or a hit by the ball, each as a one-shot on
 * this object's AudioSource.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZombieAudioController : MonoBehaviour
{
    public List<AudioClip> zombieShouts;
    public List<AudioClip> zombieSuprises;
    public List<AudioClip> zombieLightHits;

    AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayZombieShout()
    {
        PlayRandom(zombieShouts);
    }

    public void PlayZombieSuprise()
    {
        PlayRandom(zombieSuprises);
    }

    public void zombieLightHit()
    {
        PlayRandom(zombieLightHits);
    }

    // An empty list plays nothing.
    void PlayRandom(List<AudioClip> clips)
    {
        if (clips != null && clips.Count > 0)
        {
            int rand = Random.Range(0, clips.Count);
            audioSource.PlayOneShot(clips[rand]);
        }
    }
}
