// Stand-in for Unity's UnityEngine.Input: keys, mouse buttons, axes and the mouse position as the
// host sets them (no device is read).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        private static readonly HashSet<int> s_MouseButtonsDown = new HashSet<int>();
        private static readonly HashSet<int> s_MouseButtonsUp = new HashSet<int>();
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        // Host: the mouse position in screen pixels; kept until set again.
        public static Vector3 mousePosition { get; set; }

        public static float GetAxis(string axisName)
        {
            return s_Axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_KeysDown.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return s_MouseButtonsDown.Contains(button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return s_MouseButtonsUp.Contains(button);
        }

        // Host: the key counts as pressed down during the next frame.
        public static void SetKeyDown(KeyCode key)
        {
            s_KeysDown.Add(key);
        }

        // Host: the mouse button counts as pressed down during the next frame.
        public static void SetMouseButtonDown(int button)
        {
            s_MouseButtonsDown.Add(button);
        }

        // Host: the mouse button counts as released during the next frame.
        public static void SetMouseButtonUp(int button)
        {
            s_MouseButtonsUp.Add(button);
        }

        // Host: GetAxis(axisName) returns value until it is set again.
        public static void SetAxis(string axisName, float value)
        {
            s_Axes[axisName] = value;
        }

        // Ends the one-frame Down/Up state; called by the frame loop after each frame's LateUpdate.
        internal static void EndFrame()
        {
            s_KeysDown.Clear();
            s_MouseButtonsDown.Clear();
            s_MouseButtonsUp.Clear();
        }

        // Forgets everything the host set.
        internal static void Reset()
        {
            EndFrame();
            s_Axes.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
