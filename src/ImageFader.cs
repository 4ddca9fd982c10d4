/*
 * Pulses an Image without end by fading alpha to 1 over one second and then back to 0. This
 * continues until its GameObject is deactivated or destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageFader : MonoBehaviour
{

    public Image img;

   
    void Start () {
        StartCoroutine(Fade());
        
    }
	
    IEnumerator Fade()
    {
        while (true)
        {
            img.CrossFadeAlpha(1, 1, false);
            yield return new WaitForSeconds(1);
            
                img.CrossFadeAlpha(0, 1, false);
            
            yield return new WaitForSeconds(1);
        }
    }
}
