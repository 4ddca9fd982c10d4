using UnityEngine;

/// <summary>
/// Shakes the camera slightly while enabled. Each frame the last offset is taken back before the
/// new one is added, and disabling takes it back for good.
/// </summary>
public class CameraWobbleEffect : MonoBehaviour
{
    public float magnitude = 0.05f;
    public float frequency = 20f;

    private Vector3 appliedOffset;

    void LateUpdate()
    {
        float t = Time.time * frequency;
        // Two unrelated rates, so the shake does not repeat a simple line.
        Vector3 offset = (transform.right * Mathf.Sin(t) + transform.up * Mathf.Sin(t * 1.37f + 1f)) * magnitude;
        transform.position += offset - appliedOffset;
        appliedOffset = offset;
    }

    void OnDisable()
    {
        transform.position -= appliedOffset;
        appliedOffset = Vector3.zero;
    }
}
