using UnityEngine;

public class RotateAround : MonoBehaviour {
	public Vector3 moveVector;
	public bool moveX;
	public bool moveY;
	public bool moveZ;
	public float RotateSpeed = 0.5f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(moveX){
			// X turns at RotateSpeed degrees per second; the Y and Z branches add RotateSpeed
			// degrees every frame, so their rate depends on frame rate.
			transform.Rotate(Vector3.right * RotateSpeed* Time.deltaTime); 
		}
		if(moveY){
			transform.Rotate (new Vector3 (0f, RotateSpeed, 0f));
		}
		if(moveZ){
			transform.Rotate (new Vector3 (0f, 0f, RotateSpeed));
		}
	}
}
