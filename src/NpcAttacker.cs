/*
 * Handles an enemy's defeat and attack. InstantiateRagdoll swaps the enemy for a ragdoll that
 * ignores player collisions, destroying the enemy at once and the ragdoll after 5 s. Attack writes
 * the tween path into AttackEffect before cloning it, so the clone starts with those positions.
 */
using UnityEngine;

public class NpcAttacker : MonoBehaviour {

	public GameObject Ragdoll;
	public GameObject ragdollInstance;
	public GameObject AttackEffect;
	public bool attacked;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void InstantiateRagdoll(Transform PlayerPos){
		ragdollInstance = Instantiate (Ragdoll, transform.position, Quaternion.identity) as GameObject;

		foreach (Collider col in ragdollInstance.GetComponentsInChildren<Collider>()) {
			Physics.IgnoreCollision (SingletonForScripts<References>.Instance.player.GetComponent<Collider>(), col);
		}

		// Only the first Rigidbody found gets the impulse: 200 against the player's facing, 150 up
		// and 50 along world x.
		ragdollInstance.GetComponentInChildren<Rigidbody> ().AddForce (PlayerPos.transform.forward * -200f + Vector3.up * 150f + Vector3.right * 50f, ForceMode.Impulse);
		Destroy (gameObject);
		Destroy (ragdollInstance, 5f);
	}

	void DestroyRagdoll(){
		if (ragdollInstance)
			Destroy (ragdollInstance);
	}

	public void Attack(){
		if (AttackEffect.GetComponent<ITweenMagic>()) {
			AttackEffect.GetComponent<ITweenMagic>().initialPosition3D = transform.position + transform.forward * 0.5f + transform.up;
			AttackEffect.GetComponent<ITweenMagic>().targetPosition3D = transform.position + transform.forward * 5f + transform.up;
		}
		Instantiate (AttackEffect, transform.position + transform.forward + transform.up, Quaternion.identity);
	}
}
