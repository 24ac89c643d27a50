/*
 * Plays a player's vocal reactions through its AudioSource using a voice profile picked at random
 * in Start. randomizePlayerVoice chooses a ProfilesScript from the male or female list by gender.
 * Each play method asks that profile for a clip and plays it only when the source is idle.
 * playDeathScream also sets booWorthy, which the crowd reads to start booing; choosing a new voice
 * clears that flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSounds : MonoBehaviour
{
    [Header("Gender - 0 male, 1 female, 2 androg")]
    public int gender;
    public bool booWorthy;
    public List<GameObject> maleAudioProfiles;
    public List<GameObject> femaleAudioProfiles;
    GameObject audioProfile;
    AudioSource audioSource;
    ProfilesScript profile;

    float timeSinceLastWhoa;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        booWorthy = false;
    }

    // Use this for initialization
    void Start()
    {
        randomizePlayerVoice();
    }

    // Update is called once per frame
    void Update()
    {

        timeSinceLastWhoa += Time.deltaTime;


    }

    public void playDeathScream()
    {
        // Stopping first means the death scream always plays, cutting off any other reaction in
        // progress.
        audioSource.Stop();
        if (!audioSource.isPlaying)
        {
            audioSource.PlayOneShot(profile.GetDeathScream());
            booWorthy = true;

        }

    }

    public void playEffort()
    {
        if (!audioSource.isPlaying)
        {
            audioSource.PlayOneShot(profile.getEffort());

        }
    }

    public void playShock()
    {
        if (!audioSource.isPlaying)
        {
            audioSource.PlayOneShot(profile.getShock());

        }
    }

    public void playWhoa()
    {
        // Whoa lines need more than 4 seconds since the last one, as counted in Update.
        if (!audioSource.isPlaying && timeSinceLastWhoa > 4)
        {
            audioSource.PlayOneShot(profile.getWhoa());

            timeSinceLastWhoa = 0.0f;
        }


    }

    public void playYes()
    {
        if (!audioSource.isPlaying)
        {
            audioSource.PlayOneShot(profile.getYes());
        }
    }

    public void randomizePlayerVoice()
    {
        booWorthy = false;

        // Once the child SetMorph has finished its setup, its sex value overrides the inspector
        // gender.
        if (GetComponentInChildren<SetMorph>().initialSetup)
        {
            gender = GetComponentInChildren<SetMorph>().sex;
        }
        if (gender == 0)//male
        {
            audioProfile = maleAudioProfiles[Random.Range(0, maleAudioProfiles.Count)];
        }
        else if (gender == 1) //female
        {
            audioProfile = femaleAudioProfiles[Random.Range(0, femaleAudioProfiles.Count)];
        }
        else if (gender == 2)//androg
        {
            // Gender 2 draws from either list with even odds.
            if (Random.Range(0, 2) == 1)
            {
                audioProfile = femaleAudioProfiles[Random.Range(0, femaleAudioProfiles.Count)];
            }
            else
            {
                audioProfile = maleAudioProfiles[Random.Range(0, maleAudioProfiles.Count)];
            }
        }





        profile = audioProfile.GetComponent<ProfilesScript>();
    }
}
