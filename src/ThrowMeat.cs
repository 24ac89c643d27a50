/*
 * Lets a player wind up and throw meat while standing inside the meatDestroyer collider's
 * horizontal bounds. Update watches the throw stick to toggle the isThrowing animator bool, and
 * the fire axis to start a wind-up and then set the ThrowForeward trigger, timing the hold.
 * Animation events then run the throw: GetThrowInput stores the stick, SpawnMeat shows the held
 * dummy meat, and Throw calls ThrowMeatNow, which spends one of the player's meat in MeatCounter,
 * launches a meat clone and registers it with ZombieTargets.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Characters.ThirdPerson;

public class ThrowMeat : MonoBehaviour
{
    public string strControllerThrow_Horizontal = "Throw_Horizontal_P1";
    public string strControllerThrow_Vertical = "Throw_Vertical_P1";
    public Transform spawnPoint;
    public bool waitingToThrow;
    public float throwStartTime;
    public float throwEndTime;
    public float throwModifier;
    public GameObject theBall;
    public float throwStrength;
    public float throwHeight = 1;
    bool delayingThrow;
    public GameObject meat;
    public float throwHor;
    public float throwVer;
    public float deadZone;
    public Collider meatDestroyer;
    public Rigidbody playerRB;
    public MeatCounter meatCounterDisplay;
    public GameObject meatSpawner;
    public GameObject meatThrowPoint;
    Quaternion meatSpawnStartRotation;
    public string strFireButton = "Fire_P1";
    public float meatTrigger;
    public bool playerRelative;

    private ThirdPersonUserControl playerControl;

    PauseMenu pause;


    // for anim event
    float horizontalInput;
    /// <summary>
    /// Throw reads these stored values, so the GetThrowInput event must fire before it, or the
    /// previous values (zero at first) are used.
    /// </summary>
    float verticalInput;
    
    // dummy meat props
    public GameObject dummyMeat;

    // Use this for initialization
    void Start()
    {
        delayingThrow = false;
        waitingToThrow = false;
        meatCounterDisplay = GameObject.FindGameObjectWithTag("GameController").GetComponent<MeatCounter>();
        playerRB = gameObject.GetComponent<Rigidbody>();
        meatSpawnStartRotation = spawnPoint.transform.rotation;
        playerControl = gameObject.GetComponent<ThirdPersonUserControl>();

        pause = FindObjectOfType<PauseMenu>();

        horizontalInput = 0;
        verticalInput = 0;




        // A missing dummyMeat is only logged here, yet Update and Throw call SetActive on it, so
        // it must be assigned.
        if(dummyMeat == null) {
            print("ERROR. PLAYER DUMMY MEAT NOT SET");
            print("set dummyMeat gameobject to dummymeat found in the player prefab parented to the left palm");
        } else {
            dummyMeat.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

        // Nothing runs while the game is paused or while the ball's OnGoalBallHit reports it is
        // resetting.
        if (!pause.gamePaused && !theBall.GetComponent<OnGoalBallHit>().resetting)
        {

            // A throw stick past 0.1 on either axis holds isThrowing on; centring it clears the
            // bool and hides the dummy meat.
            if (Mathf.Abs(Input.GetAxis(strControllerThrow_Vertical)) > 0.1 || Mathf.Abs(Input.GetAxis(strControllerThrow_Horizontal)) > 0.1)
            {
                ThrowAnim(true);
                print(new Vector2(Input.GetAxis(strControllerThrow_Horizontal), Input.GetAxis(strControllerThrow_Vertical)).magnitude);
            }
            else
            {
                ThrowAnim(false);
                dummyMeat.SetActive(false);
            }


            
                meatTrigger = CrossPlatformInputManager.GetAxis(strFireButton);

                // Throwing is only possible while the player's x and z lie strictly inside the
                // meatDestroyer collider's world bounds, with height ignored: for a centre x of 0
                // and an x extent of 10, x must lie between -10 and 10.
                if (gameObject.transform.position.x < meatDestroyer.bounds.center.x + meatDestroyer.bounds.extents.x)
                {
                    if (gameObject.transform.position.x > meatDestroyer.bounds.center.x - meatDestroyer.bounds.extents.x)
                    {
                        if (gameObject.transform.position.z < meatDestroyer.bounds.center.z + meatDestroyer.bounds.extents.z)
                        {
                            if (gameObject.transform.position.z > meatDestroyer.bounds.center.z - meatDestroyer.bounds.extents.z)
                            {
                                if (!delayingThrow)
                                {
                                    // The fire axis going below 0 starts a wind-up and stamps its
                                    // start; once it is above -0.5 the forward trigger is set and
                                    // the end stamped, every frame until the Throw event clears
                                    // waitingToThrow. A light press between -0.5 and 0 does both
                                    // in the same frame.
                                    if (CrossPlatformInputManager.GetAxis(strFireButton) < 0.0f && !waitingToThrow)
                                    {
                                        WindUpThrow();
                                        throwStartTime = Time.time;
                                    }

                                    if (waitingToThrow && CrossPlatformInputManager.GetAxis(strFireButton) > -0.5)
                                    {
                                        ThrowAnim(true);
                                        gameObject.GetComponent<Animator>().SetTrigger("ThrowForeward");
                                        throwEndTime = Time.time;
                                    }
                                    // In player-relative mode the spawner turns with the player so
                                    // throws follow the facing; otherwise it keeps the rotation
                                    // spawnPoint had at Start.
                                    if (playerRelative)
                                    {
                                        meatSpawner.transform.rotation = gameObject.transform.rotation;
                                    }
                                    else
                                    {
                                        meatSpawner.transform.rotation = meatSpawnStartRotation;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        
    

    public void ThrowMeatNow(float hor, float ver)
    {
        if (!playerControl.shocked && !playerControl.dead && !playerControl.hitStun)
        {

            // The axes are swapped: x holds the vertical stick and y the horizontal. Normalising
            // keeps only direction, and a centred stick stays zero, which leaves just the upward
            // part of the impulse.
            Vector2 meatVector = new Vector2(ver, hor);
            meatVector.Normalize();

            // making sure player never throws out of meat
            string playercolour = gameObject.GetComponent<PlayerColour>().playerColour;

            bool outOfMeat = false;
            // Only Red and Blue map to players one and two, and meat is deducted before the
            // out-of-meat flag is read; any other colour leaves the count untouched and lets the
            // throw go ahead.
            if (playercolour == "Red")
            {
                meatCounterDisplay.DecreaseP1Meat();
                outOfMeat = meatCounterDisplay.Player1OutOfMeat;
            }
            else if (playercolour == "Blue")
            {
                meatCounterDisplay.DecreaseP2Meat();
                outOfMeat = meatCounterDisplay.Player2OutOfMeat;
            }


            if (!outOfMeat)
            {
                // Spawning as a child puts the clone at the spawner's position and rotation; it is
                // unparented below so it stops following the player.
                GameObject meatClone = Instantiate(meat, meatSpawner.transform);
                Rigidbody meatCloneRB = meatClone.GetComponent<Rigidbody>();
                meatCloneRB.velocity = Vector3.zero;

                float ammountTothrow;

                // In player-relative mode a positive x (vertical stick) throws backwards under the
                // formula below and uses half strength.
                if (playerRelative)
                {
                    if (meatVector.x > 0)
                    {

                        ammountTothrow = throwStrength / 2;
                    }
                    else
                    {
                        ammountTothrow = throwStrength;
                    }
                }
                else
                {
                    ammountTothrow = throwStrength;
                }



                // Power scales with how long the wind-up was held: over 0.5 seconds gives full
                // power 1, holds over 0.15 seconds count double, so a 0.3 second hold launches at
                // 60%, and shorter holds use the raw time.
                throwModifier = throwEndTime - throwStartTime;
                if (throwModifier > 0.5f)
                {
                    throwModifier = 1;
                }
                else if (throwModifier > 0.15 && throwModifier <= 0.5f)
                {
                    throwModifier = throwModifier * 2;
                }


                // Direction is -x along the spawner's forward plus y along its right, times
                // strength, plus an upward 2 × throwHeight. With stick up (x 1, y 0), strength 10,
                // height 1, a full hold and no player-relative mode, the impulse is -forward × 10
                // + (0, 2, 0).
                Vector3 meatThrow = (((meatSpawner.transform.forward * -meatVector.x) + (meatSpawner.transform.right * meatVector.y)) * ammountTothrow) + new Vector3(0, throwHeight * 2, 0);
                meatThrow = meatThrow * throwModifier;

                meatCloneRB.AddForce(meatThrow, ForceMode.Impulse);
                throwStartTime = 0;
                throwEndTime = 0;
                throwModifier = 0;

                GetComponent<PlayerSounds>().playEffort();

                waitingToThrow = false;

                meatClone.transform.parent = null;

                // update targetting system
                ZombieTargets zomTargets = gameObject.GetComponent<ZombieTargets>();
                zomTargets.AddMeat(meatClone);    // add new meat to target system
                zomTargets.TargetsChanged = true;       // recalc best meat target

                throwModifier = 0;
            }
        }
    }

    /// ANIM EVENTS

    // THROW ANIM EVENTS
    public void ThrowAnim(bool isThrowing)
    {
        gameObject.GetComponent<Animator>().SetBool("isThrowing", isThrowing);
    }

    public void WindUpThrow()
    {
        waitingToThrow = true;
    }

    /// <summary>
    /// Animation event: clears the wind-up, throws, and resets both throw triggers so a still-set
    /// trigger doesn't start the throw again.
    /// </summary>
    public void Throw()
    {
        waitingToThrow = false;
        ThrowMeatNow(horizontalInput, verticalInput);
        gameObject.GetComponent<Animator>().ResetTrigger("ThrowForeward");
        gameObject.GetComponent<Animator>().ResetTrigger("ThrowBackward");
        dummyMeat.SetActive(false);
    }

    public void GetThrowInput()
    {
        horizontalInput = CrossPlatformInputManager.GetAxis(strControllerThrow_Horizontal);
        verticalInput = CrossPlatformInputManager.GetAxis(strControllerThrow_Vertical);
    }

    /// <summary>
    /// Animation event that shows the held dummy meat, using the same stun, death and meat checks
    /// as ThrowMeatNow but without spending meat.
    /// </summary>
    public void SpawnMeat()
    {
        if (!playerControl.shocked && !playerControl.dead && !playerControl.hitStun)
        {

            string playercolour = gameObject.GetComponent<PlayerColour>().playerColour;

            bool outOfMeat = false;
            if (playercolour == "Red")
            {

                outOfMeat = meatCounterDisplay.Player1OutOfMeat;
            }
            else if (playercolour == "Blue")
            {

                outOfMeat = meatCounterDisplay.Player2OutOfMeat;
            }


            if (!outOfMeat)
            {
                dummyMeat.SetActive(true);
            }

        }

    }
}
