/*
 * Deactivates its GameObject secondsToDestroy seconds after each enable.
 */
using UnityEngine;

public class disableAfter : MonoBehaviour {

    public float secondsToDestroy;

    void Start()
    {
    }

    private void OnEnable()
    {
        // Each enable schedules a new call, so the timer restarts every time the object is
        // re-enabled.
        Invoke("disable", secondsToDestroy);
    }
    public void disable()
    {
        gameObject.SetActive(false);
    }


    // Update is called once per frame
    void Update()
    {
    }
}
