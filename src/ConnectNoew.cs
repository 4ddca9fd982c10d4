using UnityEngine;

/// <summary>
/// Logs when HandleConnectSuccess is called.
/// </summary>
public class ConnectNoew : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void connectNow(){
	}

	public void HandleConnectSuccess(){
		Debug.Log ("Connect Success ======");
	}
}
