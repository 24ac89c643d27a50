/*
 * Hands out clips from five lists for one voice while avoiding the last clip it gave. Each getter
 * picks at random; if the pick equals lastNoise and the list has more than one clip, it calls
 * itself for a new pick. lastNoise is shared by all five getters, so repeats are compared across
 * categories, not within each list alone.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProfilesScript : MonoBehaviour
{
    //Plan: a new profiles script will be attached to each new model.
    //We will setup bespoke sets of sound clips per model, which are randomly chosen per round

    public List<AudioClip> deathScreams;
    public List<AudioClip> shockedScreams;
    public List<AudioClip> yes;
    public List<AudioClip> whoa;
    public List<AudioClip> effort;

    AudioClip lastNoise;

    /// <summary>
    /// Counts re-rolls in the current chain of calls; every return resets it.
    /// </summary>
    int safetyCounter;

    void Awake()
    {
        safetyCounter = 0;
    }

    public AudioClip GetDeathScream()
    {
        int rand = Random.Range(0, deathScreams.Count);
        if (deathScreams[rand] == lastNoise && deathScreams.Count > 1)
        {
            rand = Random.Range(0, deathScreams.Count);
            safetyCounter++;
            return GetDeathScream();
        }
        else
        {
            // After more than 5 re-rolls, the distinct pick is discarded and null is returned,
            // leaving lastNoise unchanged. Example: six matches then a new clip gives null, while
            // five matches then a new clip returns that clip.
            if (safetyCounter > 5)
            {
                safetyCounter = 0;
                return null;
            }
            lastNoise = deathScreams[rand];
            safetyCounter = 0;
            return deathScreams[rand];
        }
    }

    /// <summary>
    /// Same pick, re-roll and limit scheme as GetDeathScream, applied to the effort list.
    /// </summary>
    public AudioClip getEffort()
    {
        int rand = Random.Range(0, effort.Count);
        if (effort[rand] == lastNoise && effort.Count > 1)
        {
            rand = Random.Range(0, effort.Count);
            safetyCounter++;
            return getEffort();
        }
        else
        {
            if (safetyCounter > 5)
            {
                safetyCounter = 0;
                return null;
            }
            lastNoise = effort[rand];
            safetyCounter = 0;
            return effort[rand];
        }
    }

    public AudioClip getShock()
    {
        int rand = Random.Range(0, shockedScreams.Count);
        if (shockedScreams[rand] == lastNoise && shockedScreams.Count > 1)
        {
            rand = Random.Range(0, shockedScreams.Count);
            safetyCounter++;
            return getShock();
        }
        else
        {
            if (safetyCounter > 5)
            {
                // Only the shock getter logs when the re-roll limit is hit.
                Debug.Log("SAFETY");
                safetyCounter = 0;
                return null;
            }
            lastNoise = shockedScreams[rand];
            safetyCounter = 0;
            return shockedScreams[rand];
        }
    }

    /// <summary>
    /// Same scheme again for the whoa list; getYes below repeats it for the yes list.
    /// </summary>
    public AudioClip getWhoa()
    {
        int rand = Random.Range(0, whoa.Count);
        if (whoa[rand] == lastNoise && whoa.Count > 1)
        {
            rand = Random.Range(0, whoa.Count);
            safetyCounter++;
            return getWhoa();
        }
        else
        {
            if (safetyCounter > 5)
            {
                safetyCounter = 0;
                return null;
            }
            lastNoise = whoa[rand];
            safetyCounter = 0;
            return whoa[rand];
        }
    }

    public AudioClip getYes()
    {
        int rand = Random.Range(0, yes.Count);
        if (yes[rand] == lastNoise && yes.Count > 1)
        {
            rand = Random.Range(0, yes.Count);
            safetyCounter++;
            return getYes();
        }
        else
        {
            if (safetyCounter > 5)
            {
                safetyCounter = 0;
                return null;
            }
            lastNoise = yes[rand];
            safetyCounter = 0;
            return yes[rand];
        }
    }
}
