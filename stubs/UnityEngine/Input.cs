// Stand-in for Unity's UnityEngine: Input (keys pressed by the start through PressKey) and KeyCode
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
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
