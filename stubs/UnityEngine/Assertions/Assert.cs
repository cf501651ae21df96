// Unity stand-in: UnityEngine.Assertions (the game only names the namespace).
using System;

namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool condition, string message = null)
        {
            if (!condition) throw new Exception("Assertion failed. " + message);
        }
    }
}
