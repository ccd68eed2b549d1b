// Stand-in for Unity's Input and TouchScreenKeyboard: no input unless the host sets keys or axes (Host.SetKey, SetAxis).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly Dictionary<KeyCode, bool> keys = new Dictionary<KeyCode, bool>();
        internal static readonly Dictionary<KeyCode, int> changedFrame = new Dictionary<KeyCode, int>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName)
        {
            float v;
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        public static bool GetKey(KeyCode key)
        {
            bool down;
            return keys.TryGetValue(key, out down) && down;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            int frame;
            // This is true only in the frame after Host.SetKey released the key, because SetKey
            // stamps frameCount + 1; Unity reports a real release in the frame where it is seen.
            return !GetKey(key) && changedFrame.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch[] touches
        {
            get { return new Touch[0]; }
        }
    }

    public static class TouchScreenKeyboard
    {
        public static bool visible
        {
            get { return false; }
        }
    }

    public static partial class Host
    {
        public static void SetKey(KeyCode key, bool down)
        {
            if (Input.GetKey(key) != down)
            {
                Input.keys[key] = down;
                Input.changedFrame[key] = Time.frameCount + 1;
            }
        }

        public static void SetAxis(string name, float value)
        {
            Input.axes[name] = value;
        }
    }
}
