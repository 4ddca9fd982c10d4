/*
 * Moves a character whose X position and rotation are frozen, so it travels only in the world Y–Z
 * plane. Start caches the capsule, rigidbody and animator and starts the character grounded. Each
 * Move call runs the jump logic, adds extra gravity while airborne and sends state to the
 * animator. OnAnimatorMove sets a constant forward velocity while grounded. OnGroundEnter and the
 * ground raycast reset the grounded flag and jump counter, and OnGroundExit clears them.
 * OnJumpStart and OnJumpEnd shrink and restore the capsule and stop and restart the run sound.
 */
using System;
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    /// <summary>
    /// Start fetches these three components with GetComponent, so these attributes make sure each
    /// one exists.
    /// </summary>
    [RequireComponent(typeof (CapsuleCollider))]
    [RequireComponent(typeof (Rigidbody))]
    [RequireComponent(typeof (Animator))]
    public class ThirdPersonCharacter : MonoBehaviour
    {
        const float k_Half = 0.5f;
        public LayerMask _mask;
        Rigidbody m_Rigidbody;
        Animator m_Animator;
        public bool m_IsGrounded;
        /// <summary>
        /// Origin and orientation of the ground ray, which starts 0.1 units above this transform
        /// along its up axis and points down its -up axis.
        /// </summary>
        public Transform RaycastObj;
        float m_OrigGroundCheckDistance;
        float m_TurnAmount;
        float m_ForwardAmount;
        Vector3 m_GroundNormal;
        float m_CapsuleHeight;
        Vector3 m_CapsuleCenter;
        CapsuleCollider m_Capsule;
        bool m_Crouching;
        /// <summary>
        /// Counts the jumps used since the character last touched ground.
        /// </summary>
        private int currentJumpCount;
        bool isStart = true;
        /// <summary>
        /// Forward displacement per call: OnAnimatorMove divides it by Time.deltaTime, so the
        /// negative default moves the body toward world -Z.
        /// </summary>
        public float moveSpeed = -0.15f;
        public GameObject playerBody;
        

        public int maxNumberofJumps = 2;
        public float jumpingVelocityZ = 6.3f;

        public bool M_IsGrounded {
            get { return m_IsGrounded; }
        }

        [SerializeField] float m_MovingTurnSpeed = 360;
        [SerializeField] float m_StationaryTurnSpeed = 180;
        [SerializeField] float m_JumpPower = 12f;
        [Range(1f, 4f)][SerializeField] float m_GravityMultiplier = 2f;
        [SerializeField] float m_RunCycleLegOffset = 0.2f; //specific to the character in sample assets, will need to be modified to work with others
        [SerializeField] float m_MoveSpeedMultiplier = 1f;
        [SerializeField] float m_AnimSpeedMultiplier = 1f;
        [SerializeField] float m_GroundCheckDistance = 1f;

        void Start()
        {
          
            m_Animator = GetComponent<Animator>();
            m_Rigidbody = GetComponent<Rigidbody>();
            m_Capsule = GetComponent<CapsuleCollider>();
            m_CapsuleHeight = m_Capsule.height;
            m_CapsuleCenter = m_Capsule.center;
         

            // Freezing the X position and every rotation axis keeps the body upright and in the
            // Y–Z plane, whatever forces hit it.
            m_Rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotation;
           
            m_OrigGroundCheckDistance = m_GroundCheckDistance;
            m_IsGrounded = true;
        }

        public void SetIsStartVal()
        {
            isStart = false;
        }


        void Update()
        {
          
        }

        /// <summary>
        /// The jump logic runs before the airborne check, so a jump started in this call already
        /// gets extra gravity in the same call.
        /// </summary>
        public void Move(Vector3 move, bool crouch, bool jump)
        {
            // convert the world relative moveInput vector into a local-relative
            // turn amount and forward amount required to head in the desired
            // direction.
            if (move.magnitude > 1f) move.Normalize();
            move = transform.InverseTransformDirection(move);
            m_GroundNormal = Vector3.forward;
            move = Vector3.ProjectOnPlane(move, m_GroundNormal);
			m_TurnAmount = Mathf.Atan2(move.x, move.z);
			m_ForwardAmount = move.z;
		

			HandleGroundedMovement(crouch, jump);
            if (!m_IsGrounded)
            {
                HandleAirborneMovement();
            }
         
            // send input and other state parameters to the animator
            UpdateAnimator(move);
        }


        void UpdateAnimator(Vector3 move)
        {
            // update the animator parameters
            m_Animator.SetBool("OnGround", m_IsGrounded);
            if (!m_IsGrounded)
            {
                // Jump receives the vertical velocity only while airborne; on the ground the
                // animator keeps the last value it was sent.
                m_Animator.SetFloat("Jump", m_Rigidbody.velocity.y);
            }

			// Animator speed is reset to 1 only when there is no input; nonzero input leaves the
			// speed unchanged.
			if (!(move.magnitude > 0))
			 m_Animator.speed = 1;
		}

        void HandleAirborneMovement()
        {
            // apply extra gravity from multiplier:
            Vector3 extraGravityForce = (Physics.gravity * m_GravityMultiplier) - Physics.gravity;
            m_Rigidbody.AddForce(extraGravityForce);

            m_GroundCheckDistance = m_Rigidbody.velocity.y < 0 ? m_OrigGroundCheckDistance : 0.01f;
        }
        
        void HandleGroundedMovement(bool crouch, bool jump)
        {
            // check whether conditions are right to allow a jump:
            crouch = false;
            // crouch is overwritten to false just above, so every jump request enters this branch.
            if (jump && !crouch)
            {
                // The jump sound plays before the jump limit is checked, so a press that the limit
                // refuses still plays it.
                SoundManager.Instance.PlaySound(GameManager.SoundState.PLAYERJUMPSOUND);
                if (Constants.selectedLevel == 0)
                {
                    if (!UserPrefs.isTutorialFinished)
                    {
                        // A count of 1 here means this press is the air jump. On level 0, if the
                        // single-jump tutorial step is done, this press completes the double-jump
                        // step.
                        if (currentJumpCount == 1)
                        {
                            if (SingletonForScripts<References>.Instance.TutorialObj.isJump_Tut_Finished)
                            {
                                SingletonForScripts<References>.Instance.TutorialObj.is_DoubleJump_Tut_Finished = true;
                                SingletonForScripts<References>.Instance.TutorialObj.EndTutorial(SingletonForScripts<References>.Instance.TutorialObj.doubleJumpText.gameObject, false);
                            }
                        }
                    }
                }

                // With maxNumberofJumps at 2, presses one and two pass this check, and the third
                // returns before any velocity change.
                if (currentJumpCount.Equals(maxNumberofJumps))
                {
                    return;
                }

                currentJumpCount++;

                



                SingletonForScripts<References>.Instance.collisionManager.SetDustEffectVal(false);
                // Keeps the X velocity, replaces Y with m_JumpPower and sets Z to 1.5 ×
                // jumpingVelocityZ; with the defaults the velocity becomes (x, 12, 9.45).
                m_Rigidbody.velocity = new Vector3(m_Rigidbody.velocity.x, m_JumpPower, jumpingVelocityZ*1.5f);
                m_IsGrounded = false;
                
                m_Animator.applyRootMotion = true;
                // HandleAirborneMovement then sets the distance to 0.01 while rising and back to
                // the original value once the body falls.
                m_GroundCheckDistance = 0.1f;
            }
        }
        void ResetJumpCount()
        {
            currentJumpCount = 0;
        }

        void ApplyExtraTurnRotation()
        {
           
        }

        public void OnAnimatorMove()
        {
          
            if (Variables.canPlayerMove)
            {
                if (m_IsGrounded && Time.deltaTime > 0)
                {

                    // The velocity is moveSpeed / deltaTime along world Z. With -0.15 and a 0.02 s
                    // frame, the Z velocity is -7.5 units per second. The deltaTime > 0 check
                    // avoids dividing by zero on a zero-length frame.
                    Vector3 v = (Vector3.forward * moveSpeed) / Time.deltaTime;
                    if (!SingletonForScripts<References>.Instance.collisionManager.PlayerDustEffect.activeSelf)
                    {
                        SingletonForScripts<References>.Instance.collisionManager.SetDustEffectVal(true);
                    }
                    // we preserve the existing y part of the current velocity.
                    v.y = m_Rigidbody.velocity.y;
                    m_Rigidbody.velocity = v;
                }
            }
      

        }

        void CheckGroundStatus()
        {
            Debug.DrawLine(RaycastObj.position + (RaycastObj .up * 0.1f), RaycastObj.position + (-RaycastObj.up * m_GroundCheckDistance),
                           Color.red);
            RaycastHit hitInfo;
            if (Physics.Raycast(RaycastObj.position + (RaycastObj.up * 0.1f), -RaycastObj.up, out hitInfo, m_GroundCheckDistance, _mask))
            {
                Debug.Log("GroundCheck:   CheckGroundStatus : " + m_GroundCheckDistance);

                m_GroundNormal = hitInfo.normal;
                m_IsGrounded = true;
                currentJumpCount = 0;
                m_Animator.applyRootMotion = true;
            }
            else
            {
                Debug.Log("GroundCheck:   CheckGroundStatus Else part : " + m_GroundCheckDistance);
                m_IsGrounded = false;
                m_GroundNormal = Vector3.up;
                m_Animator.applyRootMotion = false;
            }
        }

        /// <summary>
        /// Sets the same grounded state as a ray hit, for callers that detect ground contact
        /// themselves, and resets the jump counter so jumps are available again.
        /// </summary>
        public void OnGroundEnter()
        {
            m_IsGrounded = true;
            currentJumpCount = 0;
            m_Animator.applyRootMotion = true;
        }

        public void OnGroundExit()
        {
            m_IsGrounded = false;
            m_GroundNormal = Vector3.up;
            m_Animator.applyRootMotion = false;
        }

        public void ChangeJumpPower(float power)
        {
            m_JumpPower = power;
        }
        /// <summary>
        /// Shrinks the capsule to height 1 centred at y 1.16, which raises its bottom from 0 to
        /// 0.66 while airborne; OnJumpEnd restores height 1.6 at y 0.8.
        /// </summary>
        public void OnJumpStart()
        {
          
            if (UserPrefs.isSound)
            {
                SoundManager.Instance.runSoundSource.Stop();
            }
            CapsuleCollider _collider = GetComponent<CapsuleCollider>();
            _collider.center = new Vector3(_collider.center.x, 1.16f, _collider.center.z);
            _collider.height = 1;
        }

    
        public void OnJumpEnd()
        {
     
            CapsuleCollider _collider = GetComponent<CapsuleCollider> ();
            _collider.center = new Vector3 (_collider.center.x, 0.8f, _collider.center.z);
            _collider.height = 1.6f;
            // Invoke finds playsound by name after 0.1 s, so renaming that method silently stops
            // the run sound from restarting.
            Invoke("playsound", 0.1f);

        }
        public void playsound()
        {
            if (UserPrefs.isSound)
            {
                SoundManager.Instance.runSoundSource.Play();
            }
        }
    }
}
