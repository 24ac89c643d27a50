/*
 * Reads one player's controller input and drives the ThirdPersonCharacter on the same object.
 * Update polls button presses each frame and latches jump and roll into flags, starting the roll
 * particles, the DodgeIndicator cooldown and punches. FixedUpdate turns the stick axes into a
 * camera-relative move vector, passes it with the latched flags to Move, then clears the flags.
 * Both halves do nothing while the PauseMenu reports the game paused, and shocked, hitStun and
 * playerMovementDisabled each block parts of the input.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    [RequireComponent(typeof (ThirdPersonCharacter))]
    public class ThirdPersonUserControl : MonoBehaviour
    {
        private ThirdPersonCharacter m_Character; // A reference to the ThirdPersonCharacter on the object
        private Transform m_Cam;                  // A reference to the main camera in the scenes transform
        private Vector3 m_CamForward;             // The current forward direction of the camera
        private Vector3 m_Move;                   // the world-relative desired move direction, calculated from the camForward and user input.
        private bool m_Jump;
        private bool m_Roll;
        private bool m_punch;
        public DodgeIndicator dodgeTimer;
        /// <summary>
        /// Input axis and button names, defaulting to player one's; giving an instance other names
        /// makes it read a separate set of inputs.
        /// </summary>
        public string strControllerJump = "Jump_P1";
        public string strControllerRoll = "Roll_P1";
        public string strControllerTaunt = "Taunt_P1";
        public string strControllerHorizontal = "Horizontal_P1";
        public string strControllerVertical = "Vertical_P1";
        public string strControllerPunch = "Punch_P1";


        public bool playerMovementDisabled;
        [HideInInspector]
        public bool dead;

        public bool shocked;
        public bool hitStun;

        public bool canPunch;
        private float timer;


        private ParticleSystem PS_roll;
        private ParticleSystem PS_AirRoll;

        private PauseMenu pause;

        private void Awake()
        {
            // Both child particle systems must exist under these exact names: a missing child
            // makes Find return null and the GetComponent call throw.
            PS_roll = transform.Find("PS_RollDust").GetComponent<ParticleSystem>();
            PS_AirRoll = transform.Find("PS_RollAir").GetComponent<ParticleSystem>();

        }

        private void Start()
        {
            dead = false;
            timer = 12;

            // Input is ignored from the start until this flag is cleared, while FixedUpdate still
            // calls Move with zero input.
            playerMovementDisabled = true;

            // get the transform of the main camera
            if (Camera.main != null)
            {
                m_Cam = Camera.main.transform;
            }
            else
            {
                Debug.LogWarning(
                    "Warning: no main camera found. Third person character needs a Camera tagged \"MainCamera\", for camera-relative controls.", gameObject);
                // we use self-relative controls in this case, which probably isn't what the user wants, but hey, we warned them!
            }

            // get the third person character ( this should never be null due to require component )
            m_Character = GetComponent<ThirdPersonCharacter>();

            pause = FindObjectOfType<PauseMenu>();
        }


        private void Update()
        {
            if (!pause.gamePaused && !playerMovementDisabled)
            {
                // Jump is latched: once set it is not re-read until FixedUpdate consumes it, so a
                // press caught in any Update between two physics steps is not lost. Roll and punch
                // are only polled while no jump is pending.
                if (!m_Jump)
                {
                    m_Jump = CrossPlatformInputManager.GetButtonDown(strControllerJump);

                    if (!m_Roll && !shocked)
                    {
                        // A roll is only read while the DodgeIndicator is off cooldown; a grounded
                        // roll by a living player emits dust, an airborne roll emits the air
                        // effect, and either one starts the cooldown.
                        if (!dodgeTimer.onCooldown)
                        {
                            m_Roll = CrossPlatformInputManager.GetButtonDown(strControllerRoll);
                            if (m_Roll && m_Character.m_IsGrounded && !dead)
                            {
                                PS_roll.Emit(UnityEngine.Random.Range(250, 300));
                                dodgeTimer.onCooldown = true;
                            }
                            else if (m_Roll && !m_Character.m_IsGrounded)
                            {
                                PS_AirRoll.Emit(UnityEngine.Random.Range(250, 300));
                                dodgeTimer.onCooldown = true;
                            }

                        }

                        // GetButton is true while held, so the Punch trigger is set and a new
                        // PunchDelay coroutine started on every frame the button is down while
                        // canPunch is true.
                        if (gameObject.GetComponent<Punch>().canPunch) {
                            m_punch = CrossPlatformInputManager.GetButton(strControllerPunch);
                            if (m_punch)
                            {
                                GetComponent<Animator>().SetTrigger("Punch");
                                StartCoroutine(gameObject.GetComponent<Punch>().PunchDelay(gameObject.GetComponent<Punch>().punchDelay));
                            }
                                
                        }
                    }
                }
                timer += Time.deltaTime;
            }
    
           
        }


        // Fixed update is called in sync with physics
        private void FixedUpdate()
        {
            if (!pause.gamePaused)
            {
                // read inputs
                float h = 0;
                float v = 0;
                // Stick input is zeroed while a roll is pending or the player is shocked or in hit
                // stun, so the character cannot steer then.
                if (!m_Roll && !shocked && !hitStun)
                {
                    h = CrossPlatformInputManager.GetAxis(strControllerHorizontal);
                    v = CrossPlatformInputManager.GetAxis(strControllerVertical);
                }
            
                if (shocked)
                {
                    GetComponent<Animator>().SetBool("IsStunned", true);
                }
                else
                {
                    GetComponent<Animator>().SetBool("IsStunned", false);
                }

                // calculate move direction to pass to character
                if (m_Cam != null)
                {
                    // calculate camera relative direction to move:
                    m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized;
                    // Camera forward is flattened onto the ground plane and renormalised so camera
                    // pitch doesn't slow movement: a camera looking along (0, -0.6, 0.8) gives (0,
                    // 0, 1), so full forward stick moves along (0, 0, 1).
                    m_Move = v * m_CamForward + h * m_Cam.right;
                }
                else
                {
                    // we use world-relative directions in the case of no main camera
                    m_Move = v * Vector3.forward + h * Vector3.right;
                }



                // pass all parameters to the character control script
                if (!playerMovementDisabled)
                {
                    // The flags are cleared after each physics step so one press produces one jump
                    // or roll.
                    m_Character.Move(m_Move, m_Roll, m_Jump);
                    m_Jump = false;
                    m_Roll = false;
                }
                else
                {
                    // With movement disabled Move still runs with zero input, so ground checks,
                    // gravity and animator parameters keep updating, and any latched jump or roll
                    // is dropped.
                    m_Character.Move(Vector3.zero, false, false);
                    m_Jump = false;
                    m_Roll = false;
                }
                

            }
            
        
        }
    }
}
