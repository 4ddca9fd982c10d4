/*
 * Flashes an Image: fades it to full alpha over 0.1 seconds, waits 0.3, fades it out over 0.3,
 * then destroys this GameObject 0.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeInOut : MonoBehaviour
{

    public Image img;
    void Start()
    {
        img.CrossFadeAlpha(1, .1f, true);
        StartCoroutine(fadeinout());
    }

    IEnumerator fadeinout()
    {
        yield return new WaitForSeconds(.3f);
        img.CrossFadeAlpha(0, .3f, true);
        yield return new WaitForSeconds(.5f);
        Destroy(gameObject);
    }
}
