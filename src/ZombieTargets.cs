/*
 * Tracks what one player's zombies chase and handles that player's death, respawn and meat
 * pickups. The targets list keeps the player, or null while the player is dead or respawning, at
 * index 0, and meat added through AddMeat after it. Start gathers this colour's ordinary and
 * player-chasing zombies. Update points the chasing zombies at the player slot every frame, and
 * each time TargetsChanged is set outside a reset it points the ordinary zombies at the newest
 * meat, else the player, else the wander target. A death goes through DeadDone or
 * InstantRemovePlayer into RespawnPlayer, which empties slot 0, and GateOpen later walks the
 * player out and refills it. Meat leaves through InstantRemove or DelayRemove, and each removal
 * raises the meat counter.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ZombieTargets : MonoBehaviour
{
    public Collider deathCollider;
    TeamData teamData;
    /// <summary>
    /// Index 0 is the player slot and indices 1 and up hold meat in the order it was added, so the
    /// last entry is always the newest meat.
    /// </summary>
    List<GameObject> targets;
    /// <summary>
    /// Objects tagged Zombie that have this player's colour, collected once in Start.
    /// </summary>
    List<GameObject> zombies;
    /// <summary>
    /// Objects tagged PlayerChaseZombie whose colour matches this object's PlayerColour; they never
    /// target meat.
    /// </summary>
    List<GameObject> playerFollowZombies;
    public GameObject thisPlayer;
    public GameObject otherPlayer;
    public GameObject playerSpawn;
    public GameObject playerStart;
    public GameObject wanderTarget;
    public GameObject theBall;
    public MeatCounter meatCounterDisplay;
    public BloodSplashScript respawnSplash;
    /// <summary>
    /// Dirty flag: Update reassigns the ordinary zombies' targets only while this is set and
    /// resetting is false.
    /// </summary>
    bool targetsChanged;
    public bool TargetsChanged
    {
        get { return targetsChanged; }
        set { targetsChanged = value; }
    }
    bool wandering;
    public GameObject playerCage;
    public GameObject zombieCage;
    public Collider eatCollider;
    public bool resetting;
    bool targeting;
    /// <summary>
    /// Set at the end of GateOpen so that the next retarget pass calls Clearflags on each zombie;
    /// it is cleared after that pass.
    /// </summary>
    bool respawn;
    public GameObject redChipper;
    public GameObject blueChipper;

    /// <summary>
    /// The new meat goes to the end of the list, so it becomes the target of every ordinary zombie
    /// on the next retarget pass.
    /// </summary>
    public void AddMeat(GameObject meat)
    {
        targets.Add(meat);
        targetsChanged = true;
    }

    // Use this for initialization
    void Start()
    {
        teamData = FindObjectOfType<TeamData>();

        respawn = false;
        thisPlayer.transform.position = playerSpawn.transform.position;
        meatCounterDisplay = GameObject.FindGameObjectWithTag("GameController").GetComponent<MeatCounter>();
        targets = new List<GameObject>();
        zombies = new List<GameObject>();
        playerFollowZombies = new List<GameObject>();
        // This replaces the empty list with every PlayerChaseZombie. The loop runs over a ToList
        // copy so that entries of another colour can be removed from the real list while
        // iterating.
        playerFollowZombies = GameObject.FindGameObjectsWithTag("PlayerChaseZombie").ToList();
        foreach (GameObject zom in playerFollowZombies.ToList())
        {
            if (zom.GetComponent<PlayerColour>().playerColour != gameObject.GetComponent<PlayerColour>().playerColour)
            {
                playerFollowZombies.Remove(zom);
            }
        }

        var tempZombList = GameObject.FindGameObjectsWithTag("Zombie").ToList();

        // This must be the first entry so that the player takes index 0, which the rest of the
        // class reads as the player slot.
        targets.Add(thisPlayer);

        foreach (GameObject zom in tempZombList)
        {
            // Zombies without a PlayerColour are skipped; this check compares with thisPlayer's
            // colour, while the chase zombies above are compared with this object's colour.
            if (zom.GetComponent<PlayerColour>() != null && zom.GetComponent<PlayerColour>().playerColour == thisPlayer.GetComponent<PlayerColour>().playerColour)
            {
                zombies.Add(zom);
            }
        }
        targeting = false;
        // Retargeting is held off for three seconds, and then TargetsChanged triggers the first
        // pass.
        StartCoroutine(DelayStartOfGame(3));
        playerCage.GetComponent<Animator>().SetBool("OpenInterior", true);
    }

    public IEnumerator DelayStartOfGame(float delayTime)
    {
        resetting = true;
        yield return new WaitForSeconds(delayTime);
        resetting = false;
        TargetsChanged = true;
    }

    /// <summary>
    /// Closes the cage two seconds after the key combination in Update opens it.
    /// </summary>
    IEnumerator panicDelayGate()
    {
        yield return new WaitForSeconds(2.0f);
        playerCage.GetComponent<Animator>().SetBool("OpenInterior", false);
    }

    // Update is called once per frame
    void Update()
    {
        // GetKey stays true on every frame the keys are held, so a new close coroutine starts on
        // each of those frames.
        if (Input.GetKey(KeyCode.O) && Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftAlt))
        {
            playerCage.GetComponent<Animator>().SetBool("OpenInterior", true);
            StartCoroutine(panicDelayGate());
        }

        if (Input.GetKey(KeyCode.A) && Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftAlt))
        {
            ClearAllMeat();
        }

        // A chase zombie wanders while the player slot is empty, clears its flags and wanders
        // after the ball has scored, and otherwise follows slot 0; the scored check runs only when
        // the first condition is false.
        foreach (GameObject zom in playerFollowZombies)
        {
            if (targets[0] == null && zom.GetComponent<AICharacterControl>().target != wanderTarget.transform)
            {
                zom.GetComponent<AICharacterControl>().target = wanderTarget.transform;
            }
            else if (theBall.GetComponent<OnGoalBallHit>().scored)
            {
                if (zom.GetComponent<AICharacterControl>().target != wanderTarget.transform)
                {
                    zom.GetComponent<AICharacterControl>().Clearflags();
                    zom.GetComponent<AICharacterControl>().target = wanderTarget.transform;
                }
            }
            else if (targets[0] != null && zom.GetComponent<AICharacterControl>().target != thisPlayer)
            {
                zom.GetComponent<AICharacterControl>().target = targets[0].transform;
            }
        }

        // Example: targets [player, meatA, meatB] has Count 3, so every zombie gets meatB;
        // [player] gives the player; [null] gives the wander target; and [null, meatA] gives meatA
        // even though the player is absent.
        if (!resetting && TargetsChanged)
        {
            for (int i = 0; i < zombies.Count; i++)
            {
                AICharacterControl zomControls = zombies[i].gameObject.GetComponent<AICharacterControl>();
                if (zomControls != null)
                {                
                    if (respawn)
                    {
                        zomControls.Clearflags();
                    }

                    if (targets[0] == null && targets.Count == 1)
                    {
                        zomControls.target = wanderTarget.transform;
                    }
                    else if (targets[0] != null && targets.Count == 1)
                    {
                        zomControls.target = targets[0].transform;
                    }
                    else if (targets.Count > 1)
                    {
                        zomControls.target = targets[targets.Count - 1].transform;
                    }
                    else if (targets[0] != null)
                    {
                        zomControls.target = targets[0].transform;
                    }
                    else
                    {
                        zomControls.target = wanderTarget.transform;
                    }
                }             
            }
            // Only the first pass after GateOpen clears the zombies' flags.
            respawn = false;
        }
    }   

    /// <summary>
    /// Walks from the last index down to 1 so that removing an entry does not shift entries still
    /// to be visited, and slot 0 is never touched. Only entries with KillMeatOverTime are passed
    /// on, and InstantRemove then removes only meat of this player's colour.
    /// </summary>
    public void ClearAllMeat()
    {
        if (targets.Count > 1)
        {
            for (int tar = targets.Count - 1; tar >= 1; tar--)
            {
                if (targets[tar].GetComponent<KillMeatOverTime>() != null)
                {
                    InstantRemove(targets[tar]);
                }
            }

            TargetsChanged = true;
        }
    }

    void StartDissolve()
    {
        thisPlayer.GetComponentInChildren<SetMorph>().dissolving = true;
    }

    /// <summary>
    /// Locks movement, plays the chipper animation that matches this object's colour, then starts
    /// the blood spray and the respawn together.
    /// </summary>
    public void DeadDone()
    {
        thisPlayer.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().playerMovementDisabled = true;
        if (gameObject.GetComponent<PlayerColour>().playerColour == "Red")
        {
            redChipper.GetComponent<Animator>().SetTrigger("PlayChipper");
        }
        else if (gameObject.GetComponent<PlayerColour>().playerColour == "Blue")
        {
            blueChipper.GetComponent<Animator>().SetTrigger("PlayChipper");
        }
        StartCoroutine(respawnSplash.SprayBlood());
        StartCoroutine(RespawnPlayer(thisPlayer, playerSpawn));
    }

    /// <summary>
    /// Acts only while slot 0 holds the player, so a second call during a respawn does nothing.
    /// </summary>
    public void InstantRemovePlayer(GameObject player)
    {
        if (targets[0] != null)
        {
            targets[0] = null;
            targetsChanged = true;
            StartCoroutine(RespawnPlayer(thisPlayer, playerSpawn));
            StartCoroutine(respawnSplash.SprayBlood());
            
        }     
    }

    /// <summary>
    /// A same-colour zombie that enters while the player is marked dead plays its Eating animation.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Zombie" || other.gameObject.tag == "PlayerChaseZombie")
        {
            if (other.gameObject.GetComponent<PlayerColour>().playerColour == thisPlayer.GetComponent<PlayerColour>().playerColour && thisPlayer.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().dead)
            {
                other.gameObject.GetComponent<AICharacterControl>().m_Animator.SetTrigger("Eating");
            }
        }
    }

    /// <summary>
    /// Marks the player dead and immobile, stops the Rigidbody and moves the player to the spawn
    /// point. After one frame it re-enables the collider, empties slot 0 so the zombies stop
    /// chasing, and randomises the voice and look. Then it registers the player with TeamData when
    /// one exists, or otherwise generates player info by sex and colour. The player stays dead
    /// until GateOpen runs.
    /// </summary>
    public IEnumerator RespawnPlayer(GameObject player, GameObject spawnLocation)
    {
        thisPlayer.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().dead = true;
        thisPlayer.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().playerMovementDisabled = true;
        thisPlayer.GetComponent<Rigidbody>().velocity = Vector3.zero;
        thisPlayer.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        
        player.gameObject.GetComponent<Animator>().Play("Idle", 0);

        player.gameObject.transform.position = spawnLocation.gameObject.transform.position;
        string playerColour = thisPlayer.GetComponent<PlayerColour>().playerColour;
        // The collider is re-enabled only on the next frame, after the move to the spawn point.
        yield return null;
        thisPlayer.gameObject.GetComponent<Collider>().enabled = true;
        thisPlayer.GetComponent<PlayerSounds>().randomizePlayerVoice();
        targets[0] = null;
        targetsChanged = true;
        thisPlayer.gameObject.GetComponentInChildren<SetMorph>().RandomizePlayer();
        thisPlayer.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().playerMovementDisabled = true;

        teamData = FindObjectOfType<TeamData>();
        CrimeAndNameGeneration crimeAndNameGen = GameObject.FindGameObjectWithTag("GameController").GetComponent<CrimeAndNameGeneration>();

        if (teamData != null)
        {
            if (playerColour == "Red")
            {
                teamData.AddPlayer(TeamData.Teams.Red, thisPlayer.GetComponentInChildren<SetMorph>());
                thisPlayer.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().playerMovementDisabled = true;
            }
            else if (playerColour == "Blue")
            {               
                teamData.AddPlayer(TeamData.Teams.Blue, thisPlayer.GetComponentInChildren<SetMorph>());
                thisPlayer.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().playerMovementDisabled = true;
            }
        }
        else if (thisPlayer.GetComponentInChildren<SetMorph>().sex == 1)
        {
            if (playerColour == "Red")
            {
                crimeAndNameGen.GenerateFemalePlayerInfo(CrimeAndNameGeneration.Teams.Red);
            }
            else if (playerColour == "Blue")
            {
                crimeAndNameGen.GenerateFemalePlayerInfo(CrimeAndNameGeneration.Teams.Blue);
            }
            thisPlayer.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().playerMovementDisabled = true;
        }
        else
        {
            if (playerColour == "Red")
            {
                crimeAndNameGen.GenerateMalePlayerInfo(CrimeAndNameGeneration.Teams.Red);
            }
            else if (playerColour == "Blue")
            {
                crimeAndNameGen.GenerateMalePlayerInfo(CrimeAndNameGeneration.Teams.Blue);
            }
            thisPlayer.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().playerMovementDisabled = true;
        }
        playerCage.GetComponent<Animator>().SetBool("OpenInterior", true);
        thisPlayer.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().playerMovementDisabled = true;
    }

    /// <summary>
    /// Moves the player kinematically at 5 units per second, turning by at most 10 radians per
    /// second. The facing vector runs from a point 50 units along +x of playerStart toward the
    /// player, so the player heads toward lower x.
    /// </summary>
    public IEnumerator GateOpen()
    {
        
        Rigidbody rb = thisPlayer.GetComponent<Rigidbody>();
        rb.isKinematic = true;
        thisPlayer.gameObject.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().playerMovementDisabled = true;
        //Walk outside
        while (Vector2.Distance(new Vector2(thisPlayer.transform.position.x, thisPlayer.transform.position.z), new Vector2(playerStart.transform.position.x, playerStart.transform.position.z)) > 0.5f)
        {
            thisPlayer.GetComponent<Animator>().SetFloat("Forward", 1.0f);
            thisPlayer.gameObject.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().playerMovementDisabled = true;
            rb.isKinematic = true;
            thisPlayer.transform.rotation = Quaternion.LookRotation(Vector3.RotateTowards(thisPlayer.transform.forward, thisPlayer.transform.position - new Vector3(playerStart.transform.position.x + 50.0f, thisPlayer.transform.position.y, playerStart.transform.position.z), 10.0f * Time.deltaTime, 0.0f));
            thisPlayer.gameObject.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().playerMovementDisabled = true;
            thisPlayer.transform.position += thisPlayer.transform.forward * (5.0f * Time.deltaTime);
            thisPlayer.gameObject.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().playerMovementDisabled = true;
            yield return null;

            if (thisPlayer.transform.position.x < playerStart.transform.position.x)
            {
                break;
            }
        }

        // If any axis is more than 2 units from playerStart, the player is snapped onto it.
        if (thisPlayer.transform.position.x > playerStart.transform.position.x + 2 || thisPlayer.transform.position.x < playerStart.transform.position.x -2 
            || thisPlayer.transform.position.y > playerStart.transform.position.y + 2 || thisPlayer.transform.position.y < playerStart.transform.position.y - 2
            || thisPlayer.transform.position.z > playerStart.transform.position.z + 2 || thisPlayer.transform.position.z < playerStart.transform.position.z - 2)
        {
            thisPlayer.transform.position = playerStart.transform.position;
        }
        
        // Once the player is out, the cage closes, the player returns to slot 0, and control and
        // physics come back.
        playerCage.GetComponent<Animator>().SetBool("OpenInterior", false);
        targets[0] = thisPlayer;
        targetsChanged = true;
        thisPlayer.gameObject.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().playerMovementDisabled = false;
        rb.isKinematic = false;
        thisPlayer.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().dead = false;
        respawn = true;
    }

    /// <summary>
    /// Plays the bloom, then waits two seconds. It finishes the removal only if the meat still
    /// exists and is still tagged Meat, since a destroyed Unity object compares equal to null, and
    /// then it frees the zombie's target and physics.
    /// </summary>
    public IEnumerator DelayRemove(GameObject meat, GameObject zombie)
    {
        meat.transform.Find("redBloom").GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(2.0f);
        if(meat != null && meat.tag == "Meat")
        {
            string team = meat.gameObject.GetComponent<PlayerColour>().playerColour;
            targets.Remove(meat);
            IncrementMeatCounter(team);
            TargetsChanged = true;
            Destroy(meat);  
            zombie.GetComponent<AICharacterControl>().target = null ;        
            zombie.GetComponent<Rigidbody>().isKinematic = false;
        }
        yield return null;
    }

    /// <summary>
    /// Colours other than Red and Blue are not counted.
    /// </summary>
    public void IncrementMeatCounter(string meatColour)
    {
        if (meatColour == "Red")
        {
            meatCounterDisplay.IncreaseP1Meat();
        }
        else if (meatColour == "Blue")
        {
            meatCounterDisplay.IncreaseP2Meat();
        }
    }

    /// <summary>
    /// Clears the dirty flag, then starts one zombie wandering per frame so that the calls are
    /// spread over several frames.
    /// </summary>
    public IEnumerator Wander()
    {     
        string colour = thisPlayer.GetComponent<PlayerColour>().playerColour;
        TargetsChanged = false;
        foreach(GameObject z in zombies)
        {
            z.gameObject.GetComponent<AICharacterControl>().Wander(colour);
            yield return null;
        }
    }

    /// <summary>
    /// Meat of another colour is ignored. This is why FireEffectStopZombies sends each piece of
    /// meat to the player of its own colour.
    /// </summary>
    public void InstantRemove(GameObject meat)
    {
        if (meat != null && meat.tag == "Meat")
        {
            string team = meat.gameObject.GetComponent<PlayerColour>().playerColour;
            if (team == thisPlayer.gameObject.GetComponent<PlayerColour>().playerColour)
            {
                targets.Remove(meat);
                if (team == "Red")
                {
                    meatCounterDisplay.IncreaseP1Meat();
                }
                else if (team == "Blue")
                {
                    meatCounterDisplay.IncreaseP2Meat();
                }
                if (meat != null)
                {
                    Destroy(meat);
                }
                TargetsChanged = true;
            }
        }
    }

    /// <summary>
    /// Waits a random 0.1 to 0.5 seconds, then plays the surprise sound and emits one particle.
    /// </summary>
    IEnumerator exclamation(GameObject zomb)
    {
        yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
        zomb.GetComponent<AICharacterControl>().playSuprisedSound();
        zomb.transform.Find("PS_SUPRISE").GetComponentInChildren<ParticleSystem>().Emit(1);
    }

    /// <summary>
    /// Puts the player back in slot 0 right away, without the GateOpen walk.
    /// </summary>
    public void InstantSetPlayerAsTarget()
    {
        targets[0] = thisPlayer;
        TargetsChanged = true;
    }

    /// <summary>
    /// Touching pickupable meat of this player's colour collects it and plays the PickUp animation.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Meat" && collision.gameObject.GetComponent<PlayerColour>().playerColour == thisPlayer.GetComponent<PlayerColour>().playerColour 
            && collision.gameObject.GetComponent<KillMeatOverTime>().meatPickupable)
        {
            InstantRemove(collision.gameObject);
            gameObject.GetComponent<ThirdPersonCharacter>().m_Animator.SetTrigger("PickUp");
        }
    }
}
