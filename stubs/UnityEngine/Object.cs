// Stand-in for the Unity engine (UnityEngine): only what the game's scripts and the host use.
// Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject and Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate clones only GameObjects and Components here, copying their serialized fields by
    /// reflection, and throws ArgumentException for any other Object, unlike Unity, which can clone
    /// any Object, such as a ScriptableObject.
    /// </summary>
    public class Object
    {
        internal bool destroyed, destroyPending;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        /// <summary>A destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>Takes effect at the end of the frame (or at Engine.Flush).</summary>
        public static void Destroy(Object obj) => Engine.ScheduleDestroy(obj);

        /// <summary>The object's root GameObject survives scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if ((object)go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, 0, null, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, 1, parent, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Instantiate(original, 2, null, position, rotation);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool active = true, isAsset, dontDestroy;

        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform();
            Attach(tr);
            Engine.objects.Add(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; (object)t != null; t = t.par)
                    if (!t.go.active) return false;
                return true;
            }
        }

        /// <summary>Sends OnEnable/OnDisable (and a first Awake) down the hierarchy to objects whose activeInHierarchy changes.</summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            bool parentActive = (object)tr.par == null || tr.par.go.activeInHierarchy;
            active = value;
            if (parentActive) Engine.SyncTree(this);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        /// <summary>Self, then the active descendants, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            var c = GetComponent<T>();
            if (c != null) return c;
            foreach (var child in tr.kids)
            {
                if (!child.go.active) continue;
                c = child.go.GetComponentInChildren<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>Self, then the parents.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; (object)t != null; t = t.par)
            {
                var c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Awake and OnEnable run at once when the object is active in hierarchy (deferred during a scene build).</summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform)) return UseRectTransform();
            var c = AddInternal(componentType);
            if (c is MonoBehaviour mb) Engine.Sync(mb);
            return c;
        }

        internal Component AddInternal(Type type)
        {
            if (type == typeof(RectTransform)) return UseRectTransform();
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            return c;
        }

        void Attach(Component c)
        {
            c.go = this;
            c.id = Engine.NextId();
            components.Add(c);
            c.OnAttached();
        }

        // Replaces the Transform by a RectTransform, keeping parent, children and local values.
        RectTransform UseRectTransform()
        {
            if (tr is RectTransform r) return r;
            var rt = new RectTransform { go = this, id = Engine.NextId(), lp = tr.lp, lr = tr.lr, ls = tr.ls, par = tr.par };
            if ((object)tr.par != null) tr.par.kids[tr.par.kids.IndexOf(tr)] = rt;
            rt.kids.AddRange(tr.kids);
            foreach (var k in rt.kids) k.par = rt;
            tr.destroyed = true;
            components[components.IndexOf(tr)] = rt;
            tr = rt;
            return rt;
        }

        /// <summary>First active scene object with that name, or null.</summary>
        public static GameObject Find(string name)
        {
            // Names are compared whole, so a '/' in the argument is not followed as a path down
            // the hierarchy, unlike Unity's Find, which treats "Parent/Child" as a path.
            foreach (var go in Engine.objects) if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            foreach (var go in Engine.objects) if (!go.destroyed && go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws.
            foreach (var go in Engine.objects) if (!go.destroyed && go.tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal long id;

        internal virtual void OnAttached() { }

        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        /// <summary>Toggling sends OnEnable/OnDisable when the object is active.</summary>
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb) Engine.Sync(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        /// <summary>Runs the routine at once up to its first yield; then it resumes in Engine.Step.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName) => StartByName(methodName, false, null);
        public Coroutine StartCoroutine(string methodName, object value) => StartByName(methodName, true, value);

        Coroutine StartByName(string methodName, bool hasArg, object value)
        {
            if (!go.activeInHierarchy) return Engine.StartRoutine(this, null, methodName);
            MethodInfo m = null;
            for (var t = GetType(); t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == methodName && mi.GetParameters().Length <= 1 && typeof(IEnumerator).IsAssignableFrom(mi.ReturnType)) { m = mi; break; }
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new[] { hasArg ? value : null };
            IEnumerator routine;
            try { routine = (IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.LogException(e); return null; }
            return Engine.StartRoutine(this, routine, methodName);
        }

        /// <summary>Stops every coroutine of this behaviour that was started with that method name.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (var c in routines.ToArray()) if (c.method == methodName) Engine.EndRoutine(c);
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// No Awake or OnEnable is called on the new instance in this stub, unlike Unity's
        /// CreateInstance, which sends both.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    // Instantiate: clones a GameObject hierarchy with its components and the fields Unity would serialize.
    static class Cloner
    {
        static readonly Dictionary<(Type, bool), FieldInfo[]> fieldCache = new Dictionary<(Type, bool), FieldInfo[]>();

        // mode 0: Instantiate(original); 1: under parent, keeping local values; 2: at position and rotation.
        internal static Object Instantiate(Object original, int mode, Transform parent, Vector3 position, Quaternion rotation)
        {
            if ((object)original == null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if ((object)src == null) throw new ArgumentException("Instantiate supports only GameObjects and Components in this stand-in.");

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject clone = CreateTree(src, map, pairs);
            foreach (var (s, d) in pairs) CopyFields(s, d, map);
            clone.name = src.name + "(Clone)";

            Transform ct = clone.tr, st = src.tr;
            if (mode == 0) { ct.lp = st.position; ct.lr = st.rotation; }
            else if (mode == 2) { ct.lp = position; ct.lr = rotation; }
            else if ((object)parent != null) ct.SetParent(parent, false);

            if (!clone.isAsset) Engine.SyncTree(clone);
            return map[original];
        }

        static GameObject CreateTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name) { tag = src.tag, active = src.active };
            if (src.tr is RectTransform srt) ((RectTransform)g.AddInternal(typeof(RectTransform))).sizeDelta = srt.sizeDelta;
            g.tr.lp = src.tr.lp; g.tr.lr = src.tr.lr; g.tr.ls = src.tr.ls;
            map[src] = g;
            map[src.tr] = g.tr;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var d = g.AddInternal(c.GetType());
                if (c is Behaviour b) ((Behaviour)d).enabledFlag = b.enabledFlag;
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (var child in src.tr.kids.ToArray())
            {
                var cg = CreateTree(child.go, map, pairs);
                cg.tr.par = g.tr;
                g.tr.kids.Add(cg.tr);
            }
            return g;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var f in SerializedFields(src.GetType(), src is Component))
            {
                if (!Copyable(f.FieldType)) continue;
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
            }
        }

        // Instance fields that are public or [SerializeField], not readonly, not [NonSerialized];
        // for components only those declared below MonoBehaviour / Behaviour / Component.
        static FieldInfo[] SerializedFields(Type type, bool component)
        {
            if (fieldCache.TryGetValue((type, component), out var cached)) return cached;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (component && (t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component))) break;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    list.Add(f);
                }
            }
            return fieldCache[(type, component)] = list.ToArray();
        }

        static bool SerializableClass(Type t) =>
            t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
            && !(t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal));

        static bool Copyable(Type t)
        {
            if (typeof(Object).IsAssignableFrom(t) || t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            // Jagged arrays pass this check and are copied element by element, and lists of lists
            // pass the next check the same way, unlike Unity, which does not serialize nested
            // containers.
            if (t.IsArray) return t.GetArrayRank() == 1 && Copyable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
            return SerializableClass(t);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (depth > 10) return null;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var src = (IList)v;
                var r = (IList)Activator.CreateInstance(t, src.Count);
                foreach (var e in src) r.Add(CopyValue(e, map, depth + 1));
                return r;
            }
            if (t.IsValueType)
            {
                object box = RuntimeHelpers.GetObjectValue(v);
                CopyFields(v, box, map, depth + 1);
                return box;
            }
            if (!SerializableClass(t)) return v;
            object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
