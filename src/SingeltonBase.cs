/*
 * Persistent singleton base. Instance returns the cached T, else finds one in the scene, else
 * creates a hidden GameObject carrying a new T.
 */
using UnityEngine;

public class SingeltonBase<T> : MonoBehaviour where T : Component
 
{
    private static T _instance;
 
     public static T Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;
 
                if(_instance == null)
                {
                    _instance = new GameObject { hideFlags = HideFlags.HideAndDontSave }.AddComponent(typeof(T)) as T;
                }

            }
 
            return _instance;
        }
    }
 
 
    /// <summary>
    /// Keeps the first instance across scene loads; any later copy destroys its whole GameObject.
    /// </summary>
    public virtual void Awake()
    {
       
        DontDestroyOnLoad(gameObject);
 
        if(_instance == null)
        {
            _instance = this as T;
        }
        else
        {
            Destroy(gameObject);
            
        }
    }
}
