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

    void PlayRandom(List<AudioClip> clips)
    {
        int rand = Random.Range(0, clips.Count);
        audioSource.PlayOneShot(clips[rand]);
    }
}
