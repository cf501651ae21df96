// Unity stand-in: Input (keys; no touches). Keys are pressed by the stand-in Input.PressKey: held for the next
// frame (GetKeyDown that frame), released on the frame after (GetKeyUp).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Space = 32, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51 }

    public static class Input
    {
        static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        // No screen touches reach the stand-in: input is delivered to objects through the EventSystem.
        public static int touchCount => 0;

        // Stand-in: the player's "key KEY".
        public static void PressKey(KeyCode key) => pending.Add(key);

        internal static void BeginFrame()
        {
            up.Clear(); up.UnionWith(down);
            down.Clear(); down.UnionWith(pending);
            pending.Clear();
        }

        internal static void Reset() { pending.Clear(); down.Clear(); up.Clear(); }
    }
}
