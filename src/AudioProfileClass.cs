/*
 * Holds inspector-assigned audio clips. Its only working method returns a uniformly random entry
 * of the death-scream array, which must be non-empty; the other methods have empty bodies.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioProfileClass : MonoBehaviour
{
    public List<AudioClip> AudioProfiles;

    public AudioClip[] male_player_deathScream_David;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setAudioProfiles()
    {

    }

    public AudioClip getDavidDeathScream()
    {
        int rand = Random.Range(0, male_player_deathScream_David.Length);
        return male_player_deathScream_David[rand];
    }
}
