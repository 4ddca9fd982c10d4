using UnityEngine;

public class EndlessScoreIncrement : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Scoring runs only when the selected level is 24 or higher.
		if (Constants.selectedLevel < 24)
			this.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Points are added once each time a Hurdles collider leaves this trigger.
	/// </summary>
	void OnTriggerExit(Collider obj)
	{
		if(obj.CompareTag("Hurdles"))
		{
			Debug.Log ("Hurdle Exit Score");
			SingletonForScripts<References>.Instance.collisionManager.AddAttackPoints ();
		}
	}
}
