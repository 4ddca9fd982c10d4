// Stand-in for the ITweenMagic tween helper component: when enabled, moves its object from initialPosition3D to targetPosition3D with iTween.
using UnityEngine;

public class ITweenMagic : MonoBehaviour
{
    public Vector3 initialPosition3D;
    public Vector3 targetPosition3D;
    public float time = 1f;

    void OnEnable()
    {
        transform.position = initialPosition3D;
        iTween.MoveTo(gameObject, targetPosition3D, time);
    }
}
