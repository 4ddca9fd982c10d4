/*
 * Destroys its game object a set number of seconds after it is enabled.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour
{
    public float time=1;
    public bool destroytime = true;
    void OnEnable()
    {
        Invoke("deactivate", time);
       
    }
    private void deactivate()
    {
        Destroy(gameObject);

    }

}
