// Stand-in for the Unity engine: colliders, the character controller, rigidbodies and Physics queries (no simulation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, CollidedSides = 1, Above = 2, CollidedAbove = 2, Below = 4, CollidedBelow = 4 }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        /// <summary>
        /// A base collider here is a point at the transform; in Unity the bounds box encloses the
        /// collider's whole shape.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale);
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    // Moves by the asked motion (nothing blocks it) and keeps the velocity of the last move.
    public class CharacterController : Collider
    {
        public float height = 2, radius = 0.5f, slopeLimit = 45, stepOffset = 0.3f;
        public Vector3 center;
        public Vector3 velocity { get; private set; }
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), new Vector3(radius * 2, height, radius * 2)); } }
        public CollisionFlags Move(Vector3 motion)
        {
            // Unity's Move stops and slides at colliders and reports the touched sides in the
            // flags; here the flags are always None, so a test for Below never succeeds.
            transform.position += motion;
            velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
            return CollisionFlags.None;
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public Vector3 moveDirection { get; set; }
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
    }

    public struct LayerMask
    {
        int mask;
        public int value { get { return mask; } set { mask = value; } }
        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int i) { LayerMask m = new LayerMask(); m.mask = i; return m; }
    }

    // No physics world: the queries test the bounds of the enabled colliders of active scene objects.
    public static class Physics
    {
        // The nearest collider on the mask's layers that the ray enters within the distance (none that holds its origin).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 o = ray.origin, d = ray.direction;
            foreach (Object x in Object.FindObjectsOfType(typeof(Collider)))
            {
                Collider c = (Collider)x;
                Bounds b = c.bounds;
                float near = float.MinValue, far = distance;
                // The hit made below leaves normal at zero; Unity fills in the surface normal.
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && Slab(b.min.x, b.max.x, o.x, d.x, ref near, ref far)
                    && Slab(b.min.y, b.max.y, o.y, d.y, ref near, ref far) && Slab(b.min.z, b.max.z, o.z, d.z, ref near, ref far)
                    && near >= 0 && (hitInfo.collider == null || near < hitInfo.distance))
                    hitInfo = new RaycastHit { point = o + d * near, distance = near, collider = c };
            }
            return hitInfo.collider != null;
        }
        // Narrows the ray's span [near, far] to where it is between min and max on one axis.
        static bool Slab(float min, float max, float o, float d, ref float near, ref float far)
        {
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> l = new List<Collider>();
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
            {
                Collider c = (Collider)o;
                if (c.enabled && (c.ClosestPointOnBounds(position) - position).sqrMagnitude <= radius * radius) l.Add(c);
            }
            return l.ToArray();
        }
    }
}
