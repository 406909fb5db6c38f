// Stand-in for the Unity engine (UnityEngine): only what the game's scripts and the host use.
// The frame loop (Engine, a stand-in-only class for the host), messages, destruction and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Waits this many seconds of scaled time (never ends while Time.timeScale is 0).</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;      // set when started by name
        internal bool done;
        internal int frame;          // frame of the last yield: resumes only in a later frame
        internal object wait;        // what it yielded
        internal double remaining;   // seconds left of a WaitForSeconds
    }

    /// <summary>
    /// Stand-in only: the frame loop the host drives. Single-threaded and deterministic; one frame is 1/60 s.
    /// </summary>
    public static class Engine
    {
        internal const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();   // live scene objects, creation order
        internal static readonly List<GameObject> assets = new List<GameObject>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool building;   // a scene builder is running: Awake/OnEnable are deferred
        static long serial;
        internal static long NextId() => ++serial;

        /// <summary>Set by Application.Quit(); the host reads it to stop.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>All live scene GameObjects (active and inactive, not assets), in creation order (a snapshot).</summary>
        public static IReadOnlyList<GameObject> Objects => objects.FindAll(g => !g.destroyed);

        /// <summary>
        /// One frame (Time.frameCount and Time.time advance first): (1) a pending scene load (see SceneManager.LoadScene);
        /// (2) Start for behaviours that need it, also those created by other Starts; (3) physics, once a frame and only
        /// while Time.timeScale > 0: rigidbodies move, trigger enter/exit messages, FixedUpdate; (4) Start for behaviours
        /// the physics phase made, then Update; (5) coroutines resume; (6) LateUpdate;
        /// (7) end of frame: pending Destroys take effect and pressed keys are released.
        /// </summary>
        public static void Step()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            if (SceneManager.pending != null) LoadPendingScene();
            RunStarts();
            if (Time.timeScale > 0f)
            {
                PhysicsWorld.Step(Time.deltaTime);
                SendAll(Msg.FixedUpdate);
            }
            RunStarts();
            SendAll(Msg.Update);
            RunCoroutines();
            SendAll(Msg.LateUpdate);
            ProcessDestroys();
            Input.EndFrame();
        }

        /// <summary>Performs pending Destroys, then a pending scene load and the Start of new behaviours now (for host
        /// commands run between frames, as the next frame would before anything else).</summary>
        public static void Flush()
        {
            ProcessDestroys();
            if (SceneManager.pending != null) LoadPendingScene();
            RunStarts();
        }

        /// <summary>Start for every behaviour that needs it, including those that other Starts create.</summary>
        static void RunStarts()
        {
            bool started = true;
            while (started)
            {
                started = false;
                foreach (var mb in Behaviours())
                {
                    if (!mb.live || mb.started || mb.destroyed) continue;
                    mb.started = true;
                    started = true;
                    Msg.Send(mb, Msg.Start);
                }
            }
        }

        /// <summary>
        /// Marks go and every child (present or parented under it later) as a prefab asset: it gets no messages,
        /// is not found by Find/FindGameObjectWithTag/Objects and survives scene loads.
        /// Call it right after new GameObject(...), before adding components. Instantiate of an asset gives a scene object.
        /// </summary>
        public static void MakeAsset(GameObject go)
        {
            foreach (var g in Tree(go))
            {
                if (g.isAsset) continue;
                g.isAsset = true;
                objects.Remove(g);
                assets.Add(g);
            }
        }

        /// <summary>Sends OnApplicationQuit to every active MonoBehaviour, then saves PlayerPrefs.</summary>
        public static void Quit()
        {
            SendToActive(Msg.OnApplicationQuit, null);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// For tests: destroys every object, DontDestroyOnLoad ones and assets included (OnDisable/OnDestroy sent),
        /// drops pending work, coroutines and sceneLoaded handlers; resets time, timeScale, input, PlayerPrefs (in memory,
        /// no file), platform, language, ads and Debug.errorCount. Registered scene builders are kept.
        /// </summary>
        public static void Reset()
        {
            SceneManager.pending = null;
            building = false;
            foreach (var g in objects.ToArray())
                if (!g.destroyed && (object)g.tr.par == null) DestroyGameObject(g);
            ProcessDestroys();
            foreach (var g in assets) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            foreach (var c in coroutines) c.done = true;
            foreach (var o in pendingDestroy) o.destroyPending = false;
            pendingDestroy.Clear(); objects.Clear(); assets.Clear(); colliders.Clear(); bodies.Clear(); cameras.Clear(); coroutines.Clear();
            PhysicsWorld.Clear();
            Time.timeScale = 1f; Time.time = 0f; Time.frameCount = 0;
            Input.Clear();
            PlayerPrefs.Clear();
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.systemLanguage = SystemLanguage.English;
            Advertisement.Clear();
            SceneManager.Clear();
            QuitRequested = false;
            Debug.errorCount = 0;
        }

        // ---- lifecycle ----

        // Brings a MonoBehaviour to the state its object and enabled flag ask for: Awake once on first activation
        // (even when disabled), then OnEnable / OnDisable.
        internal static void Sync(MonoBehaviour mb)
        {
            var go = mb.go;
            if (mb.destroyed || go.destroyed || go.isAsset) return;
            if (!mb.awoken)
            {
                if (building || !go.activeInHierarchy) return;
                mb.awoken = true;
                Msg.Send(mb, Msg.Awake);
                if (mb.destroyed) return;
            }
            bool want = mb.enabledFlag && go.activeInHierarchy;
            if (want == mb.live) return;
            mb.live = want;
            Msg.Send(mb, want ? Msg.OnEnable : Msg.OnDisable);
        }

        static void SyncObject(GameObject g)
        {
            if (g.destroyed || g.isAsset) return;
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour mb) Sync(mb);
                else if (c is AudioSource a && !a.awoken && !building && g.activeInHierarchy)
                {
                    a.awoken = true;
                    if (a.playOnAwake && a.enabled) a.Play();
                }
            if (!g.activeInHierarchy)
                foreach (var c in g.components)
                    if (c is MonoBehaviour mb) foreach (var r in mb.routines.ToArray()) EndRoutine(r);
        }

        // Syncs g and the descendants whose own active flag is set (parent first, depth first).
        internal static void SyncTree(GameObject g)
        {
            SyncObject(g);
            foreach (var k in g.tr.kids.ToArray())
                if (k.go.active && ReferenceEquals(k.par, g.tr)) SyncTree(k.go);
        }

        static List<GameObject> Tree(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
                foreach (var k in list[i].tr.kids) list.Add(k.go);
            return list;
        }

        // Snapshot of the MonoBehaviours on active scene objects, in creation order.
        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var g in objects)
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (var c in g.components) if (c is MonoBehaviour mb) list.Add(mb);
            }
            return list;
        }

        static void SendAll(int msg)
        {
            foreach (var mb in Behaviours())
                if (mb.live && mb.started && !mb.destroyed && Msg.Has(mb, msg)) Msg.Send(mb, msg);
        }

        static void SendToActive(int msg, object arg)
        {
            foreach (var mb in Behaviours())
                if (mb.awoken && !mb.destroyed && mb.go.activeInHierarchy) Msg.Send(mb, msg, arg);
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj)
        {
            if ((object)obj == null || obj.destroyed || obj.destroyPending) return;
            obj.destroyPending = true;
            pendingDestroy.Add(obj);
        }

        internal static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in batch)
                {
                    o.destroyPending = false;
                    if (o is GameObject g) DestroyGameObject(g);
                    else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
                    else if (o is Component c) DestroyComponent(c);
                    else o.destroyed = true;
                }
            }
            objects.RemoveAll(g => g.destroyed);
            assets.RemoveAll(g => g.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            bodies.RemoveAll(c => c.destroyed);
            cameras.RemoveAll(c => c.destroyed);
        }

        // OnDisable (for live behaviours) then OnDestroy (for awoken ones) over the whole hierarchy; then it is gone.
        static void DestroyGameObject(GameObject root)
        {
            if (root.destroyed) return;
            foreach (var g in Tree(root))
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb && mb.live && !mb.destroyed) { mb.live = false; Msg.Send(mb, Msg.OnDisable); }
            foreach (var g in Tree(root))
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) { mb.awoken = false; Msg.Send(mb, Msg.OnDestroy); }
            foreach (var g in Tree(root))
            {
                g.destroyed = true;
                foreach (var c in g.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour mb) foreach (var r in mb.routines.ToArray()) EndRoutine(r);
                }
            }
            root.tr.par?.kids.Remove(root.tr);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.live) { mb.live = false; Msg.Send(mb, Msg.OnDisable); }
                if (mb.awoken) { mb.awoken = false; Msg.Send(mb, Msg.OnDestroy); }
                foreach (var r in mb.routines.ToArray()) EndRoutine(r);
            }
            c.destroyed = true;
            c.go.components.Remove(c);
        }

        // ---- scenes ----

        // Destroys every scene object except DontDestroyOnLoad ones, runs the builder with Awake/OnEnable deferred,
        // then sends them in creation order and raises sceneLoaded; Destroys asked for meanwhile (e.g. a duplicate
        // singleton's Destroy(this) in Awake) are done at once, so such components never get Start.
        static void LoadPendingScene()
        {
            string name = SceneManager.pending;
            SceneManager.pending = null;
            ProcessDestroys();
            foreach (var g in objects.ToArray())
                if (!g.destroyed && (object)g.tr.par == null && !g.dontDestroy) DestroyGameObject(g);
            ProcessDestroys();
            SceneManager.active = name;
            building = true;
            try { SceneManager.builders[name](); }
            catch (Exception e) { Debug.LogException(e); }
            finally { building = false; }
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.activeInHierarchy) SyncObject(g);
            SceneManager.RaiseLoaded();
            ProcessDestroys();
        }

        // ---- coroutines ----

        internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator routine, string method)
        {
            if (!mb.go.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            var co = new Coroutine { owner = mb, routine = routine, method = method };
            coroutines.Add(co);
            mb.routines.Add(co);
            Advance(co);
            return co;
        }

        internal static void EndRoutine(Coroutine co)
        {
            co.done = true;
            co.owner.routines.Remove(co);
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (co.done) return;
            if (!more) { EndRoutine(co); return; }
            co.wait = co.routine.Current;
            co.frame = Time.frameCount;
            if (co.wait is WaitForSeconds w) co.remaining = w.seconds;
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.frame >= Time.frameCount) continue;
                if (co.owner.destroyed) { EndRoutine(co); continue; }
                if (co.wait is WaitForSeconds)
                {
                    co.remaining -= Time.deltaTime;
                    if (co.remaining > 1e-5) continue;
                }
                else if (co.wait is WWW www && !www.isDone) continue;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }
    }

    // Messages found by name on the behaviour's class hierarchy (public or private) and called by reflection.
    static class Msg
    {
        internal const int Awake = 0, OnEnable = 1, Start = 2, Update = 3, FixedUpdate = 4, LateUpdate = 5, OnDisable = 6,
            OnDestroy = 7, OnTriggerEnter2D = 8, OnTriggerExit2D = 9, OnApplicationQuit = 10;
        static readonly string[] names = { "Awake", "OnEnable", "Start", "Update", "FixedUpdate", "LateUpdate", "OnDisable",
            "OnDestroy", "OnTriggerEnter2D", "OnTriggerExit2D", "OnApplicationQuit" };
        static readonly Type[] argTypes = { null, null, null, null, null, null, null, null, typeof(Collider2D), typeof(Collider2D), null };
        static readonly Dictionary<Type, MethodInfo[]> cache = new Dictionary<Type, MethodInfo[]>();

        static MethodInfo[] For(Type type)
        {
            if (cache.TryGetValue(type, out var found)) return found;
            var ms = new MethodInfo[names.Length];
            for (int i = 0; i < names.Length; i++)
                for (var t = type; t != null && t != typeof(MonoBehaviour) && ms[i] == null; t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != names[i] || m.IsGenericMethodDefinition) continue;
                        var ps = m.GetParameters();
                        if (argTypes[i] == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argTypes[i])) { ms[i] = m; break; }
                    }
            return cache[type] = ms;
        }

        internal static bool Has(MonoBehaviour mb, int msg) => For(mb.GetType())[msg] != null;

        // Exceptions are caught, logged like Debug.LogError (counted) and the loop goes on.
        internal static void Send(MonoBehaviour mb, int msg, object arg = null)
        {
            var m = For(mb.GetType())[msg];
            if (m == null) return;
            try { m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, argTypes[msg] == null ? null : new[] { arg }, null); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
