/*
 * Animates each level's star image in the main menu from the star count saved in
 * UserPrefs.LevelsStars, index for index. A count of 0 empties the image, and a count of 1 to 3
 * starts a coroutine that fills it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainMenuListener : MonoBehaviour
{
    [Tooltip("Provide bright star images")]
    public Image[] BrightStarsForAllLevels;

    private float OneStarValue = 1.0f;
    private float TwoStarValue = 1.0f;
    private float ThreeStarValue = 1.0f;

    void Awake()
    {
        ApplyStarValues();

        Debug.Log("DATA PATH: " + Application.persistentDataPath);
    }

    void ApplyStarValues()
    {
        // UserPrefs.LevelsStars must have at least as many entries as there are images. A count
        // other than 0 to 3 leaves that image as set in the editor.
        if (BrightStarsForAllLevels != null)
        {
            for (int i = 0; i < BrightStarsForAllLevels.Length; i++)
            {
                if (UserPrefs.LevelsStars[i] == 0)
                {
                    BrightStarsForAllLevels[i].fillAmount = 0;
                }
                else if (UserPrefs.LevelsStars[i] == 1)
                {
                    StartCoroutine(FillStarBars(OneStarValue, i));
                }
                else if (UserPrefs.LevelsStars[i] == 2)
                {
                    StartCoroutine(FillStarBars(TwoStarValue, i));
                }
                else if (UserPrefs.LevelsStars[i] == 3)
                {
                    StartCoroutine(FillStarBars(ThreeStarValue, i));
                }
            }
        }
    }

    IEnumerator FillStarBars(float limit, int index)
    {
        // Each pass moves the fill a fraction of the remaining gap, with a factor of
        // Time.deltaTime * 2. For example, starting at 0 with a limit of 1 and deltaTime 0.02, the
        // first step gives 0.04.
        while (BrightStarsForAllLevels[index].fillAmount <= limit)
        {
            BrightStarsForAllLevels[index].fillAmount = Mathf.Lerp(BrightStarsForAllLevels[index].fillAmount, limit, Time.deltaTime * 2);

            yield return new WaitForSeconds(0.01f);
        }
    }
}
