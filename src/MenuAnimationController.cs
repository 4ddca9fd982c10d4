using UnityEngine;

/// <summary>
/// Empty handlers that animation events can call without error.
/// </summary>
public class MenuAnimationController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void hitsound(){
	}

	public void AttackHitEvent()
	{
	}

	public void AttackStartEvent()
	{
	}

	public void HideWeapon(){
	} //End
}
