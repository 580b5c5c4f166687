// A plain stand-in for the engine: plain physics. Every collider is an axis-aligned box at its transform's world
// position, sized by abs(lossyScale). Rigidbodies move by their velocity; overlaps send trigger/collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Bounds bounds
        {
            get { Vector3 s = transform.lossyScale; return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))); }
        }
    }

    public class BoxCollider : Collider { }

    /// <summary>
    /// Bodies here only move by their velocity, with no gravity, mass or push-back, so solid boxes
    /// that meet get OnCollisionEnter but pass through each other, unlike Unity's rigidbodies,
    /// which fall by default and are pushed apart.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool freezeRotation;
    }

    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class ControllerColliderHit
    {
        public Vector3 normal, moveDirection, point;
        public GameObject gameObject;
        public Collider collider;
    }

    public struct ContactPoint { public Vector3 point; }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point, normal;
        public float distance;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }

        // Horizontal movement is free. Moving down stops on the top of the highest solid box (not of this
        // hierarchy) that the move would pass through; that lands the controller and sends OnControllerColliderHit.
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 from = transform.position, to = from + motion, e = bounds.extents;
            Collider floor = null;
            float top = float.NegativeInfinity;
            if (motion.y < 0)
                foreach (Collider c in FindObjectsOfType<Collider>())
                {
                    if (!c.enabled || c.isTrigger || c.transform.root == transform.root || Physics.Ignored(this, c)) continue;
                    Bounds b = c.bounds;
                    float t = b.max.y;
                    if (t > top && from.y - e.y >= t - 0.01f && to.y - e.y < t
                        && Math.Abs(to.x - b.center.x) < e.x + b.extents.x - 0.001f && Math.Abs(to.z - b.center.z) < e.z + b.extents.z - 0.001f)
                    { top = t; floor = c; }
                }
            if (floor != null) to.y = top + e.y;
            isGrounded = floor != null;
            transform.position = to;
            if (Time.deltaTime > 0) velocity = (to - from) / Time.deltaTime;
            if (floor != null)
                gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { normal = Vector3.up, moveDirection = motion.normalized,
                    point = new Vector3(to.x, top, to.z), gameObject = floor.gameObject, collider = floor }, SendMessageOptions.DontRequireReceiver);
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = -5; // all but layer 2
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static (Collider, Collider) Pair(Collider a, Collider b) { return a.id < b.id ? (a, b) : (b, a); }
        internal static bool Ignored(Collider a, Collider b) { return ignored.Contains(Pair(a, b)); }
        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) { if (ignore) ignored.Add(Pair(a, b)); else ignored.Remove(Pair(a, b)); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        // Nearest enabled collider on an active object in the mask; boxes containing the origin are skipped; triggers count.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            if (d == Vector3.zero) return false;
            float best = maxDistance;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                Vector3 lo = b.min, hi = b.max;
                float t0 = 0, t1 = best;
                int axis = -1;
                for (int i = 0; i < 3 && t0 <= t1; i++)
                {
                    float o = Get(origin, i), v = Get(d, i), l = Get(lo, i), h = Get(hi, i);
                    if (Math.Abs(v) < 1e-9f) { if (o < l || o > h) t1 = -1; continue; }
                    float a = (l - o) / v, z = (h - o) / v;
                    if (a > z) { float s = a; a = z; z = s; }
                    if (a > t0) { t0 = a; axis = i; }
                    if (z < t1) t1 = z;
                }
                if (axis < 0 || t0 > t1) continue;
                var n = Vector3.zero;
                if (axis == 0) n.x = -Math.Sign(d.x); else if (axis == 1) n.y = -Math.Sign(d.y); else n.z = -Math.Sign(d.z);
                best = t0;
                hitInfo = new RaycastHit { collider = c, point = origin + d * t0, normal = n, distance = t0 };
            }
            return hitInfo.collider != null;
        }

        static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

        // Overlap of two boxes on one axis (penetration), negative when apart.
        static float Pen(Bounds a, Bounds b, int i) { return Math.Min(Get(a.max, i), Get(b.max, i)) - Math.Max(Get(a.min, i), Get(b.min, i)); }

        // Moves rigidbodies in substeps of at most 0.1 units; after each, new overlaps send Enter and ended ones Exit;
        // at the end every trigger pair still touching gets Stay.
        internal static void Step(float dt)
        {
            Rigidbody[] rbs = Object.FindObjectsOfType<Rigidbody>();
            float far = 0;
            foreach (Rigidbody rb in rbs) far = Math.Max(far, rb.velocity.magnitude * dt);
            int n = Math.Max(1, (int)Math.Ceiling(far / 0.1f));
            for (int s = 0; s < n; s++)
            {
                foreach (Rigidbody rb in rbs) if (!Gone(rb) && rb.gameObject.activeInHierarchy) rb.transform.position += rb.velocity * (dt / n);
                Overlaps();
            }
            foreach (var p in touching) if (!Gone(p.Item1) && !Gone(p.Item2) && (p.Item1.isTrigger || p.Item2.isTrigger)) Send(p.Item1, p.Item2, "OnTriggerStay");
        }

        static void Overlaps()
        {
            Collider[] all = Array.FindAll(Object.FindObjectsOfType<Collider>(), c => !Gone(c));
            var box = new Bounds[all.Length];
            for (int i = 0; i < all.Length; i++) box[i] = all[i].bounds;
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
            {
                Collider a = all[i];
                if (!a.enabled || !(a is CharacterController || a.GetComponent<Rigidbody>() != null)) continue;
                for (int j = 0; j < all.Length; j++)
                {
                    Collider b = all[j];
                    if (i == j || !b.enabled || a.transform.root == b.transform.root) continue;
                    var p = Pair(a, b);
                    if (!ignored.Contains(p) && Pen(box[i], box[j], 0) > 0.001f && Pen(box[i], box[j], 1) > 0.001f && Pen(box[i], box[j], 2) > 0.001f) now.Add(p);
                }
            }
            HashSet<(Collider, Collider)> before = touching;
            touching = now;
            foreach (var p in now)
            {
                if (before.Contains(p)) continue;
                Collider a = p.Item1, b = p.Item2;
                if (a.isTrigger || b.isTrigger) { Send(a, b, "OnTriggerEnter"); continue; }
                Vector3 at = Mid(a.bounds, b.bounds);
                a.gameObject.SendMessage("OnCollisionEnter", Hit(b, at), SendMessageOptions.DontRequireReceiver);
                b.gameObject.SendMessage("OnCollisionEnter", Hit(a, at), SendMessageOptions.DontRequireReceiver);
            }
            // Exit is sent for trigger pairs only and nothing sends OnCollisionStay, so solid
            // pairs get just OnCollisionEnter, while Unity also sends OnCollisionStay and
            // OnCollisionExit.
            foreach (var p in before)
                if (!now.Contains(p) && !Gone(p.Item1) && !Gone(p.Item2) && (p.Item1.isTrigger || p.Item2.isTrigger)) Send(p.Item1, p.Item2, "OnTriggerExit");
        }

        // Destroyed, or queued for destruction this frame: takes no further part in the step.
        static bool Gone(Component c)
        {
            if (!c) return true;
            foreach (Object o in Engine.destroyQueue)
                for (Transform t = c.transform; t != null; t = t.par) if (o == c || o == t.gameObject) return true;
            return false;
        }

        // The centre of the boxes' overlap.
        static Vector3 Mid(Bounds a, Bounds b)
        {
            return new Vector3(Math.Max(a.min.x, b.min.x) + Math.Min(a.max.x, b.max.x), Math.Max(a.min.y, b.min.y) + Math.Min(a.max.y, b.max.y),
                Math.Max(a.min.z, b.min.z) + Math.Min(a.max.z, b.max.z)) * 0.5f;
        }

        static Collision Hit(Collider other, Vector3 at)
        {
            return new Collision { collider = other, gameObject = other.gameObject, contacts = new[] { new ContactPoint { point = at } } };
        }

        static void Send(Collider a, Collider b, string message)
        {
            a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
            b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
        }
    }
}
