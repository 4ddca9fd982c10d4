/*
 * Turns cross-platform button input into jump, slide and speed-up actions for the player's
 * ThirdPersonCharacter. Update polls the Slide, SpeedUp and Jump buttons each frame and latches
 * them in m_Slide, m_SpeedUp and m_Jump. FixedUpdate passes the latched jump and a fixed move
 * vector to the character, then clears the jump. Slide and speed-up drive Animator parameters,
 * Rigidbody constraints, effects and camera motion blur, and speed-up undoes itself through a
 * delayed ResetSpeedUp. While the tutorial is unfinished, these actions can also restore
 * Time.timeScale to 1 and hide the TutorialController prompt that paused the game.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.ImageEffects;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    [RequireComponent(typeof (ThirdPersonCharacter))]
    public class ThirdPersonUserControl : MonoBehaviour
    {
        private ThirdPersonCharacter m_Character; // A reference to the ThirdPersonCharacter on the object
        private Transform m_Cam;                  // A reference to the main camera in the scenes transform
        private Vector3 m_CamForward;             // The current forward direction of the camera
        /// <summary>
        /// Fixed value passed to m_Character.Move on every physics step; no method here reassigns
        /// it.
        /// </summary>
        private Vector3 m_Move = new Vector3(2,2,2);
        /// <summary>
        /// Latched in Update and cleared only after FixedUpdate consumes it, so a press is kept
        /// even when a frame has no physics step.
        /// </summary>
        public bool m_Jump;
        public float JumpPower = 5;
        public float LongJumpPower = 8;
        public bool m_SpeedUp;
        public bool m_Slide;
        /// <summary>
        /// Shared by SlideControl and SpeedUpControl, so an airborne slide also uses up the
        /// airborne allowance for speed-up.
        /// </summary>
        private bool groundCheck;
        /// <summary>
        /// 0 means no shield and 2 means shield; SpeedUp uses it to pick the Animator ShieldOn
        /// value and the effect variant.
        /// </summary>
        private int isShieldOn;
        public GameObject playerBody;
        public GameObject TutorialManager;


        private void Start()
        {
            groundCheck = true;
            m_SpeedUp = false;
            isShieldOn = 0;
            if (Camera.main != null)
            {
            }
            else
            {
                Debug.LogWarning(
                    "Warning: no main camera found. Third person character needs a Camera tagged \"MainCamera\", for camera-relative controls.");
            }

            // get the third person character ( this should never be null due to require component )
            m_Character = GetComponent<ThirdPersonCharacter>();
        }


        private void Update()
        {
            // Slide runs before jump so JumpControl can see m_Slide and drop a jump pressed during
            // a slide.
            SlideControl();
            SpeedUpControl();
            if (!m_Jump)
            {
                m_Jump = CrossPlatformInputManager.GetButtonDown("Jump");

            }
            JumpControl();

        }

        // Fixed update is called in sync with physics
        private void FixedUpdate()
        {
            JumpMovement();
        }
        public void JumpControl()
        {
            // While jumping or controls are disallowed, or a slide is active, any pending jump is
            // discarded, not kept for later.
            if (Variables.CanUseJump == false || Variables.CanUseControls == false
                || m_Slide)
            {
                m_Jump = false;
                return;
            }
            // Only the resume step happens here; the jump itself is still carried out in
            // FixedUpdate.
            if (m_Jump && !UserPrefs.isTutorialFinished )
            {
                Time.timeScale = 1;
                if (TutorialManager)
                {
                    TutorialManager.GetComponent<TutorialController>().jumpTutorialText.SetActive(false);
                    TutorialManager.GetComponent<TutorialController>().longJumpText.SetActive(false);
                    TutorialManager.GetComponent<TutorialController>().doubleJumpText.SetActive(false);
                }
            }
 
        }
        public void JumpMovement()
        {
            m_Character.Move(m_Move, false, m_Jump);
            m_Jump = false;
        }
        public void SlideControl()
        {
            // Leaving the ground or losing permission clears m_Slide, but the Animator's Slide
            // bool stays set until ResetSlide.
            if (m_Character.m_IsGrounded == false || Variables.CanUseControls == false
                || Variables.CanUseSlide == false)
            {
                m_Slide = false;
                return;
            }

            // While m_Slide is true, no new Slide press is read until ResetSlide or the early
            // return clears it.
            if (!m_Slide)
            {
                m_Slide = CrossPlatformInputManager.GetButtonDown("Slide");

                if (m_Character.M_IsGrounded == true)
                {
                    groundCheck = true;
                }
                // Example: on the ground groundCheck becomes true; the first press after leaving
                // the ground still slides but sets groundCheck false, so a second airborne press
                // is refused until landing.
                if (m_Slide == true && groundCheck == true)
                {
                    if (m_Character.M_IsGrounded == false)
                    {
                        groundCheck = false;


                    }

                    StartSlide();
                }
                else
                {
                    m_Slide = false;
                }

            }
        }


        /// <summary>
        /// Unlike SlideControl, this has no ground or control-permission gate; m_SpeedUp stays true
        /// until ResetSpeedUp clears it.
        /// </summary>
        public void SpeedUpControl()
        {
            if (!m_SpeedUp)
            {
                m_SpeedUp = CrossPlatformInputManager.GetButtonDown("SpeedUp");

                if (m_Character.M_IsGrounded == true)
                {
                    groundCheck = true;
                }
                if (m_SpeedUp == true && groundCheck == true)
                {
                    if (m_Character.M_IsGrounded == false)
                    {
                        groundCheck = false;


                    }

                    StartSpeedAttack();
                }
                else
                {
                    m_SpeedUp = false;
                }

            }
        }

        public void StartSlide()
        {
            // The first slide in level 1 during the tutorial ends the skid prompt and resumes
            // time.
            if (Constants.selectedLevel == 1 && !UserPrefs.isTutorialFinished && !References.Instance.TutorialObj.is_Skid_TutFinished)
            {
                Time.timeScale = 1;
                References.Instance.TutorialObj.is_Skid_TutFinished = true;
                References.Instance.TutorialObj.EndTutorial(References.Instance.TutorialObj.SkidText, false);
            }

            if (References.Instance.collisionManager.PlayerDustEffect.activeSelf)
            {
                References.Instance.collisionManager.PlayerDustEffect.SetActive(false);
            }

            GetComponent<Animator>().SetBool("Slide", true);
        }

        public void ResetSlide()
        {
            m_Slide = false;
            GetComponent<Animator>().SetBool("Slide", false);
        }

        public void StartSpeedAttack()
        {

            // An object with this exact name skips the tutorial step and goes straight to SpeedUp.
            if (!UserPrefs.isTutorialFinished && gameObject.name != "WonderWomanPlayerMainMenu")
            {
                Time.timeScale = 1;
                TutorialManager.GetComponent<TutorialController>().speedUpText.SetActive(false);
            }

            SpeedUp();
            // Invoked by method name after 0.5 seconds of scaled time.
            Invoke("ResetSpeedUp", 0.5f);
        }
        public void SpeedUp()
        {
            SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.PLAYERATTACKSOUND);
            // Reset to -0.15 in ResetSpeedUp.
            gameObject.GetComponent<ThirdPersonCharacter>().moveSpeed = -0.25f;
            // While boosting, the Rigidbody cannot move in X or Y or rotate.
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY;
            GetComponent<Animator>().SetBool("speedUp", true);
            GetComponent<Animator>().SetBool("RunAttack", false);
            m_SpeedUp = true;
            if (isShieldOn == 2)
            {
                GetComponent<Animator>().SetInteger("ShieldOn", 2);
                GetComponent<PlayerEffects>().EnableSpeedUpEffect(true, 2);
            }
            else
            {
                GetComponent<Animator>().SetInteger("ShieldOn", 1);
                GetComponent<PlayerEffects>().EnableSpeedUpEffect(true, 1);
            }
            // Blur applies only if the main camera carries the Standard Assets MotionBlur
            // component.
            if (Camera.main.GetComponent<MotionBlur>())
                Camera.main.GetComponent<MotionBlur>().enabled = true;

        }
        public void ResetSpeedUp()
        {
            gameObject.GetComponent<ThirdPersonCharacter>().moveSpeed = -0.15f;
            // Shield state survives only when the Animator holds 1 and isShieldOn is 2. After
            // SetShieldOn's own boost the Animator holds 2, so isShieldOn returns to 0.
            if (GetComponent<Animator>().GetInteger("ShieldOn") == 1 && isShieldOn == 2)
            {
                isShieldOn = 2;
            }
            else
            {
                isShieldOn = 0;
            }
            // The complement sets every flag except Y and Z position, so X position and all
            // rotation stay frozen while Y and Z move freely.
            GetComponent<Rigidbody>().constraints = ~(RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ);
            GetComponent<Animator>().SetBool("speedUp", false);
            GetComponent<Animator>().SetInteger("ShieldOn", 0);
            GetComponent<PlayerEffects>().EnableSpeedUpEffect(false, 0);
            if (Camera.main.GetComponent<MotionBlur>())
                Camera.main.GetComponent<MotionBlur>().enabled = false;
            m_SpeedUp = false;
        }
        /// <summary>
        /// Reads the Animator's speedUp bool rather than m_SpeedUp.
        /// </summary>
        public bool IsSpeedUpEnabled()
        {
            return GetComponent<Animator>().GetBool("speedUp");
        }
        /// <summary>
        /// Starts a shielded boost that resets after one second instead of half a second.
        /// </summary>
        public void SetShieldOn()
        {
            isShieldOn = 2;
            SpeedUp();
            Invoke("ResetSpeedUp", 1f);
        }

    }

}
