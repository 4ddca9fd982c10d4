/*
 * Makes this object's camera follow a target by easing each physics step toward a point offset in
 * the target's local space, with the x coordinate clamped. Public methods, meant to be called from
 * outside, tilt the camera, change its field of view over about half a second, or nudge the target
 * itself by a fixed step. Each nudge then asks the scene's CameraUI to refresh its coordinate
 * text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Awesome2DCamera : MonoBehaviour
{
    public Transform target;
    public float damping = 5;
    public float mapX = 100 ;
    public float mapY = 100 ;
    public float distance;
    public float height;
    public float x = 15f;
    float minX = -500f;
    float minY;
    float maxX = 500f;
    float maxY;

    bool Zoomout = false;
    bool zoomin = false;
    bool posplus = false;
    bool possub = false;

    float ZoomVal = 0.5f;
    // Use this for initialization
    void Start()
    {
        Zoomout = false;
        zoomin = false;
        posplus = false;
        possub = false;
        minY = transform.position.y;
        maxY = mapY;
    }
    void FixedUpdate()
    {
        if (target)
        {
            // TransformPoint applies the target's rotation and scale to the offset, so the camera
            // turns with the target.
            Vector3 pos = target.TransformPoint(new Vector3(x, height, distance));
            // Clamps only x, to the range -500 to 500.
            pos.x = pos.x < minX ? minX : pos.x;
            pos.x = pos.x > maxX ? maxX : pos.x;
            // Moves a fraction of the remaining gap each step; with damping 5 and a 0.02 s step,
            // that is 10 percent per step.
            transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * damping);
        }
    }

    public void PositionFunction(float i)
    {
        transform.Rotate(new Vector3(i * 4, 0f, 0f));
    }

    public void PositionFunctionInOut(float i)
    {
        StartCoroutine(Zoom(i));
    }

    public IEnumerator Zoom(float val)
    {
        for (int i = 0; i < 50; i++)
        {
            // Spreads the change over 50 steps; for a val of 10 that is 0.2 degrees per step. The
            // waits end on frame boundaries, so the change takes at least 50 frames.
            GetComponent<Camera>().fieldOfView += val / (50);
            yield return new WaitForSeconds(.01f);
        }
    }

    public void ZoomOut()
    {
        // These nudges move the target by 0.5 world units and need a CameraUI in the scene for the
        // refresh call.
        target.transform.position = new Vector3(target.transform.position.x + ZoomVal, target.transform.position.y, target.transform.position.z);
        FindObjectOfType<CameraUI>().ShowCamText();
    }

    public void ZoomIn()
    {
        target.transform.position = new Vector3(target.transform.position.x - ZoomVal, target.transform.position.y, target.transform.position.z);
        FindObjectOfType<CameraUI>().ShowCamText();
    }

    public void PosPlus()
    {
        target.transform.position = new Vector3(target.transform.position.x, target.transform.position.y, target.transform.position.z + ZoomVal);
        FindObjectOfType<CameraUI>().ShowCamText();
    }

    public void PosSub()
    {
        target.transform.position = new Vector3(target.transform.position.x, target.transform.position.y, target.transform.position.z - ZoomVal);
        FindObjectOfType<CameraUI>().ShowCamText();

    }
}
