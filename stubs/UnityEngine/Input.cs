// Stand-in for Unity's UnityEngine: Input (keys pressed by the start through PressKey) and KeyCode
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        P = 112,
        R = 114,
    }

    public static class Input
    {
        static Dictionary<KeyCode, int> sDownFrame = new Dictionary<KeyCode, int>();

        public static void PressKey(KeyCode key)
        {
            sDownFrame[key] = Time.frameCount + 1;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            int frame;
            // Only PressKey, one frame later, makes this true; Unity reads real keys.
            return sDownFrame.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        static Input()
        {
            Engine.Resetting += Reset;
        }

        static void Reset()
        {
            sDownFrame.Clear();
        }
    }
}
