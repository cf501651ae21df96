// Unity stand-in: Application (runs as Android, the platform the game ships for; local data folders).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isMobilePlatform => true;
        public static string version => "1.0";

        // The data shipped with the game, copied beside the built program.
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        // Where saves go (PlayerPrefs). Stand-in: settable, so a test can point it at a fresh temporary folder.
        public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "PersistentData");

        // Stand-in: set when the game asks to quit; the player stops.
        public static bool quitRequested { get; private set; }
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
        internal static void Reset() => quitRequested = false;
    }
}
