using UnityEngine;

/*
 * This Script is used to disable the speedup effect and enable the effect according to the speedup trigger .
 */
public class PlayerEffects : MonoBehaviour {

    public GameObject speedUpEffect1;
    public GameObject speedUpEffect2;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// At most one effect is shown: count 1 or 2 picks one, and any other count hides both,
    /// whatever value is.
    /// </summary>
    public void EnableSpeedUpEffect(bool value,int count)
    {
        speedUpEffect1.SetActive(count == 1);
        speedUpEffect2.SetActive(count == 2);
    }
}
