// Unity stand-in: Collider, BoxCollider, SphereCollider, CapsuleCollider (shapes placed by their transforms), Rigidbody, Collision
namespace UnityEngine
{
    public class Collider : Component
    {
        // Every collider made, in creation order (the physics queries walk these, not the whole scene).
        internal static readonly System.Collections.Generic.List<Collider> made = new System.Collections.Generic.List<Collider>();

        public Collider() { PhysicsContacts.Ensure(); made.Add(this); }

        public bool enabled { get; set; } = true;

        // Set by the views file for the art's trigger volumes (Unity's inspector value).
        public bool isTrigger { get; set; }

        // A bare Collider (the art's collider of unknown kind) acts as a unit box.
        internal virtual Shape WorldShape() => Shape.Box(transform.TransformPoint(Vector3.zero), transform.rotation, Shape.Abs(transform.lossyScale) * 0.5f);

        // Takes part in queries and contacts: enabled, on a live object.
        internal bool Active => enabled && !destroyed && gameObject != null && gameObject.Live;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal override Shape WorldShape()
            => Shape.Box(transform.TransformPoint(center), transform.rotation, Vector3.Scale(Shape.Abs(transform.lossyScale), size) * 0.5f);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;

        internal override Shape WorldShape()
        {
            Vector3 s = Shape.Abs(transform.lossyScale);
            return Shape.Sphere(transform.TransformPoint(center), radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z)));
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;   // 0 = X, 1 = Y, 2 = Z axis

        internal override Shape WorldShape()
        {
            Vector3 s = Shape.Abs(transform.lossyScale);
            Vector3 axis = Vector3.zero;
            axis[direction] = 1f;
            float along = s[direction];
            float across = Mathf.Max(s[(direction + 1) % 3], s[(direction + 2) % 3]);
            float r = radius * across;
            float half = Mathf.Max(0f, height * along * 0.5f - r);
            Vector3 c = transform.TransformPoint(center);
            Vector3 offset = transform.rotation * axis * half;
            return Shape.Capsule(c - offset, c + offset, r);
        }
    }

    public class Rigidbody : Component
    {
    }

    // What an OnCollisionEnter receiver is told: the other collider and its object.
    public class Collision
    {
        internal Collision(Collider other) { collider = other; }

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }
}
