// Stand-in for Unity (UnityEngine): physics as spheres. Colliders are spheres (radius) at their transform; no simulation.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public float radius = 0.5f;
        public Rigidbody attachedRigidbody { get { return go.GetComponent<Rigidbody>(); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float height = 2;
    }

    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    // Always grounded; Move/SimpleMove move the transform.
    public class CharacterController : Collider
    {
        public float height = 2;
        public float slopeLimit = 45;
        public float stepOffset = 0.3f;
        public Vector3 center;
        public Vector3 velocity;
        public bool isGrounded { get { return true; } }
        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            velocity = motion / Time.deltaTime;
            return CollisionFlags.Below;
        }
        public bool SimpleMove(Vector3 speed)
        {
            speed.y = 0;
            Move(speed * Time.deltaTime);
            return true;
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    // Keeps its values; nothing is simulated.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1;
        public float drag;
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? force / (mode == ForceMode.Impulse ? mass : 1) : force * Time.fixedDeltaTime;
        }
    }

    public class ControllerColliderHit
    {
        public CharacterController controller;
        public Collider collider;
        public Vector3 point;
        public Vector3 normal;
        public Vector3 moveDirection;
        public float moveLength;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.GetComponent<Rigidbody>(); } }
    }

    // Made by the example when it says two objects meet: the other object and its collider.
    public class Collision
    {
        public Collider collider;
        public GameObject gameObject;
        public Vector3 relativeVelocity;
        public Collision(GameObject other)
        {
            gameObject = other;
            collider = other.GetComponent<Collider>();
        }
        public Transform transform { get { return gameObject.transform; } }
        public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.GetComponent<Rigidbody>(); } }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct LayerMask
    {
        // The stand-in's layer table (the game's layers are stand-in numbers).
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground", "Obstacle", "Player", "House", "Weapon" };
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { LayerMask m; m.value = v; return m; }
        public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(names, layerName); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0)
                {
                    m |= 1 << l;
                }
            }
            return m;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public const int AllLayers = ~0;
        public const int IgnoreRaycastLayer = 4;

        // Active, enabled colliders of live objects on the mask's layers.
        static List<Collider> Colliders(int layerMask)
        {
            List<Collider> r = new List<Collider>();
            foreach (GameObject g in Host.live)
            {
                if (!g.destroyed && g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                {
                    foreach (Component c in g.components)
                    {
                        if (c is Collider && ((Collider)c).enabled && !c.destroyed)
                        {
                            r.Add((Collider)c);
                        }
                    }
                }
            }
            return r;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }
        // Nearest sphere hit; a collider around the origin is not hit (as in Unity).
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Colliders(layerMask))
            {
                Vector3 m = origin - c.transform.position;
                float b = Vector3.Dot(m, d), cc = m.sqrMagnitude - c.radius * c.radius;
                float disc = b * b - cc;
                if (cc <= 0 || b > 0 || disc < 0)
                {
                    continue;
                }
                float t = -b - Mathf.Sqrt(disc);
                if (t <= best)
                {
                    best = t;
                    found = true;
                    hitInfo.collider = c;
                    hitInfo.distance = t;
                    hitInfo.point = origin + d * t;
                    hitInfo.normal = (hitInfo.point - c.transform.position).normalized;
                }
            }
            return found;
        }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Colliders(layerMask).FindAll(c => Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray();
        }
    }
}
