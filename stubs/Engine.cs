// Stand-in for the Unity engine, which is the host of these scripts and is not on these machines:
// the player loop, scene loading, instantiation, messages, time, prefs and logging. Engine is the
// host's side of it, which the example drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<(Action call, float time)> invokes = new List<(Action, float)>();
        static readonly List<(GameObject target, float time)> destroys = new List<(GameObject, float)>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static Scene active;
        static int pending = -1;
        static bool building;

        public static bool HasQuit { get; internal set; }

        /// <summary>
        /// Forgets every object, scene, pref, timer and the time scale, as a fresh start of the host.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in roots.ToList())
                Forget(go);
            roots.Clear();
            invokes.Clear();
            destroys.Clear();
            scenes.Clear();
            PlayerPrefs.prefs.Clear();
            Time.timeScale = 1;
            HasQuit = false;
            pending = -1;
        }

        /// <summary>
        /// Adds a scene to the build list; build makes its objects, as the scene file would hold them.
        /// </summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static void LoadFirstScene() => Load(0);

        /// <summary>
        /// Objects of the loaded scenes, active or not, parents before their children.
        /// </summary>
        public static List<GameObject> Objects()
        {
            var all = new List<GameObject>();
            void Walk(GameObject go)
            {
                all.Add(go);
                foreach (var child in go.transform.children)
                    Walk(child.gameObject);
            }
            foreach (var go in roots.Where(g => !g.asset))
                Walk(go);
            return all;
        }

        /// <summary>
        /// Takes the object out of the scene, as a prefab asset that Instantiate can copy.
        /// </summary>
        public static void MakePrefab(GameObject go)
        {
            go.asset = true;
        }

        /// <summary>
        /// One frame: Start where due, FixedUpdate and the move of Dynamic bodies while time runs,
        /// Update, LateUpdate, the Invokes that are due, the deferred destroys, then a requested
        /// scene load.
        /// </summary>
        public static void Frame()
        {
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Starts();
            if (Time.timeScale > 0)
            {
                Broadcast("FixedUpdate");
                foreach (var body in Working<Rigidbody2D>().Where(b => b.bodyType == RigidbodyType2D.Dynamic))
                {
                    body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                    body.transform.Rotate(0, 0, body.angularVelocity * Time.deltaTime);
                }
            }
            Broadcast("Update");
            Broadcast("LateUpdate");
            foreach (var (call, _) in Due(invokes, Time.deltaTime))
                call();
            foreach (var (target, _) in Due(destroys, Time.deltaTime))
                Kill(target);
            if (pending >= 0)
                Load(pending);
        }

        /// <summary>
        /// A and B collide: each side gets OnCollisionEnter2D with the other's collider. Nothing
        /// happens when either has no enabled solid collider.
        /// </summary>
        public static void Collide(GameObject a, GameObject b)
        {
            var colliderA = a.components.OfType<Collider2D>().FirstOrDefault(c => c.enabled && !c.isTrigger);
            var colliderB = b.components.OfType<Collider2D>().FirstOrDefault(c => c.enabled && !c.isTrigger);
            if (colliderA == null || colliderB == null)
                return;
            Starts();
            Deliver(a, "OnCollisionEnter2D", new Collision2D(colliderB));
            Deliver(b, "OnCollisionEnter2D", new Collision2D(colliderA));
        }

        /// <summary>
        /// An enabled trigger collider of A meets B: A gets OnTriggerEnter2D with B's collider.
        /// </summary>
        public static void Trigger(GameObject a, GameObject b)
        {
            var other = b.components.OfType<Collider2D>().FirstOrDefault(c => c.enabled);
            if (other == null || !a.components.OfType<Collider2D>().Any(c => c.enabled && c.isTrigger))
                return;
            Starts();
            Deliver(a, "OnTriggerEnter2D", other);
        }

        internal static bool InScene(GameObject go)
        {
            while (go.transform.parent is not null)
                go = go.transform.parent.gameObject;
            return !building && !go.asset && !go.destroyed;
        }

        internal static void Awaken(MonoBehaviour behaviour)
        {
            if (!behaviour.awake)
            {
                behaviour.awake = true;
                Send(behaviour, "Awake");
            }
            if (behaviour.enabled)
                Send(behaviour, "OnEnable");
        }

        /// <summary>
        /// An object and its active children become active (Awake the first time, then OnEnable)
        /// or inactive (OnDisable).
        /// </summary>
        internal static void Wake(GameObject go, bool on)
        {
            if (!InScene(go))
                return;
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (on)
                    Awaken(behaviour);
                else if (behaviour.enabled)
                    Send(behaviour, "OnDisable");
            }
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.active)
                    Wake(child.gameObject, on);
        }

        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            var key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return;
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                Debug.Log($"error: {e.InnerException.GetType().Name} in {key.Item1.Name}.{message}: {e.InnerException.Message}");
            }
        }

        internal static void Destroy(GameObject go, float t) => destroys.Add((go, t));

        internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var source = (original as Component)?.gameObject ?? (GameObject)(Object)original;
            var clone = Copy(source, null, map);
            clone.name = source.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (var pair in map.Where(p => p.Key is Component && p.Key is not Transform))
                for (var type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                            field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
            if (clone.active)
                Wake(clone, true);
            return (T)map[original];
        }

        /// <summary>
        /// Copies an object with its children and components; the map pairs each original with its
        /// copy so that references to the object's own parts point at the copy's parts.
        /// </summary>
        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, active = source.active };
            go.transform.parent = parent;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.rotation = source.transform.rotation;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var component in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType());
                copy.gameObject = go;
                go.components.Add(copy);
                map[component] = copy;
            }
            foreach (var child in source.transform.children)
                Copy(child.gameObject, go.transform, map);
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var copy))
                return copy;
            if (value is Array array)
            {
                var copied = (Array)array.Clone();
                for (int i = 0; i < copied.Length; i++)
                    copied.SetValue(Remap(copied.GetValue(i), map), i);
                return copied;
            }
            return value;
        }

        /// <summary>
        /// Components of type T on active objects of the loaded scenes; a behaviour must also be
        /// enabled.
        /// </summary>
        internal static IEnumerable<T> Working<T>() =>
            Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>()
                .Where(c => c is not Behaviour b || b.enabled).ToList();

        static void Starts()
        {
            foreach (var behaviour in Working<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
        }

        static void Broadcast(string message)
        {
            foreach (var behaviour in Working<MonoBehaviour>())
                if (behaviour != null && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    Send(behaviour, message);
        }

        static void Deliver(GameObject go, string message, object argument)
        {
            if (go.activeInHierarchy)
                foreach (var behaviour in go.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList())
                    Send(behaviour, message, argument);
        }

        /// <summary>
        /// Counts down the timers by dt and takes out those that are due, in the order they were set.
        /// </summary>
        static List<(TItem, float)> Due<TItem>(List<(TItem, float)> timers, float dt)
        {
            for (int i = 0; i < timers.Count; i++)
                timers[i] = (timers[i].Item1, timers[i].Item2 - dt);
            var due = timers.Where(t => t.Item2 <= 1e-5f).ToList();
            timers.RemoveAll(t => t.Item2 <= 1e-5f);
            return due;
        }

        /// <summary>
        /// Destroys an object and its children: OnDestroy on each awake script, then the null rule.
        /// </summary>
        static void Kill(GameObject go)
        {
            if (go.destroyed)
                return;
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().Where(b => b.awake).ToList())
                Send(behaviour, "OnDestroy");
            foreach (var child in go.transform.children.ToList())
                Kill(child.gameObject);
            Forget(go);
            go.transform.parent?.children.Remove(go.transform);
            roots.Remove(go);
        }

        static void Forget(GameObject go)
        {
            go.destroyed = true;
            foreach (var component in go.components)
                component.destroyed = true;
            foreach (var child in go.transform.children)
                Forget(child.gameObject);
        }

        internal static void RequestLoad(int index, string name)
        {
            if (index < 0 || index >= scenes.Count)
                Debug.Log($"error: scene '{name}' couldn't be loaded: it is not in the build list");
            else
                pending = index;
        }

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        /// <summary>
        /// Removes the objects of the old scene but those kept by DontDestroyOnLoad, builds the new
        /// one, then wakes its active objects.
        /// </summary>
        static void Load(int index)
        {
            pending = -1;
            foreach (var go in roots.Where(g => !g.kept && !g.asset).ToList())
                Kill(go);
            foreach (var go in roots.Where(g => g.asset).ToList())
                Forget(go);
            roots.RemoveAll(g => g.destroyed);
            active = new Scene { name = scenes[index].name, buildIndex = index };
            int kept = roots.Count;
            building = true;
            scenes[index].build();
            building = false;
            foreach (var go in roots.Skip(kept).ToList())
                if (go.active)
                    Wake(go, true);
            Debug.Log($"scene {active.name} loaded");
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;

        /// <summary>
        /// One physics step a frame, of 1/60 s.
        /// </summary>
        public static float fixedDeltaTime = 1f / 60f;
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> prefs = new Dictionary<string, int>();
        public static int GetInt(string key) => prefs.TryGetValue(key, out var value) ? value : 0;
        public static void SetInt(string key, int value) => prefs[key] = value;
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.HasQuit = true;
            Debug.Log("application quits");
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    /// <summary>
    /// Both loads take effect at the end of the current frame.
    /// </summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() => Engine.active;
        public static void LoadScene(string name) => Engine.RequestLoad(Engine.SceneIndex(name), name);
        public static void LoadScene(int index) => Engine.RequestLoad(index, "#" + index);
        public static void LoadSceneAsync(string name) => LoadScene(name);
    }
}
