// Stand-in for Standard Assets' CrossPlatformInput: named virtual buttons pressed by on-screen ButtonHandlers.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private class VirtualButton
        {
            public int pressedFrame = int.MinValue;
        }

        private static readonly Dictionary<string, VirtualButton> buttons = new Dictionary<string, VirtualButton>();

        /// <summary>
        /// True on the frame after the virtual button was pressed (a press and release within one
        /// frame still counts), or when the engine's own input reports the button down.
        /// </summary>
        public static bool GetButtonDown(string name)
        {
            VirtualButton button;
            if (name != null && buttons.TryGetValue(name, out button) && button.pressedFrame != int.MinValue
                && Time.frameCount == button.pressedFrame + 1)
            {
                return true;
            }
            return name != null && Input.GetButtonDown(name);
        }

        internal static void Reset()
        {
            buttons.Clear();
        }

        public static void SetButtonDown(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            Get(name).pressedFrame = Time.frameCount;
        }

        public static void SetButtonUp(string name)
        {
            // Only presses are read (GetButtonDown), so a release has nothing to record.
        }

        private static VirtualButton Get(string name)
        {
            VirtualButton button;
            if (!buttons.TryGetValue(name, out button))
            {
                button = new VirtualButton();
                buttons.Add(name, button);
            }
            return button;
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
