using UnityEngine;

public class PlayerDetectionController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Entering the trigger takes no action, because the handler body is empty.
	/// </summary>
	public void OnTriggerEnter(Collider other){
	}
}
