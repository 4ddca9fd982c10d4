/*
 * Keeps an Inspector-filled sprite array and returns sprites by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReferenceScript : MonoBehaviour
{
    public  Sprite[] sprites ;

    private void DestroyMainMenu()
    {
        Destroy(GameObject.FindWithTag("MainMenu"));
    }

    /// <summary>
    /// Linear scan with exact, case-sensitive comparison; returns the first match, or null.
    /// </summary>
    internal Sprite GetSprite(string name)
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].name.Equals(name))
            {
                return sprites[i];
            }
            
        }
        return null;
    }
}
