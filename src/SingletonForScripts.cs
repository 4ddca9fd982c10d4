/*
 * Singleton lookup with a separate static per T.
 */
using UnityEngine;

public class SingletonForScripts<T> : MonoBehaviour where T : Component

{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // Unity's null check is also true for a destroyed object, so a destroyed instance is
            // looked up again.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;

                if (_instance == null)
                {
                    _instance = new GameObject { hideFlags = HideFlags.HideAndDontSave }.AddComponent(typeof(T)) as T;
                }

            }

            return _instance;
        }
    }


    /// <summary>
    /// Records only the first instance; later copies stay alive but Instance keeps returning the
    /// first.
    /// </summary>
    public virtual void Awake()
    {
        if (_instance == null)
        {
            _instance = this as T;
        }
        else
        {
        }
    }
}
