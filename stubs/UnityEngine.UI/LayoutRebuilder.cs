// Unity stand-in: LayoutRebuilder.
namespace UnityEngine.UI
{
    public static class LayoutRebuilder
    {
        // Unity recomputes the layout groups and size fitters under rect at once. The game names no layout
        // component, so the stand-in has none: positions and sizes stay as the code set them.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
