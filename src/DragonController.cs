/*
 * Drives a dragon's fire attack. StartDragonBehavior enables the Animator. Each AttackPlayer call
 * turns the parent dragon toward the FireDirection object, restores the detection collider's
 * starting pose and launches a fire prefab along the dragon's forward axis. StopDragonBehavior
 * blocks later attacks.
 */
using UnityEngine;

public class DragonController : MonoBehaviour {
	
	private GameObject fire;
	private GameObject dragon;
	public GameObject playerDetectionCollider;
	public GameObject fireStart;
	public GameObject fireDirection;

	private Quaternion rotation;
	private Vector3 position;

	Vector3 positionChange = new Vector3 (0, -0.2f, 0);
	float force = 500f;
	public bool disableAttack=false;

	// Use this for initialization
	void Start () {

		disableAttack = false;
		rotation = playerDetectionCollider.transform.rotation;
		position = playerDetectionCollider.transform.position;
		// The dragon is this object's parent, so the script must sit on a child object.
		dragon = gameObject.transform.parent.gameObject;
		fireDirection = GameObject.FindGameObjectWithTag ("FireDirection");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void StartDragonBehavior(){
		GetComponent<Animator>().enabled = true;
	}

	void AttackPlayer(){
		if (disableAttack)
			return;

		dragon.transform.LookAt (fireDirection.transform);
		ChangeRotation ();
		
		// Spawned 0.2 units below fireStart; fire keeps only the newest instance, and that is the
		// one StopDragonBehavior destroys.
		fire = Instantiate (Resources.Load ("WonderWoman/Dragon/DragonFire", typeof(GameObject)),fireStart.transform.position+positionChange, Quaternion.identity ) as GameObject;
		fire.GetComponent<Rigidbody> ().AddForce (dragon.transform.forward*force,ForceMode.Acceleration);
		SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.DRAGONFIRESOUND);
	}

	public void StopDragonBehavior(){
		disableAttack = true;
		Destroy (fire);
	}

	public void ChangeRotation(){

		playerDetectionCollider.transform.rotation = rotation;
		playerDetectionCollider.transform.position = position;

	}
}
