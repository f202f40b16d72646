// Stand-in for Unity (UnityEngine): physics as spheres. Colliders are spheres (radius) at their transform; rigidbodies fly, nothing collides.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Every collider, whatever its class, is treated as a sphere of its radius at its transform's
    /// position. Raycast solves the ray–sphere quadratic for the nearest entry point, and
    /// OverlapSphere compares centre distances with summed radii; both work over the list Colliders
    /// rebuilds from Host.live on each call. Unlike Unity, RaycastHit has no normal or transform,
    /// and Step pulls bodies down by a fixed 9.81 instead of Physics.gravity.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public float radius = 0.5f;
    }

    // Always grounded.
    public class CharacterController : Collider
    {
        public float height = 2;
        public bool isGrounded { get { return true; } }
    }

    // Unless kinematic, moves by its velocity under gravity after FixedUpdate; stops on the ground (y = 0).
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    // Made by the example when it says two objects meet: the other object and its collider.
    public class Collision
    {
        public Collider collider;
        public GameObject gameObject;
        public Collision(GameObject other)
        {
            gameObject = other;
            collider = other.GetComponent<Collider>();
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public struct LayerMask
    {
        // The stand-in's layer table (the game's layers are stand-in numbers).
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground", "Obstacle", "Player", "House", "Weapon" };
        public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(names, layerName); }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public const int AllLayers = ~0;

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
                }
            }
            return found;
        }

        // After FixedUpdate: each rigidbody's step.
        internal static void Step()
        {
            foreach (GameObject g in Host.live)
            {
                foreach (Component c in g.components)
                {
                    Rigidbody body = c as Rigidbody;
                    if (body != null && !body.isKinematic && !g.destroyed && g.activeInHierarchy)
                    {
                        body.velocity.y -= 9.81f * Time.fixedDeltaTime;
                        Vector3 p = g.transform.position + body.velocity * Time.fixedDeltaTime;
                        if (p.y <= 0)
                        {
                            p.y = 0;
                            body.velocity = Vector3.zero;
                        }
                        g.transform.position = p;
                    }
                }
            }
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Colliders(layerMask).FindAll(c => Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray();
        }
    }
}
