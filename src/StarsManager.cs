/*
 * Records a result of three stars for the current level in UserPrefs.
 */
using UnityEngine;
using System.Collections;

public class StarsManager : MonoBehaviour
{
    /// <summary>
    /// Jump count for star
    /// </summary>
    [HideInInspector]
    public int PerfectJumpCount;

    private float result;

    [HideInInspector]
    public int totalStars;

    // Use this for initialization
    void Start()
    {
    }

    public void ShowStars()
    {
        // The saved value and totalStars are both the fixed number 3.
        AssignStars(3);
        totalStars = 3;
    }

    void AssignStars(int Stars)
    {
        // The scan covers levels 0 to 23. It writes 3 into the slot of Constants.selectedLevel and
        // saves. A selected level outside that range writes nothing.
        for (int i = 0; i < 24; i++)
        {
            if (i == Constants.selectedLevel){

                UserPrefs.LevelsStars[i] = 3;
                UserPrefs.Save();

                break;
            }

        }
    }

    /// <summary>
    /// Animations
    /// </summary>
    IEnumerator StarsAnimations(int breakPointValue)
    {
        yield return null;
    }

}
