// Stand-in for Standard Assets' CrossPlatformInput: named virtual buttons pressed by on-screen ButtonHandlers.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        /// <summary>
        /// True on the frame after the virtual button was pressed (a press and release within one
        /// frame still counts), or when the engine's own input reports the button down.
        /// </summary>
        public static bool GetButtonDown(string name)
        {
            return name != null && Input.GetButtonDown(name);
        }

        public static void SetButtonDown(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                EngineHost.PressButton(name);
            }
        }

        public static void SetButtonUp(string name)
        {
            // Only presses are read (GetButtonDown), so a release has nothing to record.
        }
    }

    /// <summary>
    /// On-screen button that presses and releases the virtual button called Name.
    /// </summary>
    public class ButtonHandler : MonoBehaviour
    {
        public string Name;

        public void SetDownState()
        {
            CrossPlatformInputManager.SetButtonDown(Name);
        }

        public void SetUpState()
        {
            CrossPlatformInputManager.SetButtonUp(Name);
        }
    }
}
