/*
 * Runs a hurdle that reacts to a Player-tagged collider entering its trigger. Based on its own or
 * its target's name, it enables animators, plays animal sounds, resumes an iTween or starts
 * tractor effects, and sets isMoving so FixedUpdate slides it along world -Z. A player exit, or a
 * death event handled as one, starts a delayed coroutine that ends in ResetPosition, which
 * restores the poses Start recorded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovingHurdle : MonoBehaviour {
	public bool isMoving;
	public float moveSpeed = 0.01f;

	private Vector3 temp;
	private GameObject targetStartPoseObj;
	private Transform startStats;
	private GameObject startPoseObj;
	private Transform startTransformParent;
	public GameObject targetGameObject;

	// Use this for initialization
	void Start () {
		isMoving = false;
		temp = Vector3.zero;
		
		if(targetGameObject){
			// The start poses of the target and of this object are copied onto new empty
			// GameObjects, because ResetPosition needs them after both have moved.
			targetStartPoseObj = new GameObject();
			startStats = targetStartPoseObj.transform;
			startStats.position = targetGameObject.transform.position;
			startStats.rotation = targetGameObject.transform.rotation;

			startPoseObj = new GameObject();
			startTransformParent = startPoseObj.transform;
			startTransformParent.position = transform.position;
			startTransformParent.rotation = transform.rotation;
		}else
			startStats = transform;

		if(this)
			PlayerCollisionManager.onDeathTrigger += OnPlayerDeath;
	}

	void OnDisable(){
		PlayerCollisionManager.onDeathTrigger -= OnPlayerDeath;
	}

	void FixedUpdate () {
		if(isMoving)
		{
			// In FixedUpdate, Time.deltaTime is the fixed step, so the hurdle moves moveSpeed
			// units per second. At the default 0.01 it covers 0.06 units in a 6-second run.
			transform.position += (-Vector3.forward * moveSpeed) * Time.deltaTime;
		}
	}

	void OnTriggerEnter(Collider obj)
	{
		// The isMoving check ignores entries while the hurdle is already moving. The farmer branch
		// does not set the flag.
		if(!isMoving && obj.CompareTag("Player"))
		{
			if(targetGameObject && targetGameObject.name.Contains("farmer")){
				targetGameObject.GetComponent<Animator>().enabled=true;
			}
			else if(name.Contains("Animals"))
			{
				// Each name test is separate, so a target whose name holds two animal words plays
				// both sounds. This branch needs targetGameObject to be set.
				if(targetGameObject.name.ToLower().Contains("cow"))
					SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.COW);
				if(targetGameObject.name.ToLower().Contains("pig"))
					SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.PIG);
				if(targetGameObject.name.ToLower().Contains("sheep"))
					SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.SHEEP);

				targetGameObject.GetComponent<Animator>().enabled=true;
				targetGameObject.GetComponent<Animator>().SetBool("Run",true);
				isMoving = true;
				StartCoroutine(StopMoving(6f));
			}
			else if(name.Contains("Manjaneek"))
			{
				GetComponentInChildren<Manjanik>().GetComponent<Animator>().enabled=true;
				targetGameObject.GetComponent<Manjanik>().ResetAnim();
			}
			else if(name.Contains("Barrel"))
			{
				isMoving = true;

				if(!targetGameObject.GetComponent<ITweenMagic>().enabled)
					targetGameObject.GetComponent<ITweenMagic>().enabled = true;
				iTween.Resume(transform.GetChild (0).gameObject);
				StartCoroutine(StopMoving(6f));
			}
			else if(name.Contains("Tractor"))
			{
				// No StopMoving timer is started here, so a tractor keeps moving until an exit or
				// death runs ResetPosition.
				isMoving = true;
				GetComponent<TractorController>().Set_AnimationsAndEffects(true);
			}
			else
			{
				iTween.Resume(transform.GetChild (0).gameObject);
				isMoving = true;

				StartCoroutine(StopMoving(6f));
			}
		}
	}

	/// <summary>
	/// Runs the normal exit reset with the player's capsule; the subscription stays single.
	/// </summary>
	void OnPlayerDeath()
	{
		// The player's capsule is passed so the reset path runs as if the player had left the
		// trigger, provided that object is tagged Player.
		OnTriggerExit(SingletonForScripts<References>.Instance.collisionManager.GetComponent<CapsuleCollider>());
		PlayerCollisionManager.onDeathTrigger -= OnPlayerDeath;
		PlayerCollisionManager.onDeathTrigger += OnPlayerDeath;
	}

	void OnTriggerExit(Collider obj){
		if(obj.CompareTag("Player") && this)
		{
			if(name.Contains("Manjaneek"))
			{
				StartCoroutine(OnTrigger_Exit(name, 2f));
			}
			else if(transform.GetChild (0).name.Contains("farmer"))
			{
				// The farmer case is detected from the first child's name but passes the target's
				// name, so OnTrigger_Exit branches on that name.
				StartCoroutine(OnTrigger_Exit(targetGameObject.name, 2f));
			}
			else if(name.Contains("Animals"))
			{
				StartCoroutine(OnTrigger_Exit(name, 2f));
			}
			else if(name.Contains("Barrel"))
			{
				StartCoroutine(OnTrigger_Exit(name, 1.5f));
			}
			else if(name.Contains("Tractor"))
			{
				StartCoroutine(OnTrigger_Exit(name, 1.5f));
			}
		}
	}

	
	IEnumerator OnTrigger_Exit(string Hurdle_name, float wait)
	{
		if(Hurdle_name.Contains("Manjaneek"))
		{
			yield return new WaitForSeconds(wait);
			GetComponentInChildren<Manjanik>().GetComponent<Animator>().enabled=false;
			targetGameObject.GetComponent<Manjanik>().ResetAnim();
		}
		else if(Hurdle_name.Contains("farmer"))
		{
			yield return new WaitForSeconds(wait);
			transform.GetChild (0).GetComponent<Animator>().enabled=false;
			yield return new WaitForSeconds(1f);
			// The reset runs only if the target's Animator is still off one second later. A new
			// entry in that time re-enables it and skips the reset.
			if(!targetGameObject.GetComponent<Animator>().enabled)
				ResetPosition();
		}
		else if(Hurdle_name.Contains("Animals"))
		{
			yield return new WaitForSeconds(wait);
			isMoving = false;
			targetGameObject.GetComponent<Animator>().SetBool("Run",false);
			targetGameObject.GetComponent<Animator>().Play("Idle",0,0f);
			// Animals return to their start pose 4 seconds after the exit: 2 s of wait plus these
			// 2 s.
			yield return new WaitForSeconds(2f);
			ResetPosition();
		}
		else if(Hurdle_name.Contains("Barrel") || Hurdle_name.Contains("Tractor"))
		{
			yield return new WaitForSeconds(wait);
			isMoving = false;
			// Barrels and tractors reset 2.7 seconds after the exit: 1.5 s of wait plus 1.2 s.
			yield return new WaitForSeconds(1.2f);
			ResetPosition();
		}
	}

	public void ResetPosition()
	{
		isMoving = false;

		if(transform.GetChild (0).name.Contains("Tractor") || (targetGameObject && targetGameObject.name.Contains("Barrel")))
		{
			iTween.Pause(targetGameObject);

			if(targetGameObject.name.Contains("Tractor"))
				GetComponent<TractorController>().Set_AnimationsAndEffects(false);
		}
		else if(name.Contains("Animals"))
		{
			if(targetGameObject.GetComponent<Animator>().enabled)
			{
				targetGameObject.GetComponent<Animator>().SetBool("Run",false);
				targetGameObject.GetComponent<Animator>().Play("Idle",0,0f);
				targetGameObject.GetComponent<Animator>().enabled=false;
			}
		}

		if(targetGameObject)
		{
			transform.position = startTransformParent.position;
			transform.rotation = startTransformParent.rotation;

			targetGameObject.transform.position = startStats.position;
			targetGameObject.transform.rotation = startStats.rotation;
		}

		// Re-enables the trigger, so this object needs a BoxCollider.
		GetComponent<BoxCollider>().enabled = true;

		if(transform.GetChild (0).name.Contains("farmer"))
		{
			transform.GetChild (0).GetComponent<Animator>().enabled=false;

		}else if(name.Contains("Manjaneek"))
		{
			targetGameObject.GetComponent<Animator>().enabled=false;
			targetGameObject.GetComponent<Manjanik>().Reset_Position();
		}
	}

	IEnumerator StopMoving(float wait)
	{
		yield return new WaitForSeconds(wait);

		if(isMoving)
			isMoving = false;
	}
}
