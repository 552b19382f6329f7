// A plain stand-in for the Unity engine, which can't be had here. Host is the host's part, not
// Unity API: it registers scenes and resources, builds prefabs, runs frames, presses keys and the
// mouse on a 1920 x 1080 screen, and declares the project's layer names, for the example and the
// tests.
// Time, Input, Screen, Application, Resources, Debug and Cursor stand in for Unity's own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>One frame of simulated time.</summary>
        public const float FRAME = 1f / 60f;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        private static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static List<(Object target, double time)> destroys = new List<(Object, double)>();
        private static Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        private static string pendingScene;
        private static int building;
        private static bool endOfFrame;

        /// <summary>Frames run since the reset.</summary>
        public static int frame { get; private set; }

        /// <summary>Set by Application.Quit: the host's run ends.</summary>
        public static bool quit { get; internal set; }

        /// <summary>Exceptions that scripts threw (each is written to standard error, as Unity logs them).</summary>
        public static int errors { get; private set; }

        #region Setup---------------------------------------------------

        /// <summary>Drops every object, scene, resource, coroutine and input, and restarts time.</summary>
        public static void Reset()
        {
            objects.ForEach(item => { item.destroyed = true; item.components.ForEach(component => component.destroyed = true); });
            objects.Clear();
            coroutines.Clear();
            resources.Clear();
            scenes.Clear();
            destroys.Clear();
            pendingScene = null;
            frame = 0;
            errors = 0;
            quit = false;
            Time.Reset();
            Input.EndFrame();
            Input.mousePosition = Vector3.zero;
            Screen.width = 1920;
            Screen.height = 1080;
            LayerMask.declared.Clear();
            SceneManager.sceneLoaded = null;
            EventSystem.current = null;
            Cursor.visible = true;
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void RegisterResource(string name, Object asset) => resources[name] = asset;

        /// <summary>A root object kept out of the running scene; what is put under it is not woken.</summary>
        public static GameObject Prefab(string name)
        {
            var root = new GameObject(name);
            root.prefab = true;
            return root;
        }

        /// <summary>Sets a field as the inspector would, private [SerializeField] ones too.</summary>
        public static void Set(object target, string field, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo found = type.GetField(field, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (found != null)
                {
                    found.SetValue(target, value);
                    return;
                }
            }
            throw new ArgumentException($"{target.GetType().Name} has no field '{field}'");
        }

        public static void DeclareLayer(string name, int layer) => LayerMask.declared[name] = layer;

        /// <summary>How long a particle system stays alive once it plays.</summary>
        public static void SetDuration(ParticleSystem system, float seconds) => system.duration = seconds;

        #endregion-----------------------------------------------------

        #region Running-------------------------------------------------

        public static void Wait(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds / FRAME) && !quit; i++)
            {
                Frame();
            }
        }

        /// <summary>Presses the key for one frame and releases it on the next.</summary>
        public static void Key(KeyCode key)
        {
            Input.keysDown.Add(key);
            Frame();
            Input.keysUp.Add(key);
            Frame();
        }

        /// <summary>Presses a mouse button (0 left, 1 right) on a screen point and releases it on the next frame.</summary>
        public static void Click(Vector2 point, int button)
        {
            Input.mousePosition = point;
            Input.buttonsDown[button] = true;
            Frame();
            Input.buttonsUp[button] = true;
            Frame();
        }

        public static void Hover(Vector2 point)
        {
            Input.mousePosition = point;
            Frame();
        }

        /// <summary>The first active object of the running scene with that name, or null.</summary>
        public static GameObject Find(string name) => Live<Transform>().Find(item => item.name == name)?.gameObject;

        /// <summary>Where an object shows on the screen: a UI rectangle's centre, else the main camera's projection.</summary>
        public static Vector2 ScreenPoint(GameObject target) =>
            target.transform is RectTransform rect ? rect.position : Camera.main.WorldToScreenPoint(target.transform.position);

        /// <summary>One frame, in Unity's order.</summary>
        public static void Frame()
        {
            frame++;
            Time.Advance();
            if (pendingScene != null)
            {
                LoadScene();
            }
            foreach (MonoBehaviour item in Live<MonoBehaviour>())
            {
                if (item.awoken && item.enabled && !item.started)
                {
                    item.started = true;
                    Send(item, "Start");
                }
            }
            // FixedUpdate and the physics step run exactly once per frame whenever time moves. In
            // Unity they run at their own fixed timestep, zero or more times per frame.
            if (Time.deltaTime > 0)
            {
                Phase("FixedUpdate");
                Physics.Step();
            }
            EventSystem.current?.Process();
            Phase("Update");
            RunCoroutines(false);
            Phase("LateUpdate");
            // Agents move only here, one Step each, after LateUpdate.
            Live<NavMeshAgent>().ForEach(agent => agent.Step());
            RunCoroutines(true);
            foreach (var item in destroys.Where(item => item.time <= Time.now).ToList())
            {
                destroys.Remove(item);
                DestroyNow(item.target);
            }
            Input.EndFrame();
        }

        private static void Phase(string message)
        {
            foreach (MonoBehaviour item in Live<MonoBehaviour>())
            {
                if (item.started && item.enabled && item && item.gameObject.activeInHierarchy)
                {
                    Send(item, message);
                }
            }
        }

        internal static void LoadSceneAsync(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                throw new ArgumentException($"Scene '{name}' is not registered with the host");
            }
            // The scene is not loaded over several frames as in Unity. It is built whole at the
            // start of the next Frame call, before any Start or Update.
            pendingScene = name;
        }

        private static void LoadScene()
        {
            string name = pendingScene;
            pendingScene = null;
            Roots().Where(root => !root.kept).ToList().ForEach(DestroyNow);
            building++;
            scenes[name]();
            building--;
            Roots().Where(root => !root.kept).ToList().ForEach(Wake);
            SceneManager.sceneLoaded?.Invoke(new Scene(name), LoadSceneMode.Single);
        }

        #endregion-----------------------------------------------------

        #region Objects-------------------------------------------------

        private static List<GameObject> Roots() =>
            objects.Where(item => item.transform.parent == null && !item.prefab).ToList();

        private static bool InScene(GameObject item)
        {
            Transform root = item.transform;
            while (root.parent != null)
            {
                root = root.parent;
            }
            return !root.gameObject.prefab;
        }

        /// <summary>The object and everything under it, depth first; with activeOnly, inactive branches are left out.</summary>
        internal static List<GameObject> Tree(GameObject top, bool activeOnly = false)
        {
            var result = new List<GameObject>();
            void Visit(GameObject item)
            {
                if (activeOnly && !item.activeSelf)
                {
                    return;
                }
                result.Add(item);
                item.transform.children.ForEach(child => Visit(child.gameObject));
            }
            Visit(top);
            return result;
        }

        /// <summary>Components of the running scene's active objects, in hierarchy order.</summary>
        internal static List<T> Live<T>()
        {
            var result = new List<T>();
            foreach (GameObject root in Roots())
            {
                foreach (GameObject item in Tree(root, true))
                {
                    result.AddRange(item.components.OfType<T>());
                }
            }
            return result;
        }

        internal static Component Add(GameObject target, Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!target.components.Exists(required.type.IsInstanceOfType))
                {
                    Add(target, required.type);
                }
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.owner = target;
            if (component is RectTransform rect)
            {
                Transform old = target.transform;
                rect.currentLocalPosition = old.currentLocalPosition;
                rect.currentLocalRotation = old.currentLocalRotation;
                rect.currentParent = old.currentParent;
                rect.children = old.children;
                rect.children.ForEach(child => child.currentParent = rect);
                old.currentParent?.children.Insert(old.currentParent.children.IndexOf(old), rect);
                old.currentParent?.children.Remove(old);
                target.components[0] = rect;
                return rect;
            }
            target.components.Add(component);
            if (building == 0 && InScene(target) && target.activeInHierarchy)
            {
                WakeComponent(component);
            }
            return component;
        }

        /// <summary>Awake (first time) and OnEnable for everything active under the object, in the running scene.</summary>
        internal static void Wake(GameObject top)
        {
            if (building > 0 || !InScene(top) || !top.activeInHierarchy)
            {
                return;
            }
            foreach (GameObject item in Tree(top, true))
            {
                foreach (Component component in item.components.ToArray())
                {
                    WakeComponent(component);
                }
            }
        }

        private static void WakeComponent(Component component)
        {
            if (component.destroyed)
            {
                return;
            }
            bool first = !component.awoken;
            component.awoken = true;
            component.OnActivated();
            if (component is MonoBehaviour behaviour)
            {
                if (first)
                {
                    Send(behaviour, "Awake");
                }
                if (behaviour.enabled && behaviour && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, "OnEnable");
                }
            }
        }

        internal static T Check<T>(T target) where T : Object
        {
            if (target.destroyed)
            {
                throw new MissingReferenceException($"The object '{target.name}' has been destroyed but a script still reaches into it");
            }
            return target;
        }

        internal static void Keep(Object target)
        {
            Transform root = (target as GameObject)?.transform ?? ((Component)target).transform;
            while (root.parent != null)
            {
                root = root.parent;
            }
            root.gameObject.kept = true;
        }

        internal static void Destroy(Object target, float delay)
        {
            if (target)
            {
                destroys.Add((target, Time.now + delay));
            }
        }

        private static void DestroyNow(Object target)
        {
            if (!target)
            {
                return;
            }
            if (target is Component component)
            {
                component.owner.components.Remove(component);
                coroutines.ForEach(item => item.done |= item.owner == component);
                component.destroyed = true;
                return;
            }
            var top = (GameObject)target;
            StopCoroutines(top);
            foreach (GameObject item in Tree(top))
            {
                // Only OnDestroy is sent to awoken behaviours here. Unity also sends OnDisable
                // first to those that were enabled and active.
                foreach (MonoBehaviour behaviour in item.components.OfType<MonoBehaviour>().Where(behaviour => behaviour.awoken))
                {
                    Send(behaviour, "OnDestroy");
                }
                item.components.ForEach(part => part.destroyed = true);
                item.destroyed = true;
                objects.Remove(item);
            }
            top.transform.parent?.children.Remove(top.transform);
        }

        /// <summary>Copies the whole hierarchy as Unity's Instantiate does, then wakes the copy.</summary>
        internal static T Copy<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.Where(pair => pair.Key is Component && !(pair.Key is Transform)).ToList())
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            // With a parent, any position or rotation argument is ignored and the source's local
            // position and rotation are kept. Unity places the copy at the given world position
            // and rotation.
            if (parent != null)
            {
                copy.transform.currentParent = parent;
                parent.children.Add(copy.transform);
            }
            else
            {
                copy.transform.position = position ?? source.transform.position;
                copy.transform.rotation = rotation ?? source.transform.rotation;
            }
            Wake(copy);
            return (T)map[original];
        }

        private static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActiveFlag(source.activeSelf);
            if (source.transform is RectTransform sourceRect)
            {
                copy.AddComponent<RectTransform>().sizeDelta = sourceRect.sizeDelta;
            }
            copy.transform.currentLocalPosition = source.transform.currentLocalPosition;
            copy.transform.currentLocalRotation = source.transform.currentLocalRotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Skip(1))
            {
                var part = (Component)Activator.CreateInstance(component.GetType(), true);
                part.owner = copy;
                copy.components.Add(part);
                map[component] = part;
            }
            foreach (Transform child in source.transform.children)
            {
                Transform childCopy = Clone(child.gameObject, map).transform;
                childCopy.currentParent = copy.transform;
                copy.transform.children.Add(childCopy);
            }
            return copy;
        }

        /// <summary>What Unity serialises: public and [SerializeField] fields (the engine's own state too), not delegates.</summary>
        private static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                bool engine = type.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute)) || field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType)
                        || !(engine || field.IsPublic || field.IsDefined(typeof(SerializeField))))
                    {
                        continue;
                    }
                    field.SetValue(target, CopyValue(field.GetValue(source), map));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object item)
            {
                return map.TryGetValue(item, out Object copy) ? copy : item;
            }
            if (value is Array array)
            {
                Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    result.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return result;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object element in list)
                {
                    result.Add(CopyValue(element, map));
                }
                return result;
            }
            return value;
        }

        #endregion-----------------------------------------------------

        #region Messages and coroutines---------------------------------

        /// <summary>A message method by name on the most derived type that has one, private or public.</summary>
        internal static MethodInfo Message(Type type, string name, int arguments)
        {
            if (!messages.TryGetValue((type, name, arguments), out MethodInfo found))
            {
                for (Type item = type; found == null && item != typeof(MonoBehaviour); item = item.BaseType)
                {
                    found = item.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(method => method.Name == name && method.GetParameters().Length == arguments);
                }
                messages[(type, name, arguments)] = found;
            }
            return found;
        }

        internal static void Send(MonoBehaviour target, string name, params object[] arguments)
        {
            MethodInfo method = Message(target.GetType(), name, arguments.Length);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, arguments);
            }
            catch (TargetInvocationException exception)
            {
                Fail(exception.InnerException);
            }
        }

        internal static void Fail(Exception exception)
        {
            errors++;
            Console.Error.WriteLine(exception);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner };
            coroutine.stack.Push(routine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(GameObject top)
        {
            List<GameObject> tree = Tree(top);
            coroutines.ForEach(item => item.done |= tree.Contains(item.owner.owner));
        }

        /// <summary>Runs the coroutine to its next yield; a yielded iterator runs nested, at once.</summary>
        private static void Step(Coroutine coroutine)
        {
            while (!coroutine.done)
            {
                IEnumerator top = coroutine.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception exception)
                {
                    Fail(exception);
                    coroutine.done = true;
                    return;
                }
                if (!more)
                {
                    coroutine.stack.Pop();
                    coroutine.done |= coroutine.stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    coroutine.stack.Push(nested);
                    continue;
                }
                coroutine.wait = top.Current;
                coroutine.waitFrom = top.Current is WaitForSecondsRealtime ? Time.unscaledNow : Time.now;
                coroutine.waitFrame = frame;
                coroutine.waitAtEnd = endOfFrame;
                return;
            }
        }

        private static bool Ready(Coroutine coroutine)
        {
            switch (coroutine.wait)
            {
                // End-of-frame waits run only in the RunCoroutines(true) pass after agents step.
                // If the wait was yielded during that same pass, it resumes at the next frame's
                // end.
                case WaitForEndOfFrame _:
                    return endOfFrame && (frame > coroutine.waitFrame || !coroutine.waitAtEnd);
                case WaitForSeconds seconds:
                    // The 1e-6 slack lets waits that are whole multiples of FRAME finish on time
                    // despite float rounding. For example, 0.5 s resumes after 30 frames.
                    return !endOfFrame && Time.now >= coroutine.waitFrom + seconds.seconds - 1e-6;
                case WaitForSecondsRealtime seconds:
                    return !endOfFrame && Time.unscaledNow >= coroutine.waitFrom + seconds.seconds - 1e-6;
                case Coroutine other:
                    return !endOfFrame && other.done;
                default:
                    return !endOfFrame && frame > coroutine.waitFrame;
            }
        }

        private static void RunCoroutines(bool atEndOfFrame)
        {
            endOfFrame = atEndOfFrame;
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                coroutine.done |= !coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy;
                if (!coroutine.done && Ready(coroutine))
                {
                    Step(coroutine);
                }
            }
            coroutines.RemoveAll(item => item.done);
            endOfFrame = false;
        }

        #endregion-----------------------------------------------------
    }

    public static class Time
    {
        internal static double now;
        internal static double unscaledNow;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }

        internal static void Reset()
        {
            now = unscaledNow = 0;
            timeScale = 1f;
            deltaTime = 0;
        }

        /// <summary>
        /// Each frame is exactly Host.FRAME (1/60 s) of unscaled time, and deltaTime is that times
        /// timeScale. Unity measures real frame time instead. With timeScale 0, deltaTime is 0, so
        /// FixedUpdate and agents pause.
        /// </summary>
        internal static void Advance()
        {
            deltaTime = Host.FRAME * timeScale;
            unscaledNow += Host.FRAME;
            now += deltaTime;
        }
    }

    public enum KeyCode
    {
        Escape = 27,
        Alpha1 = 49,
        L = 108,
        Q = 113,
    }

    public static class Input
    {
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static bool[] buttonsDown = new bool[3];
        internal static bool[] buttonsUp = new bool[3];

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttonsDown[button];
        public static bool GetMouseButtonUp(int button) => buttonsUp[button];

        internal static void EndFrame()
        {
            keysDown.Clear();
            keysUp.Clear();
            Array.Clear(buttonsDown);
            Array.Clear(buttonsUp);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed size that only the host changes (Reset sets 1920 x 1080). Unity reports the real
        /// window.
        /// </summary>
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public static class Application
    {
        /// <summary>
        /// Only raises Host.quit, which ends Host.Wait's loop early. Frames still run if Frame, Key
        /// or Click is called, unlike a real quit.
        /// </summary>
        public static void Quit() => Host.quit = true;
    }

    public static class Resources
    {
        /// <summary>
        /// Only assets given to Host.RegisterResource under exactly this path are found. Anything
        /// else gives null.
        /// </summary>
        public static Object Load(string path) => Host.resources.TryGetValue(path, out Object asset) ? asset : null;
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard output, not to Unity's console or log file.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        private static Texture2D currentTexture;

        public static bool visible { get; set; } = true;

        /// <summary>
        /// Only stores the texture, and the hotspot and mode are ignored. Nothing on screen
        /// changes, unlike Unity, which sets the system cursor.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => currentTexture = texture;
    }
}
