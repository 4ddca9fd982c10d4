using UnityEngine;

/// <summary>
/// Catapult on a "Manjaneek" hurdle: its animation and pose are put back after each pass.
/// </summary>
public class Manjanik : MonoBehaviour
{
    private Vector3 startLocalPosition;
    private Quaternion startLocalRotation;
    private bool hasStartPose;

    void Start()
    {
        startLocalPosition = transform.localPosition;
        startLocalRotation = transform.localRotation;
        hasStartPose = true;
    }

    /// <summary>
    /// Puts the animator back to its first state.
    /// </summary>
    public void ResetAnim()
    {
        Animator animator = GetComponent<Animator>();
        if (animator)
        {
            animator.Rebind();
        }
    }

    /// <summary>
    /// Back to the local position and rotation it had at Start.
    /// </summary>
    public void Reset_Position()
    {
        if (!hasStartPose)
        {
            return;
        }
        transform.localPosition = startLocalPosition;
        transform.localRotation = startLocalRotation;
    }
}
