// Unity stand-in: Physics queries (OverlapSphere, Raycast, RaycastAll, BoxCastAll) against enabled colliders; RaycastHit, Ray, LayerMask
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);   // all but "Ignore Raycast"
        const int AllLayers = -1;

        // Enabled colliders on live objects whose layer is in the mask.
        internal static List<Collider> ActiveColliders(int layerMask)
        {
            var found = new List<Collider>();
            Collider.made.RemoveAll(c => c.destroyed);
            foreach (Collider c in Collider.made)
                if (c.Active && (layerMask & (1 << c.gameObject.layer)) != 0) found.Add(c);
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            Shape sphere = Shape.Sphere(position, radius);
            return ActiveColliders(AllLayers).Where(c => Shape.Overlap(sphere, c.WorldShape())).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance);
            hitInfo = hits.Length > 0 ? hits[0] : default;
            return hits.Length > 0;
        }

        // Hits nearest first. A collider the ray starts inside is not hit (as in Unity).
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return hits.ToArray();
            foreach (Collider c in ActiveColliders(DefaultRaycastLayers))
            {
                Shape s = c.WorldShape();
                float t = 0f;
                if (s.Distance(origin) <= 0f) continue;
                // Sphere tracing: the signed distance is a safe step along the ray.
                for (int i = 0; i < 512 && t <= maxDistance; i++)
                {
                    float d = s.Distance(origin + dir * t);
                    if (d < 1E-4f)
                    {
                        hits.Add(new RaycastHit(c, origin + dir * t, t));
                        break;
                    }
                    t += d;
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        // Sweeps a box (centre, half extents, orientation) along the direction; a collider it overlaps at the
        // start is hit at distance 0 with point zero (as in Unity).
        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            Shape box = Shape.Box(center, orientation, halfExtents);
            float reach = dir == Vector3.zero ? 0f : Math.Min(maxDistance, 100000f);
            // Steps no longer than the box's smallest half extent cover the whole swept volume.
            float step = Math.Max(Math.Min(box.half.x, Math.Min(box.half.y, box.half.z)), reach / 4000f);
            if (step <= 0f) step = 0.01f;
            foreach (Collider c in ActiveColliders(layerMask))
            {
                Shape s = c.WorldShape();
                if (Shape.Overlap(box, s))
                {
                    hits.Add(new RaycastHit(c, Vector3.zero, 0f));
                    continue;
                }
                float before = 0f;
                while (before < reach)
                {
                    float t = Math.Min(before + step, reach);
                    if (Shape.Overlap(box.Moved(dir * t), s))
                    {
                        float lo = before, hi = t;
                        for (int i = 0; i < 20; i++)
                        {
                            float mid = (lo + hi) * 0.5f;
                            if (Shape.Overlap(box.Moved(dir * mid), s)) hi = mid; else lo = mid;
                        }
                        hits.Add(new RaycastHit(c, s.Closest(box.Moved(dir * hi).a), hi));
                        break;
                    }
                    before = t;
                }
            }
            return hits.ToArray();
        }
    }

    public struct RaycastHit
    {
        internal RaycastHit(Collider collider, Vector3 point, float distance)
        {
            this.collider = collider;
            this.point = point;
            this.distance = distance;
        }

        public Collider collider { get; }
        public Vector3 point { get; }
        public float distance { get; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    // The game only keeps a field of this type.
    public struct Ray
    {
    }

    // Layers by name. Unity's built-in layers plus the game's own (derived from its NameToLayer calls).
    public struct LayerMask
    {
        static readonly string[] names = new string[32];

        static LayerMask()
        {
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            names[8] = "Player";
            names[9] = "Chest";
            names[10] = "Barrier";
        }

        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }
}
