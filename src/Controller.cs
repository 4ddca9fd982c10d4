/*
 * Gives a physics-driven character a single jump and one extra mid-air jump. Each frame it
 * raycasts for ground, adds an upward force when Jump is pressed, and copies the grounded flag
 * into the Animator's OnGround bool.
 */
using UnityEngine;

public class Controller : MonoBehaviour {

	Rigidbody m_Rigidbody;
	Animator m_Animator;

	bool m_IsGrounded;
	[SerializeField]float m_GroundCheckDistance = 0.3f;
	float m_JumpLeg;
	bool m_Double_Jump = true;

	float jumpSpeed = 250f;
	// Use this for initialization




	void Awake () {
		m_Rigidbody = GetComponent<Rigidbody>();
		m_Animator = GetComponent<Animator>();

	}
	
	void Start () {

		
	}

	void Update () {

		CheckGroundStatus();
		if(Input.GetButtonDown("Jump")){
			Jump();
		}

		UpdateAnimator();
	}

	void Jump(){
		CheckGroundStatus();
		if(m_IsGrounded){
			m_Rigidbody.AddForce(Vector3.up * jumpSpeed);
			m_IsGrounded = false;
			Debug.Log("Single Jump");
		} else if(!m_IsGrounded && m_Double_Jump){
			m_Rigidbody.AddForce(Vector3.up * jumpSpeed);
			m_Double_Jump = false;
		}
	}

	void Move(){
		m_Rigidbody.velocity = new Vector3(m_Rigidbody.velocity.x, transform.position.y, m_Rigidbody.velocity.z);
	}

	void CheckGroundStatus(){
		RaycastHit hitInfo;
		// The ray starts 0.1 above the pivot and reaches 0.3 down, so ground within 0.2 below the
		// pivot counts. Each ground hit also re-arms the double jump.
		if(Physics.Raycast(transform.position + (Vector3.up * 0.1f), Vector3.down, out hitInfo, m_GroundCheckDistance)){
			m_IsGrounded = true;
			m_Double_Jump = true;
		}else{
			m_IsGrounded = false;
		}
	}

	void UpdateAnimator(){
		m_Animator.SetBool("OnGround", m_IsGrounded);
	}
}
