// Unity stand-in: Outline (effectColor).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Draws nothing, unlike Unity's Outline, which outlines the graphic's mesh.
    /// </summary>
    public class Outline : UIBehaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
    }
}
