/*
 * Turns its game object off a set number of seconds after each time it is enabled.
 */
using UnityEngine;

public class SelfDeactivator : MonoBehaviour
{
    public float time=1;
    public bool isDeactiveByPooling = true;
    void OnEnable()
    {
        Invoke("deactivate", time);
        
       
    }
    private void deactivate()
    {
        gameObject.SetActive(false);
    }

}
