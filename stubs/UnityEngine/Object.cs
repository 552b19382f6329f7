// A plain stand-in for the Unity engine, which can't be had here: objects, game objects,
// components, transforms and coroutines. The frame loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped here, unlike Unity's attribute, which keeps it in a header
        /// field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// Both limits are dropped here, unlike Unity's attribute, which keeps them in its min and
        /// max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        /// <summary>
        /// The item name is dropped here, unlike Unity's attribute, which keeps it in a menuItem
        /// field.
        /// </summary>
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type type;

        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string currentName;

        public string name
        {
            get { return this is Component component ? component.gameObject.name : currentName; }
            set { if (this is Component component) component.gameObject.name = value; else currentName = value; }
        }

        /// <summary>A destroyed object counts as null, as in Unity.</summary>
        public static implicit operator bool(Object exists) => !(exists is null) && !exists.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj) => Host.Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Host.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object target) => Host.Keep(target);
        public static T FindObjectOfType<T>() where T : Object => Host.Live<T>().FirstOrDefault();

        public static T Instantiate<T>(T original) where T : Object => Host.Copy(original, null, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Host.Copy(original, position, rotation, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            Host.Copy(original, null, null, parent);
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        /// <summary>Built as a prefab: kept out of the running scene.</summary>
        [NonSerialized] internal bool prefab;
        /// <summary>Marked by DontDestroyOnLoad.</summary>
        [NonSerialized] internal bool kept;
        private bool currentActive = true;

        public string tag = "Untagged";
        /// <summary>
        /// Any int is accepted here, while Unity keeps a game object's layer between 0 and 31 and
        /// reports other values as an error.
        /// </summary>
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            var first = new Transform();
            first.owner = this;
            components.Add(first);
            Host.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => currentActive;

        public bool activeInHierarchy =>
            currentActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (currentActive == value)
            {
                return;
            }
            currentActive = value;
            if (value)
            {
                Host.Wake(this);
            }
            else
            {
                Host.StopCoroutines(this);
            }
        }

        public bool CompareTag(string tag) => this.tag == tag;

        internal void SetActiveFlag(bool value) => currentActive = value;

        public T AddComponent<T>() where T : Component => (T)Host.Add(this, typeof(T));

        public T GetComponent<T>()
        {
            Host.Check(this);
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default;
        }

        /// <summary>Depth first, this object included.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            Host.Check(this);
            var result = new List<T>();
            foreach (GameObject item in Host.Tree(this))
            {
                foreach (Component component in item.components)
                {
                    if (component is T found)
                    {
                        result.Add(found);
                    }
                }
            }
            return result.ToArray();
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        /// <summary>Awake has been sent (for the engine's own components: first activation).</summary>
        [NonSerialized] internal bool awoken;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;

        public bool CompareTag(string tag) => owner.CompareTag(tag);
        public T GetComponent<T>() => Host.Check(this).owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => Host.Check(this).owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => Host.Check(this).owner.GetComponentsInChildren<T>();

        /// <summary>The engine's hook when the object becomes active in the running scene.</summary>
        internal virtual void OnActivated() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)Host.Message(GetType(), methodName, 0).Invoke(this, null));

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
            }
        }

        public void StopAllCoroutines() => Host.coroutines.ForEach(item => item.done |= item.owner == this);

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform currentParent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        internal Vector3 currentLocalPosition;
        internal Quaternion currentLocalRotation = Quaternion.identity;

        public Vector3 position
        {
            // Only the parents' rotation and position are applied, since this stub has no scale;
            // Unity's world position also includes the scale of each parent.
            get { return currentParent == null ? currentLocalPosition : currentParent.position + currentParent.rotation * currentLocalPosition; }
            set { currentLocalPosition = currentParent == null ? value : Quaternion.Inverse(currentParent.rotation) * (value - currentParent.position); }
        }

        public Quaternion rotation
        {
            get { return currentParent == null ? currentLocalRotation : currentParent.rotation * currentLocalRotation; }
            set { currentLocalRotation = currentParent == null ? value : Quaternion.Inverse(currentParent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return currentLocalRotation.eulerAngles; }
            set { currentLocalRotation = Quaternion.Euler(value); }
        }

        /// <summary>Setting it keeps the world pose, as in Unity.</summary>
        public Transform parent
        {
            get { return currentParent; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                currentParent?.children.Remove(this);
                currentParent = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);

        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.Self ? rotation * translation : translation;

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }
    }

    /// <summary>A UI transform: its position is the centre of a screen rectangle, in pixels.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        internal bool Contains(Vector2 point) =>
            Mathf.Abs(point.x - position.x) * 2 <= sizeDelta.x && Mathf.Abs(point.y - position.y) * 2 <= sizeDelta.y;
    }

    /// <summary>Thrown when a script reaches into an object that has been destroyed, as in Unity.</summary>
    public sealed class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal float seconds;

        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    /// <summary>A running coroutine: a stack of iterators (a yielded iterator runs nested) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double waitFrom;
        internal int waitFrame;
        internal bool waitAtEnd;
        internal bool done;
    }
}
