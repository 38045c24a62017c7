// Stands in for the Unity engine's player loop, which is not rebuilt here: the host calls Step or Run
// to play frames of 0.02 s of game time, and puts scene builders into Scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        public const float FrameTime = 0.02f;
        /// <summary>Builders of the scenes by name; loading one first destroys every object.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string LoadedScene { get; private set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        internal static string sceneToLoad;
        internal static double time;
        static int frame;
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        sealed class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator steps;
            internal bool isInvoke;
            internal object wait;
            internal double since;
            internal int sinceFrame;

            internal bool Due => wait is WaitForSeconds w ? time >= since + w.seconds - 1e-5
                : wait is CustomYieldInstruction c ? !c.keepWaiting : frame > sinceFrame;

            /// <summary>Runs to the next yield; false once the routine has ended.</summary>
            internal bool Advance()
            {
                if (!steps.MoveNext()) return false;
                wait = steps.Current;
                since = time;
                sinceFrame = frame;
                return true;
            }
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Step();
        }

        /// <summary>
        /// One FixedUpdate per frame, and the same fixed 0.02 s deltaTime, scaled by timeScale, for
        /// both loops; unlike Unity's loop, no LateUpdate, OnEnable or OnDisable is ever sent.
        /// </summary>
        public static void Step()
        {
            frame++;
            time += Time.deltaTime;
            Input.NextFrame();
            Each("Awake", b => !b.awoken && (b.awoken = true));
            Each("Start", b => b.enabled && !b.started && (b.started = true));
            Each("FixedUpdate", b => b.enabled && b.started);
            Triggers();
            Each("Update", b => b.enabled && b.started);
            foreach (Routine routine in routines.ToArray())
            {
                bool alive = !routine.owner.destroyed && (routine.isInvoke || routine.owner.gameObject.activeInHierarchy);
                if (!alive || (routine.Due && !routine.Advance())) routines.Remove(routine);
            }
            foreach (Object obj in doomed.ToArray()) Kill(obj);
            doomed.Clear();
            foreach (AsyncOperation operation in loading.ToArray())
            {
                // Progress goes 0.25, 0.5, 0.75, then 0.9 and stays there, so an allowed load
                // happens at the end of the fourth Step to reach it; it never shows the 1 Unity
                // reports when done.
                operation.progress = Math.Min(0.9f, operation.progress + 0.25f);
                if (operation.progress >= 0.9f && operation.allowSceneActivation) sceneToLoad = operation.sceneName;
            }
            if (sceneToLoad != null) Load(sceneToLoad);
        }

        /// <summary>Destroys every object at once and drops the running routines.</summary>
        public static void Reset()
        {
            foreach (GameObject obj in objects.ToArray()) Kill(obj);
            routines.Clear();
            doomed.Clear();
            loading.Clear();
            touching.Clear();
            sceneToLoad = null;
        }

        static void Load(string sceneName)
        {
            sceneToLoad = null;
            if (!Scenes.TryGetValue(sceneName, out Action build))
            {
                Debug.Log("Scene '" + sceneName + "' is not in Player.Scenes; nothing loaded");
                loading.RemoveAll(o => o.sceneName == sceneName);
                return;
            }
            // Nothing survives a load here: there is no DontDestroyOnLoad as in Unity.
            Reset();
            LoadedScene = sceneName;
            build();
        }

        internal static void Start(MonoBehaviour owner, IEnumerator steps, bool isInvoke)
        {
            Routine routine = new Routine { owner = owner, steps = steps, isInvoke = isInvoke };
            if (routine.Advance()) routines.Add(routine);
        }

        /// <summary>Components of type T on active objects, in creation order.</summary>
        internal static IEnumerable<T> Live<T>() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();

        static void Each(string message, Func<MonoBehaviour, bool> when)
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
            {
                if (!behaviour.destroyed && behaviour.gameObject.activeInHierarchy && when(behaviour)) Send(behaviour, message);
            }
        }

        /// <summary>
        /// Calls the method of that name, public or not, if the behaviour has one: no arguments, or the other
        /// Collider of a trigger message. Exceptions pass through.
        /// </summary>
        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, args.Length == 0 ? Type.EmptyTypes : new[] { typeof(Collider) }, null);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static void Kill(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToArray()) Kill(child.gameObject);
                foreach (Component component in gameObject.components) component.destroyed = true;
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                objects.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        /// <summary>Boxes that start to overlap send OnTriggerEnter to both objects, boxes that part OnTriggerExit.</summary>
        static void Triggers()
        {
            // Any two enabled boxes on different objects count, unlike Unity, which needs a
            // Rigidbody and a collider set as trigger.
            List<BoxCollider> boxes = Live<BoxCollider>().Where(b => b.enabled).ToList();
            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    if (boxes[i].gameObject != boxes[j].gameObject && boxes[i].Overlaps(boxes[j])) now.Add((boxes[i], boxes[j]));
                }
            }
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Tell(pair, "OnTriggerEnter");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Tell(pair, "OnTriggerExit");
            touching = now;
        }

        static void Tell((BoxCollider a, BoxCollider b) pair, string message)
        {
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
            {
                foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy) Send(behaviour, message, other);
                }
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime => Player.FrameTime * timeScale;
    }

    public static class Application
    {
        /// <summary>Loads the scene at the end of the frame.</summary>
        public static void LoadLevel(string name) => Player.sceneToLoad = name;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>progress rises to 0.9 over the next frames and holds there while allowSceneActivation is false.</summary>
    public sealed class AsyncOperation
    {
        internal string sceneName;
        public float progress { get; internal set; }
        public bool allowSceneActivation = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation { sceneName = sceneName };
            Player.loading.Add(operation);
            return operation;
        }
    }
}
