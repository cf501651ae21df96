// Unity stand-in: Gizmos (editor scene-view drawing; a player build draws nothing, so the calls only keep the colour)
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        // Gizmos are drawn only in the editor's scene view, which the stand-in does not have.
        public static void DrawLine(Vector3 from, Vector3 to) { }

        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
