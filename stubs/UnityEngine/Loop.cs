// Stand-in for Unity's player loop, on one thread: each Step is one frame of a fixed 1/60 s.
// Order: scene loads, posted continuations, Start, FixedUpdate, trigger events, Update, awaited
// operations and tweens, coroutines, LateUpdate, then the objects destroyed during the frame.
// Engine holds the host-only calls that Unity's editor and player make.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Always 1/60 s in this stub, where Unity's Time.deltaTime is the measured length of the
        /// last frame, scaled by Time.timeScale.
        /// </summary>
        public static float deltaTime => Loop.FrameTime;
        /// <summary>
        /// Also 1/60 s, where Unity's default fixed step is 0.02 s and FixedUpdate may run zero or
        /// several times in a frame; here FixedUpdate runs once per Step.
        /// </summary>
        public static float fixedDeltaTime => Loop.FrameTime;
        public static float time => Loop.frame * Loop.FrameTime;
        /// <summary>
        /// Equal to time here, because this Time has no time scale; in Unity it is the time that
        /// ignores Time.timeScale.
        /// </summary>
        public static float unscaledTime => time;
    }

    /// <summary>Host-only calls: used by the example host and the tests, never by the game.</summary>
    public static class Engine
    {
        public static void Step() => Loop.Step();
        public static GameObject MakePrefab(string name) => new GameObject(name) { prefab = true };
        public static void AddResource(string path, Object asset) => Resources.assets[path] = asset;
        public static void AddScene(string name, Action build) => Loop.scenes[name] = build;
        public static void PressMouse(Vector3 position) => Input.Press(position);
        public static void Reset() => Loop.Reset();
    }

    internal static class Loop
    {
        internal const float FrameTime = 1f / 60;
        internal static int frame;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Func<bool>> pollers = new List<Func<bool>>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<(string name, AsyncOperation op)> sceneLoads = new List<(string, AsyncOperation)>();
        private static readonly List<Behaviour> live = new List<Behaviour>();
        private static readonly List<Behaviour> pendingStarts = new List<Behaviour>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static Dictionary<(int, int), (BoxCollider a, BoxCollider b)> touching = new Dictionary<(int, int), (BoxCollider, BoxCollider)>();
        private static FrameContext context = new FrameContext();
        private static bool building;

        internal static void Step()
        {
            SynchronizationContext.SetSynchronizationContext(context);
            frame++;
            foreach (var (name, op) in sceneLoads.ToList())
            {
                sceneLoads.RemoveAt(0);
                LoadScene(name);
                op.Done();
            }
            context.Drain();
            foreach (var b in pendingStarts.ToList())
            {
                pendingStarts.Remove(b);
                if (!b.isOn || b.started) continue;
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine) ((MonoBehaviour)b).StartCoroutine(routine);
            }
            Each("FixedUpdate");
            Triggers();
            Each("Update");
            foreach (var poll in pollers.ToList())
                if (Try(poll)) pollers.Remove(poll);
            foreach (var c in coroutines.ToList())
                if (!c.owner || !c.owner.gameObject.activeInHierarchy || c.Done || (c.startFrame != frame && Try(() => { c.Advance(); return c.Done; })))
                    coroutines.Remove(c);
            Each("LateUpdate");
            while (destroyQueue.Count > 0)
            {
                var o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        private static bool Try(Func<bool> f)
        {
            try { return f(); }
            catch (Exception e) { Debug.LogException(e); return true; }
        }

        internal static void RequestScene(string name, AsyncOperation op) => sceneLoads.Add((name, op));

        internal static void Later(Action act) => pollers.Add(() => { act(); return true; });

        private static void Each(string method)
        {
            foreach (var b in live.ToList())
                if (b.isOn && b.started) Call(b, method);
        }

        /// <summary>Unloads the scene (all but what DontDestroyOnLoad keeps), builds the named one, then wakes it.</summary>
        private static void LoadScene(string name)
        {
            foreach (var go in objects.Where(o => o.transform.parent == null && o.InScene && !o.keep).ToList()) DestroyNow(go);
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (var go in objects.Where(o => o.transform.parent == null && o.InScene).ToList()) RefreshTree(go);
        }

        /// <summary>Brings a component's Awake, OnEnable and OnDisable in line with its object's state.</summary>
        internal static void Refresh(Component c)
        {
            if (building || c is not Behaviour b || b.destroyed) return;
            if (!b.awoken && b.gameObject.Live)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            bool on = b.enabled && b.gameObject.Live;
            if (on && !b.isOn)
            {
                b.isOn = true;
                live.Add(b);
                Call(b, "OnEnable");
                if (!b.started) pendingStarts.Add(b);
            }
            else if (!on && b.isOn) Disable(b);
        }

        private static void Disable(Behaviour b)
        {
            b.isOn = false;
            live.Remove(b);
            Call(b, "OnDisable");
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (var c in go.components.ToList()) Refresh(c);
            foreach (var child in go.transform.Children) RefreshTree(child.gameObject);
        }

        /// <summary>Calls the most derived method of that name, whatever its visibility; an exception is logged.</summary>
        internal static object Call(Component c, string name, object[] args = null)
        {
            var key = (c.GetType(), name, args?.Length ?? 0);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = c.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == key.Item3 && !x.IsGenericMethodDefinition);
                methods[key] = m;
            }
            try { return m?.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        private static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (var child in go.transform.Children) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyComponent(c);
                go.destroyed = true;
                go.transform.parent?.Detach(go.transform);
                objects.Remove(go);
                foreach (var d in go.disposeOnDestroy.ToList()) d.Dispose();
            }
            else if (o is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.isOn) Disable(b);
                if (b.awoken) Call(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        /// <summary>
        /// Two boxes (axis-aligned, scaled, at least one a trigger) send OnTriggerEnter once when they
        /// start to overlap and OnTriggerExit when they stop. Boxes of one object or of an object and
        /// its parents are one body, as colliders under one Rigidbody are, and do not meet.
        /// </summary>
        private static void Triggers()
        {
            var boxes = objects.Where(o => o.Live).SelectMany(o => o.components.OfType<BoxCollider>()).ToList();
            var now = new Dictionary<(int, int), (BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var (a, b) = (boxes[i], boxes[j]);
                    // Unity sends trigger messages only when at least one of the two colliders has
                    // a Rigidbody; this stub needs none, only that one box is a trigger and the
                    // boxes are not one body.
                    if ((a.isTrigger || b.isTrigger) && !OneBody(a.transform, b.transform) && !OneBody(b.transform, a.transform) && a.Overlaps(b))
                        now[(a.GetInstanceID(), b.GetInstanceID())] = (a, b);
                }
            var before = touching;
            touching = now;
            foreach (var (key, (a, b)) in now.Where(p => !before.ContainsKey(p.Key)))
            {
                a.SendMessage("OnTriggerEnter", b);
                b.SendMessage("OnTriggerEnter", a);
            }
            foreach (var (key, (a, b)) in before.Where(p => !now.ContainsKey(p.Key)))
            {
                if (a.gameObject.Live) a.SendMessage("OnTriggerExit", b);
                if (b.gameObject.Live) b.SendMessage("OnTriggerExit", a);
            }
        }

        private static bool OneBody(Transform parent, Transform t) => t != null && (t == parent || OneBody(parent, t.parent));

        internal static void Reset()
        {
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
            foreach (var list in new IList[] { objects, destroyQueue, coroutines, pollers, sceneLoads, live, pendingStarts }) list.Clear();
            scenes.Clear();
            Resources.assets.Clear();
            touching.Clear();
            context = new FrameContext();
            frame = 0;
            Random.Seed(1);
        }

        /// <summary>Posted continuations run at the start of the next frame.</summary>
        private sealed class FrameContext : SynchronizationContext
        {
            private readonly Queue<(SendOrPostCallback, object)> posts = new Queue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (posts) posts.Enqueue((d, state));
            }

            public override void Send(SendOrPostCallback d, object state) => d(state);
            public override SynchronizationContext CreateCopy() => this;

            internal void Drain()
            {
                int count;
                lock (posts) count = posts.Count;
                for (int i = 0; i < count; i++)
                {
                    (SendOrPostCallback d, object state) post;
                    lock (posts) post = posts.Dequeue();
                    try { post.d(post.state); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }
    }
}
