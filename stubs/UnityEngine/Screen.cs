// Unity stand-in: Screen, the game's design size in portrait (750 x 1334).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 750;
        public static int height => 1334;
    }
}
