/*
 * Waits in unscaled real time, yielding once per frame, so the delay still ends when timeScale is
 * zero. The outer loop runs only once.
 */
using System.Collections;
using UnityEngine;
public static class CoroutineUtilities
{
    public static IEnumerator WaitForRealTime(float delay)
    {
        while (true)
        {
            float pauseEndTime = Time.realtimeSinceStartup + delay;
            while (Time.realtimeSinceStartup < pauseEndTime)
            {
                yield return 0;
            }
            break;
        }
    }    
}
