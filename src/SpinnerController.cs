/*
 * Spins this UI element and holds an AsyncOperation handed in through SetOperation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpinnerController : MonoBehaviour {


    private RectTransform spinner;
    AsyncOperation operation;
    // Use this for initialization
    void Start ()
    {
        spinner = GetComponent<RectTransform>();
	}

    // Update is called once per frame
    void Update ()
    {
        // The iTween call runs on every frame. It asks for a linear, looping rotation of -180 on z
        // over 300 seconds.
        iTween.RotateBy(gameObject, iTween.Hash(
                             "z", -180.0f,
                             "time", 300.0f,
                             "easetype", "linear",
                            "looptype", iTween.LoopType.loop));
    }

    public void SetOperation(AsyncOperation operation)
    {
        this.operation = operation;
    }
}
