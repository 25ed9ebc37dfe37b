// Stand-in for Unity's physics (not the engine, no real solver): colliders, layers, raycasts, rigidbodies that fall
// and rest, triggers, collisions and the CharacterController.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>
        /// Only Unity's built-in layer names are known. A user layer's name gives -1 from
        /// NameToLayer and adds nothing to GetMask, where Unity would look it up in the project's
        /// layer settings.
        /// </summary>
        internal static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
        int mask;

        public int value { get { return mask; } set { mask = value; } }
        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }

        public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName); }
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) m |= 1 << layer;
            }
            return m;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        Vector3 dir;
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            dir = direction.normalized;
        }
        public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Transform transform
        {
            get
            {
                if (collider == null) return null;
                Rigidbody body = collider.attachedRigidbody;
                return body != null ? body.transform : collider.transform;
            }
        }
    }

    // A world shape: a sphere, or an axis-aligned box.
    internal struct Shape
    {
        public bool sphere;
        public Vector3 center, half;
        public float radius;

        public bool Contains(Vector3 p)
        {
            if (sphere) return (p - center).sqrMagnitude < radius * radius;
            Vector3 d = p - center;
            return Mathf.Abs(d.x) < half.x && Mathf.Abs(d.y) < half.y && Mathf.Abs(d.z) < half.z;
        }

        // How far to move this shape to get it out of the other (zero when they don't overlap).
        public Vector3 Push(Shape other, float margin = 0)
        {
            if (sphere && other.sphere)
            {
                Vector3 d = center - other.center;
                float depth = radius + other.radius + margin - d.magnitude;
                if (depth <= 0) return Vector3.zero;
                return (d.sqrMagnitude > 1e-12f ? d.normalized : Vector3.up) * depth;
            }
            if (!sphere && other.sphere)
            {
                Vector3 back = other.Push(this, margin);
                return new Vector3(-back.x, -back.y, -back.z);
            }
            if (sphere)
            {
                Vector3 min = other.center - other.half, max = other.center + other.half;
                Vector3 closest = new Vector3(Mathf.Clamp(center.x, min.x, max.x), Mathf.Clamp(center.y, min.y, max.y), Mathf.Clamp(center.z, min.z, max.z));
                Vector3 d = center - closest;
                float dist = d.magnitude;
                if (dist > 1e-6f) return dist >= radius + margin ? Vector3.zero : d / dist * (radius + margin - dist);
                return AxisPush(center - other.center, other.half + new Vector3(radius, radius, radius), margin);
            }
            return AxisPush(center - other.center, half + other.half, margin);
        }

        static Vector3 AxisPush(Vector3 d, Vector3 reach, float margin)
        {
            float dx = reach.x + margin - Mathf.Abs(d.x), dy = reach.y + margin - Mathf.Abs(d.y), dz = reach.z + margin - Mathf.Abs(d.z);
            if (dx <= 0 || dy <= 0 || dz <= 0) return Vector3.zero;
            if (dy <= dx && dy <= dz) return new Vector3(0, d.y < 0 ? -dy : dy, 0);
            if (dx <= dz) return new Vector3(d.x < 0 ? -dx : dx, 0, 0);
            return new Vector3(0, 0, d.z < 0 ? -dz : dz);
        }

        public bool Raycast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = 0;
            normal = Vector3.zero;
            if (sphere)
            {
                Vector3 oc = origin - center;
                float b = Vector3.Dot(oc, dir), c = oc.sqrMagnitude - radius * radius;
                float disc = b * b - c;
                if (disc < 0) return false;
                distance = -b - Mathf.Sqrt(disc);
                if (distance < 0) return false;
                normal = (origin + dir * distance - center).normalized;
                return true;
            }
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z;
                float d = i == 0 ? dir.x : i == 1 ? dir.y : dir.z;
                float c = i == 0 ? center.x : i == 1 ? center.y : center.z;
                float h = i == 0 ? half.x : i == 1 ? half.y : half.z;
                if (Mathf.Abs(d) < 1e-9f)
                {
                    if (o < c - h || o > c + h) return false;
                    continue;
                }
                float t1 = (c - h - o) / d, t2 = (c + h - o) / d;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tMin) { tMin = t1; axis = i; }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return false;
            }
            if (axis < 0 || tMin < 0) return false;
            distance = tMin;
            float sign = -Mathf.Sign(axis == 0 ? dir.x : axis == 1 ? dir.y : dir.z);
            normal = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
            return true;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal virtual Shape WorldShape() { return new Shape { center = transform.position, half = Vector3.zero }; }
        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        /// <summary>
        /// The box stays axis-aligned: its center follows the transform but its rotation is
        /// ignored. A rotated BoxCollider therefore collides and is hit by rays as an unrotated one
        /// would be, unlike in Unity.
        /// </summary>
        internal override Shape WorldShape()
        {
            Vector3 s = Vector3.Scale(size, transform.lossyScale);
            return new Shape { center = transform.TransformPoint(center), half = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)) * 0.5f };
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Shape WorldShape()
        {
            Vector3 s = transform.lossyScale;
            float scale = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            return new Shape { sphere = true, center = transform.TransformPoint(center), radius = radius * scale };
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Vector3 normal { get; internal set; }
        public Vector3 moveDirection { get; internal set; }
    }

    public class CharacterController : Collider
    {
        float fallSpeed;
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }

        /// <summary>
        /// The controller is a box rather than Unity's round-ended capsule, and it has no slope
        /// limit, step offset or skin width. For example, radius 0.5 and height 2 at unit scale
        /// give half extents 0.5, 1, 0.5, and the half height never drops below the radius.
        /// </summary>
        internal override Shape WorldShape()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
            return new Shape { center = transform.TransformPoint(center), half = new Vector3(r, Mathf.Max(height * 0.5f * Mathf.Abs(s.y), r), r) };
        }

        // Moves, stopping at the non-trigger colliders in the way.
        public void Move(Vector3 motion)
        {
            if (!Live) return;
            // The whole motion is applied at once and overlaps are resolved afterwards, rather
            // than swept along the path as in Unity. Each collider still overlapping is pushed out
            // of and reported through OnControllerColliderHit.
            transform.position += motion;
            isGrounded = false;
            foreach (Collider other in Physics.Solids())
            {
                if (other.gameObject == gameObject || Physics.Ignored(this, other)) continue;
                Vector3 push = WorldShape().Push(other.WorldShape());
                if (push == Vector3.zero) continue;
                transform.position += push;
                if (push.y > 0.5f * push.magnitude) isGrounded = true;
                Loop.Send(gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = other, normal = push.normalized, moveDirection = motion.normalized });
            }
            velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
        }

        public bool SimpleMove(Vector3 speed)
        {
            fallSpeed += Physics.gravity.y * Time.deltaTime;
            Move(new Vector3(speed.x, fallSpeed, speed.z) * Time.deltaTime);
            if (isGrounded) fallSpeed = 0;
            return isGrounded;
        }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        /// <summary>
        /// Only the position freeze flags have an effect in Physics.Step. Rotation is never
        /// simulated, so the rotation flags and angularVelocity change nothing.
        /// </summary>
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    /// <summary>
    /// This stub is empty and joins no bodies, so an object with it still falls and moves on its
    /// own, unlike with Unity's FixedJoint.
    /// </summary>
    public class FixedJoint : Component { }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> triggerPairs = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static List<Collider> All()
        {
            var list = new List<Collider>();
            foreach (GameObject go in Loop.objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider col && col.enabled) list.Add(col);
            return list;
        }
        internal static List<Collider> Solids() { return All().FindAll(c => !c.isTrigger); }
        internal static bool Ignored(Collider a, Collider b) { return ignored.Contains((a, b)) || ignored.Contains((b, a)); }

        public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
            if (ignore) ignored.Add((collider1, collider2));
            else
            {
                ignored.Remove((collider1, collider2));
                ignored.Remove((collider2, collider1));
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction) { return Cast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers, out _); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Cast(origin, direction, maxDistance, DefaultRaycastLayers, out _); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return Cast(origin, direction, maxDistance, layerMask, out _); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Cast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers, out hitInfo); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Cast(origin, direction, maxDistance, DefaultRaycastLayers, out hitInfo); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Cast(origin, direction, maxDistance, layerMask, out hitInfo); }
        public static bool Raycast(Ray ray) { return Cast(ray.origin, ray.direction, float.PositiveInfinity, DefaultRaycastLayers, out _); }
        public static bool Raycast(Ray ray, float maxDistance) { return Cast(ray.origin, ray.direction, maxDistance, DefaultRaycastLayers, out _); }
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) { return Cast(ray.origin, ray.direction, maxDistance, layerMask, out _); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Cast(ray.origin, ray.direction, float.PositiveInfinity, DefaultRaycastLayers, out hitInfo); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Cast(ray.origin, ray.direction, maxDistance, DefaultRaycastLayers, out hitInfo); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Cast(ray.origin, ray.direction, maxDistance, layerMask, out hitInfo); }

        // The nearest hit within the distance on the mask, triggers included, never a collider the ray starts inside.
        static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hitInfo)
        {
            hitInfo = default;
            if (direction.sqrMagnitude < 1e-12f) return false;
            Vector3 dir = direction.normalized;
            bool found = false;
            foreach (Collider c in All())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Shape shape = c.WorldShape();
                if (shape.Contains(origin)) continue;
                if (!shape.Raycast(origin, dir, out float distance, out Vector3 normal) || distance > maxDistance) continue;
                if (found && distance >= hitInfo.distance) continue;
                found = true;
                hitInfo = new RaycastHit { point = origin + dir * distance, normal = normal, distance = distance, collider = c };
            }
            return found;
        }

        public static bool CheckSphere(Vector3 position, float radius) { return CheckSphere(position, radius, DefaultRaycastLayers); }
        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            var sphere = new Shape { sphere = true, center = position, radius = radius };
            foreach (Collider c in All())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && sphere.Push(c.WorldShape()) != Vector3.zero) return true;
            return false;
        }

        static bool HasBody(Collider c) { return c is CharacterController || c.attachedRigidbody != null; }

        // One physics step: bodies fall and move, are pushed out of solid colliders, then the
        // collision and trigger messages are sent.
        internal static void Step(float dt)
        {
            List<Collider> all = All();
            var touching = new HashSet<(Collider, Collider)>();
            foreach (GameObject go in Loop.objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body == null || body.isKinematic) continue;
                Vector3 v = body.velocity;
                if (body.useGravity) v += gravity * dt;
                RigidbodyConstraints k = body.constraints;
                if ((k & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
                if ((k & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
                if ((k & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
                body.transform.position += v * dt;
                foreach (Collider own in all)
                {
                    if (own.isTrigger || own.attachedRigidbody != body) continue;
                    foreach (Collider other in all)
                    {
                        if (other.isTrigger || other.attachedRigidbody == body || Ignored(own, other)) continue;
                        Vector3 push = own.WorldShape().Push(other.WorldShape());
                        if ((k & RigidbodyConstraints.FreezePositionX) != 0) push.x = 0;
                        if ((k & RigidbodyConstraints.FreezePositionY) != 0) push.y = 0;
                        if ((k & RigidbodyConstraints.FreezePositionZ) != 0) push.z = 0;
                        if (push == Vector3.zero)
                        {
                            if (contacts.Contains((own, other)) && own.WorldShape().Push(other.WorldShape(), 0.01f) != Vector3.zero) touching.Add((own, other));
                            continue;
                        }
                        body.transform.position += push;
                        Vector3 n = push.normalized;
                        float into = Vector3.Dot(v, n);
                        // Only the part of the velocity heading into the surface is removed, so
                        // the body neither bounces nor loses speed to friction. Unity would apply
                        // the colliders' physic materials here.
                        if (into < 0) v -= n * into;
                        touching.Add((own, other));
                    }
                }
                body.velocity = v;
            }
            // Only OnCollisionEnter is sent; OnCollisionStay and OnCollisionExit, which Unity
            // sends, never are. A known contact still counts while the bodies are within 0.01 of
            // each other, so a resting body does not enter again every step.
            foreach (var pair in touching)
                if (!contacts.Contains(pair))
                {
                    SendBoth(pair.Item1, "OnCollisionEnter", new Collision { collider = pair.Item2 });
                    SendBoth(pair.Item2, "OnCollisionEnter", new Collision { collider = pair.Item1 });
                }
            contacts = touching;

            all = All();
            var overlapping = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (!HasBody(a) && !HasBody(b)) continue;
                    Rigidbody ra = a.attachedRigidbody;
                    if (ra != null && ra == b.attachedRigidbody) continue;
                    if (a.WorldShape().Push(b.WorldShape()) == Vector3.zero) continue;
                    overlapping.Add(triggerPairs.Contains((b, a)) ? (b, a) : (a, b));
                }
            var before = triggerPairs;
            triggerPairs = overlapping;
            foreach (var pair in overlapping) Trigger(pair, before.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in before)
                if (!overlapping.Contains(pair) && pair.Item1.Live && pair.Item2.Live) Trigger(pair, "OnTriggerExit");
        }

        static void Trigger((Collider, Collider) pair, string message)
        {
            if (!pair.Item1.Live || !pair.Item2.Live) return;
            SendBoth(pair.Item1, message, pair.Item2);
            if (pair.Item2.Live && pair.Item1.Live) SendBoth(pair.Item2, message, pair.Item1);
        }

        // To the collider's object and to the object of the Rigidbody it belongs to.
        static void SendBoth(Collider self, string message, object arg)
        {
            GameObject own = self.gameObject;
            Rigidbody body = self.attachedRigidbody;
            Loop.Send(own, message, arg);
            if (body != null && body.gameObject != own) Loop.Send(body.gameObject, message, arg);
        }

        internal static void Reset()
        {
            ignored.Clear();
            triggerPairs.Clear();
            contacts.Clear();
        }
    }
}
