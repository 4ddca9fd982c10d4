using UnityEngine;

public class destroyAfter : MonoBehaviour {

    public float secondsToDestroy;
    void Start () {
        // Uses scaled time; 0 destroys the object at the end of this frame.
        Destroy(gameObject, secondsToDestroy);
	}

    // Update is called once per frame
    void Update () {
	}
}
