// A plain stand-in for the Unity engine, which can't be had here: box colliders with trigger
// messages and raycasts, layers, and a perspective camera over the host's screen.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    /// <summary>A box around the object's pose (no scale); triggers pair by the boxes' world bounds.</summary>
    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 worldCenter => transform.position + transform.rotation * center;

        internal Vector3 extents
        {
            get
            {
                Quaternion turn = transform.rotation;
                Vector3 ax = turn * new Vector3(size.x / 2, 0, 0), ay = turn * new Vector3(0, size.y / 2, 0), az = turn * new Vector3(0, 0, size.z / 2);
                return new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            }
        }

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 gap = worldCenter - other.worldCenter, reach = extents + other.extents;
            return Mathf.Abs(gap.x) <= reach.x && Mathf.Abs(gap.y) <= reach.y && Mathf.Abs(gap.z) <= reach.z;
        }

        /// <summary>Distance along the ray to where it enters the box; a ray that starts inside does not hit.</summary>
        internal bool Raycast(Ray ray, out float distance)
        {
            Quaternion back = Quaternion.Inverse(transform.rotation);
            Vector3 origin = back * (ray.origin - worldCenter), direction = back * ray.direction;
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z }, h = { size.x / 2, size.y / 2, size.z / 2 };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (Mathf.Abs(o[i]) > h[i])
                    {
                        near = float.PositiveInfinity;
                    }
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                near = Mathf.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, Mathf.Max(t1, t2));
            }
            distance = near;
            return near <= far && near >= 0;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
        public float distance;
    }

    public struct LayerMask
    {
        /// <summary>Unity's built-in layers; the host declares the project's own.</summary>
        private static readonly Dictionary<string, int> builtIn = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
        };
        internal static Dictionary<string, int> declared = new Dictionary<string, int>();

        public int value;

        public static int NameToLayer(string layerName) =>
            builtIn.TryGetValue(layerName, out int layer) || declared.TryGetValue(layerName, out layer) ? layer : -1;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };
    }

    public static class Physics
    {
        /// <summary>Every layer but 2, "Ignore Raycast".</summary>
        public const int DefaultRaycastLayers = ~(1 << 2);

        private static HashSet<(BoxCollider, BoxCollider)> currentTouching = new HashSet<(BoxCollider, BoxCollider)>();

        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);

        /// <summary>The nearest box that the ray enters, triggers included.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (BoxCollider box in Host.Live<BoxCollider>())
            {
                if (box.enabled && (layerMask & (1 << box.gameObject.layer)) != 0 && box.Raycast(ray, out float distance)
                    && distance <= maxDistance && distance < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { point = ray.GetPoint(distance), collider = box, distance = distance };
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>The trigger pass: OnTriggerEnter once when two boxes (one a trigger) meet, OnTriggerExit when they part.</summary>
        internal static void Step()
        {
            List<BoxCollider> live = Host.Live<BoxCollider>().Where(box => box.enabled).ToList();
            var touching = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    // Any pair with at least one trigger qualifies here, while Unity sends trigger
                    // messages only when one of the two objects also has a Rigidbody.
                    if ((live[i].isTrigger || live[j].isTrigger) && live[i].gameObject != live[j].gameObject && live[i].Overlaps(live[j]))
                    {
                        touching.Add((live[i], live[j]));
                    }
                }
            }
            // Only entering and leaving are reported; Unity also sends OnTriggerStay on every
            // physics step while a pair keeps touching.
            var last = currentTouching;
            currentTouching = touching;
            foreach (var pair in touching.Where(pair => !last.Contains(pair)))
            {
                Notify(pair.Item1, pair.Item2, "OnTriggerEnter");
            }
            foreach (var pair in last.Where(pair => !touching.Contains(pair) && live.Contains(pair.Item1) && live.Contains(pair.Item2)))
            {
                Notify(pair.Item1, pair.Item2, "OnTriggerExit");
            }
        }

        private static void Notify(BoxCollider a, BoxCollider b, string message)
        {
            a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(item => Host.Send(item, message, b));
            b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(item => Host.Send(item, message, a));
        }
    }

    /// <summary>A perspective camera; one projection serves rays, screen points and world points.</summary>
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main => Host.Live<Camera>().Find(item => item.enabled && item.CompareTag("MainCamera"));

        public float aspect => (float)Screen.width / Screen.height;

        private Vector3 Direction(Vector3 screen)
        {
            float tan = System.MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector3((screen.x / Screen.width * 2 - 1) * tan * aspect, (screen.y / Screen.height * 2 - 1) * tan, 1);
        }

        /// <summary>
        /// The ray starts at the camera's own position, unlike Unity, whose ray starts on the
        /// camera's near clipping plane.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos) => new Ray(transform.position, transform.rotation * Direction(pos));

        /// <summary>z is the distance in front of the camera: at 0 this is the camera's own position.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * (Direction(position) * position.z);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tan = System.MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector3((local.x / (local.z * tan * aspect) + 1) / 2 * Screen.width, (local.y / (local.z * tan) + 1) / 2 * Screen.height, local.z);
        }
    }
}
