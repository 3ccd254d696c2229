// Stand-in for the Unity player loop (UnityEngine): Engine is the host-facing side that builds
// scenes and runs frames (Awake, OnEnable, Start, Update, coroutines, invokes, scene loads), with
// Time, Coroutine and WaitForSeconds. A script callback that throws is logged and the loop goes on.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public static class Time {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public sealed class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal float until;
        internal bool done;

        internal Coroutine() {
        }
    }

    public sealed class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    /// <summary>Host-facing: builds scenes and runs frames as the Unity player does.</summary>
    public static class Engine {
        private class Invoke {
            public MonoBehaviour owner;
            public MethodInfo method;
            public float next, rate;
        }

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Invoke> invokes = new List<Invoke>();
        private static readonly ConcurrentQueue<Action> posts = new ConcurrentQueue<Action>();
        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        private static List<GameObject> pending;
        private static int frame;
        private static double clock;

        /// <summary>Exceptions logged by Debug.LogException since the last Reset.</summary>
        public static int ExceptionCount { get; internal set; }
        public static Exception LastException { get; internal set; }

        /// <summary>
        /// Runs build with Awake/OnEnable held back for the objects it creates, so that their fields
        /// can be set first; then wakes those that are active, except registered assets.
        /// </summary>
        public static void Build(Action build) {
            if (pending != null) {
                build();
                return;
            }
            List<GameObject> created = pending = new List<GameObject>();
            try {
                build();
            } finally {
                pending = null;
                created.ForEach(go => go.deferred = false);
                foreach (GameObject go in created) {
                    foreach (Component c in go.components.ToArray()) {
                        Sync(c);
                    }
                }
            }
        }

        /// <summary>Queues an action for the next frame, on the main thread; thread-safe.</summary>
        public static void Post(Action action) {
            posts.Enqueue(action);
        }

        /// <summary>
        /// One frame: time, posted actions, Start, Update, coroutines, invokes, a pending scene
        /// load; then the one-frame Input values are cleared.
        /// </summary>
        public static void RunFrame(float deltaTime) {
            frame++;
            clock += deltaTime;
            Time.time = (float)clock;
            Time.deltaTime = deltaTime;
            Action action;
            while (posts.TryDequeue(out action)) {
                Guard(action);
            }
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray()) {
                scripts.AddRange(go.GetComponents<MonoBehaviour>());
            }
            foreach (MonoBehaviour script in scripts) {
                if (script.live && !script.started) {
                    script.started = true;
                    // Start is invoked by reflection and its return value is dropped. A Start
                    // written as an IEnumerator therefore never runs its body here, whereas Unity
                    // runs such a Start as a coroutine.
                    Send(script, "Start");
                }
            }
            foreach (MonoBehaviour script in scripts) {
                if (script.live && script.started) {
                    Send(script, "Update");
                }
            }
            foreach (Coroutine c in coroutines.ToArray()) {
                c.done |= c.owner.destroyed || !c.owner.gameObject.activeInHierarchy;
                if (!c.done && Ready(c)) {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Invoke i in invokes.ToArray()) {
                if (Time.time >= i.next && invokes.Contains(i)) {
                    i.next += i.rate;
                    if (i.rate <= 0) {
                        invokes.Remove(i);
                    }
                    Guard(() => i.method.Invoke(i.owner, null));
                }
            }
            SceneManager.LoadPending();
            Input.Clear();
        }

        /// <summary>
        /// Destroys every object but the registered assets; clears coroutines, invokes, posts, the
        /// pending scene load, Input, time, the exception count and what the outside-code
        /// stand-ins recorded. Resources and scene builders stay registered.
        /// </summary>
        public static void Reset() {
            DestroyRoots(true);
            coroutines.Clear();
            invokes.Clear();
            Action action;
            while (posts.TryDequeue(out action)) {
            }
            SceneManager.Clear();
            Input.Clear();
            clock = frame = 0;
            Time.time = Time.deltaTime = 0f;
            ExceptionCount = 0;
            LastException = null;
            UnityEngine.Analytics.Analytics.Events.Clear();
            Fabric.Crashlytics.Crashlytics.Logs.Clear();
            Fabric.Crashlytics.Crashlytics.Exceptions.Clear();
            Fabric.Answers.Answers.Events.Clear();
            PluginUtils.Umeng.Events.Clear();
            PluginUtils.ToastUtils.Toasts.Clear();
        }

        /// <summary>Destroys the top objects but assets (and DontDestroyOnLoad ones unless all).</summary>
        internal static void DestroyRoots(bool all) {
            foreach (GameObject go in objects.ToArray()) {
                if (go.transform.parent == null && !go.asset && (all || !go.kept)) {
                    Destroy(go);
                }
            }
        }

        internal static void Created(GameObject go) {
            objects.Add(go);
            if (pending != null) {
                go.deferred = true;
                pending.Add(go);
            }
        }

        internal static void Release(GameObject root) {
            if (pending == null) {
                foreach (Transform t in root.GetComponentsInChildren<Transform>(true)) {
                    t.gameObject.deferred = false;
                }
                SyncTree(root);
            }
        }

        internal static List<GameObject> SceneObjects() {
            return objects.FindAll(go => go.activeInHierarchy && !go.IsAsset);
        }

        /// <summary>Calls Awake, OnEnable or OnDisable as the behaviour's state and its object's require.</summary>
        internal static void Sync(Component c) {
            Behaviour b = c as Behaviour;
            if (b == null) {
                return;
            }
            bool awake = !b.destroyed && !b.go.destroyed && !b.go.deferred && b.go.activeInHierarchy && !b.go.IsAsset;
            if (awake && !b.awoken) {
                b.awoken = true;
                Send(b, "Awake");
            }
            bool live = awake && b.enabled && !b.destroyed && b.go.activeInHierarchy;
            if (live != b.live) {
                b.live = live;
                Send(b, live ? "OnEnable" : "OnDisable");
            }
        }

        internal static void SyncTree(GameObject go) {
            foreach (Component c in go.components.ToArray()) {
                Sync(c);
            }
            foreach (Transform child in go.transform.children.ToArray()) {
                SyncTree(child.gameObject);
            }
        }

        /// <summary>
        /// Destruction takes effect at once: OnDisable, OnDestroy, the destroyed flags and removal
        /// from objects and from the parent's children. Unity's Object.Destroy instead finishes
        /// destruction after the current Update loop, so in Unity the object can still be found
        /// until then.
        /// </summary>
        internal static void Destroy(Object obj) {
            if (!obj) {
                return;
            }
            List<Component> ending = new List<Component>();
            GameObject go = obj as GameObject;
            if (go != null) {
                foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) {
                    t.gameObject.destroyed = true;
                    ending.AddRange(t.gameObject.components);
                }
            } else if (obj is Transform) {
                Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
                return;
            } else if (obj is Component) {
                ending.Add((Component)obj);
            }
            obj.destroyed = true;
            foreach (Component c in ending) {
                if (c.live) {
                    c.live = false;
                    Send(c, "OnDisable");
                }
            }
            foreach (Component c in ending) {
                if (c.awoken) {
                    Send(c, "OnDestroy");
                }
                c.destroyed = true;
                if (c is MonoBehaviour) {
                    StopCoroutines((MonoBehaviour)c);
                    CancelInvokes((MonoBehaviour)c, null);
                }
            }
            if (obj is GameObject) {
                objects.RemoveAll(o => o.destroyed);
                if (go.transform.m_Parent != null) {
                    go.transform.m_Parent.children.Remove(go.transform);
                }
            } else if (ending.Count > 0) {
                ending[0].go.components.Remove(ending[0]);
            }
        }

        private static void Send(Component c, string message) {
            MethodInfo method = c is MonoBehaviour ? Method(c.GetType(), message) : null;
            if (method != null) {
                Guard(() => method.Invoke(c, null));
            }
        }

        /// <summary>The parameterless instance method of that name, private ones and base classes included.</summary>
        private static MethodInfo Method(Type type, string name) {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo method;
            if (!methods.TryGetValue(key, out method)) {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType) {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, Type.EmptyTypes, null);
                }
                methods[key] = method;
            }
            return method;
        }

        internal static void Guard(Action action) {
            try {
                action();
            } catch (Exception e) {
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            if (!owner.gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        /// <summary>Runs a coroutine to its next yield; once it ends, those waiting for it go on at once.</summary>
        private static void Step(Coroutine c) {
            while (!c.done) {
                try {
                    c.done = !c.routine.MoveNext();
                } catch (Exception e) {
                    Debug.LogException(e);
                    c.done = true;
                }
                if (c.done) {
                    break;
                }
                c.wait = c.routine.Current;
                c.frame = frame + 1;
                if (c.wait is WaitForSeconds) {
                    // Ready later checks only the time, not the frame. A coroutine started during
                    // Update at Time.time 2 that yields WaitForSeconds(0) gets until = 2 and
                    // resumes in the same frame's coroutine pass. In Unity, a WaitForSeconds waits
                    // at least one frame.
                    c.until = Time.time + ((WaitForSeconds)c.wait).seconds;
                } else if (c.wait is IEnumerator) {
                    c.wait = StartCoroutine(c.owner, (IEnumerator)c.wait);
                }
                if (!(c.wait is Coroutine) || !((Coroutine)c.wait).done) {
                    return;
                }
            }
            foreach (Coroutine waiting in coroutines.ToArray()) {
                if (waiting.wait == c && !waiting.done && waiting.owner.gameObject.activeInHierarchy) {
                    Step(waiting);
                }
            }
        }

        /// <summary>Whether what the coroutine yielded lets it go on: seconds, WWW, coroutine, else the next frame.</summary>
        private static bool Ready(Coroutine c) {
            if (c.wait is WaitForSeconds) {
                return Time.time >= c.until;
            }
            if (c.wait is WWW) {
                return ((WWW)c.wait).isDone;
            }
            return c.wait is Coroutine ? ((Coroutine)c.wait).done : frame >= c.frame;
        }

        internal static void StopCoroutines(MonoBehaviour owner) {
            coroutines.ForEach(c => c.done |= ReferenceEquals(c.owner, owner));
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float rate) {
            MethodInfo method = Method(owner.GetType(), name);
            if (method == null) {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            invokes.Add(new Invoke { owner = owner, method = method, next = Time.time + delay, rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string name) {
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (name == null || i.method.Name == name));
        }

        internal static string Format<T>(IEnumerable<KeyValuePair<string, T>> data) {
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, T> pair in data ?? new KeyValuePair<string, T>[0]) {
                parts.Add(pair.Key + "=" + pair.Value);
            }
            return "{" + string.Join(", ", parts) + "}";
        }
    }
}
