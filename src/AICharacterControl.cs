/*
 * Drives a zombie that chases the player of its own colour by moving its transform forward and
 * turning toward the target in each LateUpdate. Triggers run the catch sequence: entering plays
 * the attack and restarts the catch timer, staying past 1.5 seconds catches a non-invincible
 * player through CatchPlayer, and leaving clears the flags. A kill spawns a randomized blood
 * puddle into the queue held by the GameController's BloodPuddle, which shrinks and destroys the
 * oldest once it holds more than 40. The EatingPlaying and FinishEating callbacks freeze and
 * release movement.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Characters.ThirdPerson;
using System.Collections.Generic;

/// <summary>
/// Adding this component also adds a ThirdPersonCharacter, which Start reads into character.
/// </summary>
[RequireComponent(typeof(ThirdPersonCharacter))]
public class AICharacterControl : MonoBehaviour
{
    public Transform target;
   private GameObject startingTarget;
   /// <summary>
   /// Holds the speed picked in Start; Wander changes speed but leaves this value as it was.
   /// </summary>
   [HideInInspector] public float startingSpeed;    
   public float speed;
    
   
    [HideInInspector] public Animator m_Animator;
    public ZombieTargets thisColourZombieTargets;
    public ZombieTargets otherColourZombieTargets;

    //A vector that is between the target and the gameobject 
    private Vector3 targetDir; //targetDir = targetPosition - zombiePosition;

    public float rotationSpeed; // finds the speed which the zombie rotates at.

    public GameObject zombieAudioController; // gets the zombie audio controller
    
    public bool frozenMovement; // stops the zombie from moving

    public string thisPlayerColour; // gets the player colour for finding the color of the zombie 

    public bool eatingDonePlaying; // a flag for when the eating animation has finished

    private bool caught; // a flag for when a player has been attacked

    public Rigidbody thisRB; // creates a Rigidbody for the zombie

    //bloodpuddle
    private BloodPuddle puddleGenerator; //grabs the blood puddle generator from the zombie
    private BloodPuddle bloodPuddleController; //gets the blood puddle from the gameController
    private GameObject gameController; //creates a game controller for finding the player


    private AnnouncerScript Announcers;
    private PauseMenu pause; //creates a PauseMenu object for getting the pause menu bool

    private GameObject[] players; // a list of the players that can be used for getting other zombies to target players

    public bool zombieAttackDone; // a flag for when the zombie attack animation has finished.

    
    /// <summary>
    /// Once the queue passes this count, each new puddle starts killBlood on the oldest one.
    /// </summary>
    const int MAX_BLOOD_PUDDLES = 40; // constant value 

    private float dissolveTimer; // the timer for dissolving the blood puddle

    private ParticleSystem swipe; // creates a particle system for the swipe

    /// <summary>
    /// A single timer shared by every Player inside the trigger; OnTriggerEnter and a successful
    /// catch both set it back to 0.
    /// </summary>
    private float catchTime; // the timer for how long the zombie has been able to have a player 

    
    public ThirdPersonCharacter character { get; private set; } // the third person character controller


    void Start()
    {

        character = GetComponent<ThirdPersonCharacter>();
        // Float overload, so each zombie gets a speed from 0.9 to 1.4 units per second for the
        // forward step in LateUpdate.
        speed = Random.Range(.9f, 1.4f); // get the random speed using a random number generator

        startingSpeed = speed; // stores the starting speed

        m_Animator = GetComponent<Animator>(); // gets the animator from the zombie

        // target must be assigned before Start runs, or this line throws.
        startingTarget = target.gameObject; // creates a reference for the target player to find 

        eatingDonePlaying = true; // a flag for knowing that the eating animation has finished

        // Objects tagged GameController, AudioController and PersistentScene must exist in the
        // loaded scenes, or these lookups throw.
        puddleGenerator = GameObject.FindGameObjectWithTag("GameController").GetComponent<BloodPuddle>(); // gets the blood puddle 

        zombieAudioController = GameObject.FindGameObjectWithTag("AudioController"); // finds the zombie audio controller
        gameController = GameObject.FindGameObjectWithTag("GameController"); // finds the game object controller

        bloodPuddleController = gameController.GetComponent<BloodPuddle>(); // gets the blood puddle from the game controller

        Announcers = GameObject.FindGameObjectWithTag("PersistentScene").GetComponent<AnnouncerScript>(); // gets the announer script

        thisPlayerColour = gameObject.GetComponent<PlayerColour>().playerColour; // gets the player colour depending on the name of the player colour

        thisRB = gameObject.GetComponent<Rigidbody>();

        pause = FindObjectOfType<PauseMenu>(); // finds the pause menu

        // Captured only once, so players spawned later are never seen by the retargeting loop in
        // LateUpdate.
        players = GameObject.FindGameObjectsWithTag("Player"); // finds all the players

        // Requires a child named PS_SWIPE that holds a ParticleSystem.
        swipe = gameObject.transform.Find("PS_SWIPE").GetComponent<ParticleSystem>(); // creates the swip particle system or zombie attack

        // Must follow the Animator lookup, because Clearflags plays the Chase state.
        Clearflags(); // resets all flags 
    }

    public void Clearflags()
    {
        zombieAttackDone = false; // the attack flag is reset to false

        caught = false; // a flag for when the zombie has killed the player is reset to false

        frozenMovement = false; // a flag for pausing zombie movement is reset to false

        // A random normalized start time keeps zombies from stepping in unison.
        float animNumber = Random.Range(0f, 1f); // a random number generator for creating a different start

        m_Animator.Play("Chase", 0, animNumber); // starts the animation
    }


    private void LateUpdate()
    {

        if (!pause.gamePaused) { // checks if the game is paused
 
            if (!frozenMovement && target != null) { // checks if the zombie is allowed to move
                
                // puts the zombie into non kinematic mode to prevent movement issues
                gameObject.GetComponent<Rigidbody>().isKinematic = false;

                //creates the z rotation of the zombie
                gameObject.transform.rotation = new Quaternion(0, this.transform.rotation.y, this.transform.rotation.z, this.transform.rotation.w);

                // moves the zombie forward
                gameObject.transform.position += gameObject.transform.forward * speed * Time.deltaTime;

                // while checks if the gameObject.transfrom.position(the zombie) is the target player's position - the radius to stop the zomvir from "shacking" when moving toward the player
                if(Vector3.Distance(gameObject.transform.position,target.transform.position) > 1)
                {
                    // creates the targets direction 
                    targetDir = new Vector3(target.transform.position.x, 0, target.transform.position.z) - this.transform.position; // the y position is set to zero so they target only 2 dimensions

                    // creates the rotation speed of the zombie
                    float step = rotationSpeed * Time.deltaTime;
                    // rotationSpeed is in radians per second; with 3 at 60 fps the step is 0.05
                    // radians per frame.
                    Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0f);
                    gameObject.transform.rotation = Quaternion.LookRotation(newDir);
                }

                m_Animator.SetFloat("Forward", 1); // makes the zombie animate their movements
            }

            //creates a dynamic reference for targeting the player dependent on their colour

            if(target == null)
            {
                // Runs only when target is null; if several players share the colour, the last
                // match wins.
                for (int i = 0; i < players.Length; i++)
                {
                    if (thisPlayerColour == players[i].GetComponent<PlayerColour>().playerColour)
                    {
                        target = players[i].transform;

                    }
                }
            }




        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // This also accumulates for invincible players, so one who loses invincibility while
            // still inside is caught on the next check.
            catchTime += Time.deltaTime;

            // catches the player once they have been held long enough
            if (!other.gameObject.GetComponent<ThirdPersonCharacter>().invincable && catchTime > 1.5f)
            {
                // The hold counts time inside the trigger since the last OnTriggerEnter; at 60 fps
                // 1.5 seconds is about 90 frames.
                caught = true;
                CatchPlayer(other);
                // Clearflags resets caught and restarts the Chase state, while the Eating trigger
                // set inside CatchPlayer stays pending on the animator.
                Clearflags();
                catchTime = 0;
            }
        }
    }




    public void AttackAnimDone()
    {
        zombieAttackDone = true;
    }

    public IEnumerator TurnOnEatCollider(Collider eatCollider) // turns on a collider for a moment when the zombie has killed the player
    {
        eatCollider.GetComponent<ZombieTargets>().eatCollider.enabled = true;

        

        yield return new WaitForSeconds(.01f);

        eatCollider.GetComponent<ZombieTargets>().eatCollider.enabled = false;

    }

    /// <summary>
    /// The dead check makes a second catch of the same player do nothing; the player is marked dead
    /// and has physics and input frozen before any animation, sound or blood effect starts.
    /// </summary>
    public void CatchPlayer(Collider other)
    {

        //checks if the player has been caught and is not dead yet
        if (caught && !other.gameObject.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().dead)
        {

            // kills the player
            other.gameObject.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().dead = true;


            // desables physics velocity and angular velocity to prevent the player from moving when they should be dead
            other.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
            other.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

            // takes away control of the player movement
            other.gameObject.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().playerMovementDisabled = true;


            
            
            m_Animator.SetTrigger("Eating");

           other.gameObject.GetComponent<Animator>().SetTrigger("IsDead");
     
           other.gameObject.transform.position = new Vector3(other.gameObject.transform.position.x, .01f, other.gameObject.transform.position.z);

              // Passes the player's ZombieTargets.eatCollider, and TurnOnEatCollider then reads
              // ZombieTargets from that collider's own object.
              StartCoroutine(TurnOnEatCollider(other.gameObject.GetComponent<ZombieTargets>().eatCollider)); //turns on a collider that will destroy our zombie collider




            other.gameObject.GetComponent<PlayerSounds>().playDeathScream();

            zombieAudioController.GetComponent<ZombieAudioController>().PlayZombieShout();
            // Requires a child PS_bloodSplat_01 whose first child holds the ParticleSystem.
            ParticleSystem bloom = other.gameObject.transform.Find("PS_bloodSplat_01").GetChild(0).GetComponent<ParticleSystem>();

            // sets the morph texture on the player character
            other.transform.Find("PlayerCharacterMorph").GetComponent<SetMorph>().playSplat();


            //plays announcer sound to indicate a player has died.
            Announcers.AnnouncePlayerDeath();

            StartCoroutine(bloodEffect(bloom, other.gameObject));


        }
    }


    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Plays Attack directly instead of through a trigger, and zeroing catchTime makes
            // every entry restart the 1.5 second hold.
            m_Animator.Play("Attack");

          

            caught = false;

            catchTime = 0;

        }
    }

    public void Swipe()
    {
        swipe.Emit(1);
    }

    


    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {

            //only resumse chasing if just got away
            Clearflags();
            // Every object tagged Player must carry PlayerSounds.
            other.gameObject.GetComponent<PlayerSounds>().playWhoa();
        }
    }

    public void playSuprisedSound()
    {
        zombieAudioController.GetComponent<ZombieAudioController>().PlayZombieSuprise();

    }


    // used to destroy meat when a zombie runs into it
    public void OnCollisionEnter(Collision other)
    {
        // Meat must carry PlayerColour, and only meat of the zombie's own colour is eaten, with
        // removal handled by thisColourZombieTargets.DelayRemove.
        if(other.gameObject.tag == "Meat" && thisPlayerColour == other.gameObject.GetComponent<PlayerColour>().playerColour)
        {

            StartCoroutine(thisColourZombieTargets.DelayRemove(other.gameObject, this.gameObject));

            m_Animator.SetTrigger("Eating");
        }
        else if(other.gameObject.tag == "Ball")
        {
      
            zombieAudioController.GetComponent<ZombieAudioController>().zombieLightHit();

            

            // The ball must have a child PS_hit whose first child holds the ParticleSystem.
            ParticleSystem impact = other.gameObject.transform.Find("PS_hit").GetChild(0).GetComponent<ParticleSystem>();

            StartCoroutine(impactEffect(impact));

        }
        else if(other.gameObject.tag == "Player" && other.gameObject.GetComponent<ThirdPersonCharacter>().invincable)
        {
           
            float pushHardness = 100;
          
            // Points from the player to the zombie, so the push drives the zombie away; e.g. a
            // player at the origin and a zombie at (2, 0, 0) give (1, 0, 0) times 100 as a force
            // for that physics step.
            Vector3 collisionPoint = transform.position - other.gameObject.transform.position;

            collisionPoint.Normalize();

            thisRB.AddForce(collisionPoint * pushHardness);


        }

    }

    /// <summary>
    /// Returns the unit direction from coll2's bounds centre to coll1's; equal centres give the
    /// zero vector.
    /// </summary>
    public Vector3 CalCollisionPoint(Collider coll1, Collider coll2)
    {
        return (coll1.bounds.center - coll2.bounds.center).normalized;
    }

    IEnumerator impactEffect(ParticleSystem impact)
    {
        impact.Play();
        yield return new WaitForSeconds(1);
        impact.Stop();
    }

    /// <summary>
    /// Together with FinishEating this brackets the eating animation: movement stays frozen until
    /// FinishEating runs Clearflags.
    /// </summary>
    public void EatingPlaying()
    {
        frozenMovement = true;
        eatingDonePlaying = false;
    }

    public void FinishEating()
    {
        Clearflags(); 

        eatingDonePlaying = true;
        // Clears any leftover Eating trigger so the animator does not enter eating again.
        m_Animator.ResetTrigger("Eating");
    }

    /// <summary>
    /// Prepares a freshly spawned puddle: a random yaw, scale reset to 0.1, a random target width,
    /// registration in the shared queue, trimming of the oldest if over the limit, then the grow
    /// coroutine.
    /// </summary>
    void RandomizePuddle(GameObject puddle, bool player)
    {

        float rotAmount = Random.Range(0f, 360f);

        puddle.transform.Rotate(0, rotAmount, 0, Space.Self);

        puddle.transform.localScale = new Vector3(.1f, .1f, .1f);
        float amount = 0f;

        if (player)
        {
            amount = 5;
        }
        else
        {
            amount = 1.5f;
        }
        // Float overload, so a player puddle gets a width from 2 to 5.
        float scaleAmount = Random.Range(2, amount);


        // The newest puddle goes to the back, so Peek in killBlood always reaches the oldest.
        bloodPuddleController.Bloodpuddles.Enqueue(puddle);

        if (bloodPuddleController.Bloodpuddles.Count > MAX_BLOOD_PUDDLES)
        {

            StartCoroutine(killBlood());

        }

        StartCoroutine(scaleBlood(scaleAmount, puddle));


    }

    
    /// <summary>
    /// Each frame lerps from the current scale toward (scaler, 1, scaler) with a rising t, which
    /// eases out. t grows by 0.5 per second and Lerp clamps it at 1 after 2 seconds; the loop ends
    /// once it passes 2, after about 4 seconds, and then the exact target is set.
    /// </summary>
    IEnumerator scaleBlood(float scaler, GameObject puddle)
    {

        float scaleProgress = 0;

        do
        {

            
            puddle.transform.localScale = Vector3.Lerp(puddle.transform.localScale, new Vector3(scaler, 1, scaler), scaleProgress);
            scaleProgress += Time.deltaTime*.5f;
            yield return null;
        } while (scaleProgress <= 2.0f);
        puddle.transform.localScale = new Vector3(scaler, 1, scaler);
     

    }

    /// <summary>
    /// Shrinks the oldest queued puddle toward (0.1, 2, 0.1) with the same easing, then dequeues
    /// and destroys it; scaleProgress is above 2 when the loop ends, so the destroy always runs.
    /// </summary>
    IEnumerator killBlood()
    {
        float scaleProgress = 0;

        do
        {
           
            bloodPuddleController.Bloodpuddles.Peek().transform.localScale = Vector3.Lerp(bloodPuddleController.Bloodpuddles.Peek().transform.localScale, new Vector3(.1f, 2, .1f), scaleProgress);
            scaleProgress += Time.deltaTime*.5f;
            yield return null;
        } while (scaleProgress <= 2.0f);
        if(scaleProgress > 1.8)
        {
            Destroy(bloodPuddleController.Bloodpuddles.Dequeue());
        }
     
        yield return null;
      


    }



    public IEnumerator<WaitForSeconds> bloodEffect(ParticleSystem bloom, GameObject other)
    {
        // Rewinding to time 0 restarts the splat even if it is still playing from an earlier kill.
        bloom.time = 0f;
        bloom.Play();
        Debug.Log(dissolveTimer);
     

        // Spawns at the player's x and z at height 0.1, and the true flag selects the larger
        // player size range.
        RandomizePuddle(Instantiate(puddleGenerator.GetBloodPuddle(), new Vector3(other.gameObject.transform.position.x, .1f, other.gameObject.transform.position.z), Quaternion.identity), true);


        // Stops the splat two seconds after the kill.
        yield return new WaitForSeconds(2.0f);
        bloom.Stop();
       
    }

    // used for controlling the AI zombie movement during the start of a round
    public void Wander(string colour)
    {
        // sets the wandering target depending on the colour of the zombie
        target = GameObject.FindGameObjectWithTag(colour + "WanderTarget").transform;// will get the target congruent to the side of the battlefield 
        // The lookup above adds "WanderTarget" to the colour, so "Red" finds "RedWanderTarget",
        // and a missing tag throws; this fixed speed is above the 0.9 to 1.4 range from Start.
        speed = 1.5f;
    }

    private enum color
    {
        red,
        blue
    }
}
