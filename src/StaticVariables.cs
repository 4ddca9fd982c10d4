using UnityEngine;

public class StaticVariables : MonoBehaviour
{
   /// <summary>
   /// These are process-wide statics shared through the class, not per instance. They reset only
   /// when the domain reloads.
   /// </summary>
   public static int SystemMemorySize;
   public static int videoGraphicsMemorySize;
   public static bool supportShadows;
    public static bool onlyOnce=false;
    void Start()
    {
    }


    // Update is called once per frame
    void Update()
    {

    }
}
