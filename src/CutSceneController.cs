/*
 * Runs a timed cut scene. A coroutine started in Start switches three flags on at set times, and
 * Update carries out whichever flags are set. The camera first glides to camPos[0], then moves
 * through camPos[1] and camPos[2] while facing the "PlayerCutScene" child, and last this object
 * drives to camPos[3] with the camera pinned to a follow point. camPos needs at least four
 * entries.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Control cut scene
/// </summary>
public class CutSceneController : MonoBehaviour
{
    public GameObject[] camPos;

    public GameObject Camera;

    public bool shouldCameraMove = false;
    public bool shouldCameraRotate = false;
    public bool shouldTruckMove = false;

    public float speed;

    // Waypoint the orbit moves toward
    Vector3 orbitWaypoint;

    // Position the camera follows while the truck moves
    Transform cameraFollow;

    void Start()
    {
        StartCoroutine(CameraHandling());

        // The orbit starts aimed at camPos[1]. Update swaps this target to camPos[2] once the
        // camera is within 2 units of it.
        orbitWaypoint = camPos[1].transform.position;

        // The follow point is optional. If the child is missing, cameraFollow stays null and the
        // camera is not moved during the truck phase.
        if(transform.FindChild("CameraFollowPosition"))
        {
            cameraFollow = transform.FindChild("CameraFollowPosition").transform;
        }
    }

    void Update()
    {
        if (shouldCameraMove)
        {
            shouldTruckMove = false;
            // With Time.deltaTime * speed as the Slerp factor, each frame covers a fraction of the
            // remaining angle rather than a fixed step, so the rotation slows as it nears the
            // target.
            Camera.transform.position = Vector3.MoveTowards(Camera.transform.position, camPos[0].transform.position, Time.deltaTime * speed);
            Camera.transform.rotation = Quaternion.Slerp(Camera.transform.rotation, camPos[0].transform.rotation, Time.deltaTime * speed);
        }

        if (shouldCameraRotate)
        {
            // In the frame the rotate phase starts, the move block above has already run. Clearing
            // the flag here stops it from the next frame on.
            shouldCameraMove = false;

            Vector3 pos = orbitWaypoint;
            // After the swap, this distance is measured against camPos[2]. The camera then keeps
            // heading there for the rest of the phase.
            if(Vector3.Distance(Camera.transform.position, orbitWaypoint) < 2.0f)
            {
                orbitWaypoint = camPos[2].transform.position;

                pos = camPos[2].transform.position;
            }

            else
            {
                pos = orbitWaypoint;
            }

            Camera.transform.position = Vector3.MoveTowards(Camera.transform.position, pos, Time.deltaTime * speed);
            Camera.transform.LookAt(transform.FindChild("PlayerCutScene").transform);
        }
        
        if(shouldTruckMove)
        {
            // The drive stops once this object is within 1 unit of camPos[3]. This frame still
            // applies the last MoveTowards step.
            if (Vector3.Distance(transform.position, camPos[3].transform.position) < 1.0f)
            {
                shouldTruckMove = false;
            }

            shouldCameraMove = false;
            shouldCameraRotate = false;

            if (cameraFollow)
            {
                Camera.transform.position = cameraFollow.position;
                Camera.transform.rotation = cameraFollow.rotation;
            }

            transform.position = Vector3.MoveTowards(transform.position, camPos[3].transform.position, Time.deltaTime * speed);
        }
    }

    IEnumerator CameraHandling()
    {
        // Timeline: at 0.5 s the camera moves, at 1.9 s the orbit starts, and at 4.7 s the truck
        // drives and the story text is requested.
        yield return new WaitForSeconds(.5f);
        shouldCameraMove = true;

        yield return new WaitForSeconds(1.4f);

        shouldCameraRotate = true;
        
        shouldTruckMove = false;

        yield return new WaitForSeconds(2.8f);

        shouldTruckMove = true;

        // The CutSceneManager is expected on this object's grandparent. LoadStoryText is called in
        // the same frame the drive begins.
        transform.parent.transform.parent.GetComponent<CutSceneManager>().LoadStoryText();
    }
}
