// Stand-in for Standard Assets' MotionBlur camera image effect: nothing is rendered here; callers only switch it with enabled.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class MotionBlur : MonoBehaviour
    {
    }
}
