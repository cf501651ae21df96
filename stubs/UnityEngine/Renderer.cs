// Unity stand-in: Renderer (its own material instance) and LineRenderer (keeps its positions)
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material instance;

        // Like Unity: the renderer's own copy of its material, made on first use.
        public Material material => instance ?? (instance = new Material(gameObject.name + " (Instance)"));
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];   // Unity's default positionCount is 2

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length)
            {
                Debug.LogError($"LineRenderer.SetPosition index {index} out of bounds!");
                return;
            }
            positions[index] = position;
        }
    }
}
