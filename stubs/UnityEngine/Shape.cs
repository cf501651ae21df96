// Unity stand-in: collider geometry (sphere, capsule, oriented box) with distance and overlap tests used by Physics
using System;

namespace UnityEngine
{
    // A sphere is a point with a radius, a capsule a segment with a radius, a box an oriented box.
    internal struct Shape
    {
        internal enum Kind { Point, Segment, Box }

        internal Kind kind;
        internal Vector3 a, b;          // point / segment ends; a is the box centre
        internal float radius;
        internal Quaternion rotation;   // box orientation
        internal Vector3 half;          // box half extents

        internal static Shape Sphere(Vector3 c, float r) => new Shape { kind = Kind.Point, a = c, b = c, radius = r };
        internal static Shape Capsule(Vector3 p, Vector3 q, float r) => new Shape { kind = Kind.Segment, a = p, b = q, radius = r };
        internal static Shape Box(Vector3 c, Quaternion rot, Vector3 halfExtents)
            => new Shape { kind = Kind.Box, a = c, b = c, rotation = rot, half = Abs(halfExtents) };

        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));

        // Signed distance from p to the surface (negative inside).
        internal float Distance(Vector3 p)
        {
            switch (kind)
            {
                case Kind.Point: return (p - a).magnitude - radius;
                case Kind.Segment: return (p - ClosestOnSegment(a, b, p)).magnitude - radius;
                default:
                    Vector3 local = Quaternion.Inverse(rotation) * (p - a);
                    Vector3 q = Abs(local) - half;
                    Vector3 outside = new Vector3(Math.Max(q.x, 0f), Math.Max(q.y, 0f), Math.Max(q.z, 0f));
                    return outside.magnitude + Math.Min(Math.Max(q.x, Math.Max(q.y, q.z)), 0f);
            }
        }

        // The point of the shape nearest to p (p itself when inside).
        internal Vector3 Closest(Vector3 p)
        {
            switch (kind)
            {
                case Kind.Point:
                case Kind.Segment:
                    Vector3 core = ClosestOnSegment(a, b, p);
                    Vector3 d = p - core;
                    return d.magnitude <= radius ? p : core + d.normalized * radius;
                default:
                    Vector3 local = Quaternion.Inverse(rotation) * (p - a);
                    local = new Vector3(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y), Mathf.Clamp(local.z, -half.z, half.z));
                    return a + rotation * local;
            }
        }

        internal Shape Moved(Vector3 offset)
        {
            Shape s = this;
            s.a += offset;
            s.b += offset;
            return s;
        }

        internal static Vector3 ClosestOnSegment(Vector3 p, Vector3 q, Vector3 x)
        {
            Vector3 d = q - p;
            float len = d.sqrMagnitude;
            if (len < 1E-12f) return p;
            float t = Mathf.Clamp01(Vector3.Dot(x - p, d) / len);
            return p + d * t;
        }

        internal static bool Overlap(Shape s, Shape o)
        {
            // Bounding spheres first: shapes that far apart cannot touch (spares the exact tests).
            if (((s.a + s.b) * 0.5f - (o.a + o.b) * 0.5f).magnitude > s.Reach() + o.Reach()) return false;
            if (s.kind == Kind.Box && o.kind == Kind.Box) return BoxesOverlap(s, o);
            if (s.kind == Kind.Box) { Shape t = s; s = o; o = t; }
            // s is a point or segment core with a radius: its nearest approach to o decides.
            return MinDistanceAlong(o, s.a, s.b) <= s.radius;
        }

        // Radius of a sphere around the shape's middle that holds all of it.
        float Reach() => kind == Kind.Box ? half.magnitude : (b - a).magnitude * 0.5f + radius;

        // Smallest signed distance from o to the points of segment pq (a convex function along the segment).
        static float MinDistanceAlong(Shape o, Vector3 p, Vector3 q)
        {
            if ((q - p).sqrMagnitude < 1E-12f) return o.Distance(p);
            float lo = 0f, hi = 1f;
            for (int i = 0; i < 60; i++)
            {
                float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
                if (o.Distance(p + (q - p) * m1) <= o.Distance(p + (q - p) * m2)) hi = m2; else lo = m1;
            }
            return Math.Min(o.Distance(p + (q - p) * ((lo + hi) * 0.5f)), Math.Min(o.Distance(p), o.Distance(q)));
        }

        // Separating-axis test of two oriented boxes.
        static bool BoxesOverlap(Shape s, Shape o)
        {
            Vector3[] ax = { s.rotation * Vector3.right, s.rotation * Vector3.up, s.rotation * Vector3.forward };
            Vector3[] bx = { o.rotation * Vector3.right, o.rotation * Vector3.up, o.rotation * Vector3.forward };
            Vector3 t = o.a - s.a;
            for (int i = 0; i < 3; i++)
            {
                if (Separated(ax[i], t, s, ax, o, bx)) return false;
                if (Separated(bx[i], t, s, ax, o, bx)) return false;
                for (int j = 0; j < 3; j++)
                {
                    Vector3 l = Vector3.Cross(ax[i], bx[j]);
                    if (l.sqrMagnitude > 1E-8f && Separated(l.normalized, t, s, ax, o, bx)) return false;
                }
            }
            return true;
        }

        static bool Separated(Vector3 l, Vector3 t, Shape s, Vector3[] ax, Shape o, Vector3[] bx)
        {
            float rs = Math.Abs(Vector3.Dot(ax[0], l)) * s.half.x + Math.Abs(Vector3.Dot(ax[1], l)) * s.half.y + Math.Abs(Vector3.Dot(ax[2], l)) * s.half.z;
            float ro = Math.Abs(Vector3.Dot(bx[0], l)) * o.half.x + Math.Abs(Vector3.Dot(bx[1], l)) * o.half.y + Math.Abs(Vector3.Dot(bx[2], l)) * o.half.z;
            return Math.Abs(Vector3.Dot(t, l)) > rs + ro;
        }
    }
}
