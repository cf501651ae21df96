// Unity stand-in: NavMesh over a walkable ground plane at y = 0 (SamplePosition, CalculatePath as a straight line),
// NavMeshPath, NavMeshHit, NavMeshPathStatus
using System;

namespace UnityEngine.AI
{
    public static class NavMesh
    {
        public const int AllAreas = -1;

        // How far above or below the ground a path end may be and still stand on it (about an agent's height).
        const float GroundReach = 2f;

        // The nearest ground point within maxDistance.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = default;
            if (Math.Abs(sourcePosition.y) > maxDistance) return false;
            hit = new NavMeshHit(new Vector3(sourcePosition.x, 0f, sourcePosition.z));
            return true;
        }

        // The open plane has no obstacles: the path goes straight from start to end on the ground.
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.ClearCorners();
            if (Math.Abs(sourcePosition.y) > GroundReach || Math.Abs(targetPosition.y) > GroundReach) return false;
            path.Set(new[]
            {
                new Vector3(sourcePosition.x, 0f, sourcePosition.z),
                new Vector3(targetPosition.x, 0f, targetPosition.z),
            }, NavMeshPathStatus.PathComplete);
            return true;
        }
    }

    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathInvalid = 2,
    }

    public class NavMeshPath
    {
        Vector3[] points = new Vector3[0];

        // A fresh or cleared path has no corners and is not complete.
        public NavMeshPathStatus status { get; private set; } = NavMeshPathStatus.PathInvalid;

        public Vector3[] corners => (Vector3[])points.Clone();

        public void ClearCorners()
        {
            points = new Vector3[0];
            status = NavMeshPathStatus.PathInvalid;
        }

        internal void Set(Vector3[] corners, NavMeshPathStatus status)
        {
            points = corners;
            this.status = status;
        }
    }

    public struct NavMeshHit
    {
        internal NavMeshHit(Vector3 position) { this.position = position; }

        public Vector3 position { get; }
    }
}
