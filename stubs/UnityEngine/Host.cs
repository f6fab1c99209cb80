/*
 * Stand-in for the Unity engine, not Unity's own code: what the Unity player does around the
 * scripts, for example/ and the tests alone. Scenes are laid out by registered code, assets are
 * registered by path, and each frame runs Start, the mouse and key events, Update, the due
 * Invokes and coroutines, then the destroys and the scene load asked for during the frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        public static float framesPerSecond = 60;
        public static string playerPrefsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "connect-four", "PlayerPrefs.txt");
        public static string sceneName;

        internal static double time;
        internal static KeyCode key;
        internal static string nextScene;
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<GameObject> kept = new List<GameObject>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<string, Action> layouts = new Dictionary<string, Action>();
        static readonly List<Timer> timers = new List<Timer>();
        static GameObject clicked;

        class Timer
        {
            public MonoBehaviour behaviour;
            public string method;
            public IEnumerator routine;
            public double due;
            public float repeatRate;
        }

        /// <summary>
        /// The layout makes the scene's root objects with Make; their scripts wake once it is done.
        /// </summary>
        public static void AddScene(string name, Action layout)
        {
            layouts[name] = layout;
        }

        public static void AddAsset(string path, Object asset)
        {
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            assets[path] = asset;
        }

        /// <summary>
        /// A prefab asset: an object outside every scene, named after the path's last part.
        /// </summary>
        public static GameObject Prefab(string path)
        {
            GameObject prefab = new GameObject(path);
            AddAsset(path, prefab);
            return prefab;
        }

        /// <summary>
        /// An object under parent, or a root of the scene when parent is null.
        /// </summary>
        public static GameObject Make(string name, GameObject parent)
        {
            GameObject gameObject = new GameObject(name);
            if (parent == null)
            {
                scene.Add(gameObject);
            }
            else
            {
                gameObject.transform.Attach(parent.transform);
            }
            return gameObject;
        }

        public static T Add<T>(GameObject gameObject) where T : Component, new()
        {
            T component = new T();
            component.gameObject = gameObject;
            gameObject.components.Add(component);
            return component;
        }

        public static bool IsActive(GameObject gameObject)
        {
            return gameObject.activeInHierarchy;
        }

        /// <summary>
        /// The object at this path from a root, active or not.
        /// </summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            foreach (GameObject root in Roots())
            {
                Transform found = root.name != parts[0] ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                if (found != null)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        public static void Open(string name)
        {
            nextScene = name;
            LoadPending();
        }

        /// <summary>
        /// Presses and releases the mouse on the active object at path during the next frame, when
        /// it has an enabled collider.
        /// </summary>
        public static bool Click(string path)
        {
            GameObject target = GameObject.Find(path);
            if (target == null || target.collider == null || !target.collider.enabled)
            {
                return false;
            }
            clicked = target;
            return true;
        }

        /// <summary>
        /// Holds the key down during the next frame.
        /// </summary>
        public static void Press(KeyCode pressed)
        {
            key = pressed;
        }

        public static void Frame()
        {
            time += Time.deltaTime;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject root in Roots())
            {
                Collect(root, behaviours);
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && Running(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            if (clicked != null)
            {
                // All four mouse messages reach the clicked object in one frame, in this order. In
                // Unity they follow the pointer and the button, so entering, pressing, releasing
                // and leaving normally fall in separate frames.
                foreach (string message in new[] { "OnMouseEnter", "OnMouseDown", "OnMouseUp", "OnMouseExit" })
                {
                    foreach (Component component in clicked.components.ToArray())
                    {
                        if (component is MonoBehaviour && Running((MonoBehaviour)component))
                        {
                            Call((MonoBehaviour)component, message);
                        }
                    }
                }
                clicked = null;
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (Running(behaviour))
                {
                    Call(behaviour, "Update");
                }
            }
            // Timers end only when their script is destroyed. A coroutine on an object that has
            // been deactivated keeps running here, while Unity stops coroutines when their object
            // is deactivated.
            foreach (Timer timer in timers.ToArray())
            {
                do
                {
                    if (timer.behaviour.destroyed)
                    {
                        timers.Remove(timer);
                    }
                    else if (timer.due <= time)
                    {
                        Run(timer);
                    }
                }
                while (timer.routine == null && timer.due <= time && timers.Contains(timer));
            }
            key = KeyCode.None;
            foreach (Object target in destroyQueue.ToArray())
            {
                if (target is GameObject)
                {
                    GameObject gameObject = (GameObject)target;
                    if (gameObject.transform.parent != null)
                    {
                        gameObject.transform.parent.children.Remove(gameObject.transform);
                    }
                    scene.Remove(gameObject);
                    kept.Remove(gameObject);
                    MarkDestroyed(gameObject);
                }
                else
                {
                    ((Component)target).gameObject.components.Remove((Component)target);
                    target.destroyed = true;
                }
            }
            destroyQueue.Clear();
            LoadPending();
        }

        /// <summary>
        /// Destroys every object, drops timers and pending work, and rereads PlayerPrefs, as a new
        /// start of the player would.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject root in Roots())
            {
                MarkDestroyed(root);
            }
            scene.Clear();
            kept.Clear();
            timers.Clear();
            destroyQueue.Clear();
            nextScene = null;
            sceneName = null;
            clicked = null;
            key = KeyCode.None;
            time = 0;
            PlayerPrefs.values = null;
        }

        internal static List<GameObject> Roots()
        {
            List<GameObject> roots = new List<GameObject>(scene);
            roots.AddRange(kept);
            return roots;
        }

        internal static void Schedule(MonoBehaviour behaviour, string method, IEnumerator routine, float delay, float repeatRate)
        {
            Timer timer = new Timer { behaviour = behaviour, method = method, routine = routine, due = time + delay, repeatRate = repeatRate };
            timers.Add(timer);
            if (routine != null)
            {
                Run(timer);
            }
        }

        /// <summary>
        /// Wakes the scripts below an object that has come into the scene active.
        /// </summary>
        internal static void Wake(GameObject gameObject)
        {
            GameObject root = gameObject;
            while (root.transform.parent != null)
            {
                root = root.transform.parent.gameObject;
            }
            if (!(scene.Contains(root) || kept.Contains(root)) || !gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in gameObject.components.ToArray())
            {
                if (component is MonoBehaviour && !((MonoBehaviour)component).awoken)
                {
                    ((MonoBehaviour)component).awoken = true;
                    Call((MonoBehaviour)component, "Awake");
                }
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        static void LoadPending()
        {
            while (nextScene != null)
            {
                string name = nextScene;
                nextScene = null;
                foreach (GameObject root in scene)
                {
                    MarkDestroyed(root);
                }
                scene.Clear();
                sceneName = name;
                Console.WriteLine("scene " + name);
                // A name that was never registered throws KeyNotFoundException here, while Unity
                // logs an error and loads nothing.
                layouts[name]();
                foreach (GameObject root in scene.ToArray())
                {
                    Wake(root);
                }
            }
        }

        static void Run(Timer timer)
        {
            if (timer.routine == null)
            {
                timer.due += timer.repeatRate;
                if (timer.repeatRate <= 0)
                {
                    timers.Remove(timer);
                }
                Call(timer.behaviour, timer.method);
            }
            else if (timer.routine.MoveNext())
            {
                WaitForSeconds wait = timer.routine.Current as WaitForSeconds;
                // Any yielded value other than WaitForSeconds resumes on the next frame. A yielded
                // nested coroutine therefore waits only one frame here, while Unity waits for it
                // to finish.
                timer.due = time + (wait == null ? Time.deltaTime / 2 : wait.seconds);
            }
            else
            {
                timers.Remove(timer);
            }
        }

        static bool Running(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;
        }

        static void Collect(GameObject gameObject, List<MonoBehaviour> behaviours)
        {
            if (!gameObject.activeSelf)
            {
                return;
            }
            foreach (Component component in gameObject.components)
            {
                if (component is MonoBehaviour && ((MonoBehaviour)component).awoken)
                {
                    behaviours.Add((MonoBehaviour)component);
                }
            }
            foreach (Transform child in gameObject.transform.children)
            {
                Collect(child.gameObject, behaviours);
            }
        }

        static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = true;
            foreach (Component component in gameObject.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in gameObject.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        /// <summary>
        /// Calls the script's method of that name, public or not, when it has one.
        /// </summary>
        static void Call(MonoBehaviour behaviour, string method)
        {
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo found = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (found != null)
                {
                    try
                    {
                        // The returned value is dropped. A Start or other message written as an
                        // IEnumerator only creates its iterator, and none of its body runs; Unity
                        // runs such a Start as a coroutine.
                        found.Invoke(behaviour, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                    return;
                }
            }
        }
    }
}
