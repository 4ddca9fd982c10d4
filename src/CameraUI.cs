/*
 * Writes the camera target's local x and z into this object's Text. It writes nothing until both
 * the Text and the target are found. The target is cached once, in Start, from the main camera.
 */
using UnityEngine.UI;
using UnityEngine;

public class CameraUI : MonoBehaviour
{
    Text CamText;
    Transform targetObj;
    // Use this for initialization
    void Start()
    {
        targetObj = Camera.main.GetComponent<Awesome2DCamera>().target;
        CamText = GetComponent<Text>();
        FindObjectOfType<CameraUI>().ShowCamText();
    }

    public void ShowCamText()
    {
        if (targetObj && CamText)
        {
            CamText.text = "X:  " + targetObj.transform.localPosition.x + "   Z:   " + targetObj.transform.localPosition.z;
        }
    }
}
