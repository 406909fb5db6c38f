// Stand-in for the Unity engine (UnityEngine): only what the game's scripts and the host use.
// UnityEngine.Events (UnityAction, UnityEvent) and the UnityEngine.UI components (plain MonoBehaviours, nothing drawn).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Runtime listeners (AddListener) are not copied by Instantiate; persistent calls (as set in Unity's inspector,
    /// here by the stand-in-only AddPersistentListener) are, with their target pointed into the clone.
    /// </summary>
    [Serializable]
    public class UnityEvent
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        /// <summary>
        /// Stand-in only: a persistent call, as wired in the inspector: calls target's method (public or private, found by
        /// name on its class hierarchy) with the argument, if any. Skipped when the target is destroyed.
        /// </summary>
        public void AddPersistentListener(Object target, string method, object argument = null) =>
            m_PersistentCalls.Add(new PersistentCall { target = target, method = method, objectArgument = argument as Object, argument = argument is Object ? null : argument });

        /// <summary>Calls the persistent calls, then the runtime listeners, each in the order they were added.</summary>
        public void Invoke()
        {
            foreach (var p in m_PersistentCalls.ToArray()) p.Invoke();
            foreach (var c in calls.ToArray()) c();
        }
    }

    [Serializable]
    struct PersistentCall
    {
        public Object target;
        public string method;
        public Object objectArgument;   // remapped by Instantiate
        public object argument;         // a plain value (kept as is by Instantiate)

        internal void Invoke()
        {
            if (target == null) return;
            object arg = (object)objectArgument ?? argument;
            bool hasArg = arg != null;
            for (var t = target.GetType(); t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != method) continue;
                    var ps = m.GetParameters();
                    object[] args;
                    if (hasArg && ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(arg)) args = new[] { arg };
                    else if (!hasArg && ps.All(q => q.IsOptional)) args = ps.Select(q => q.DefaultValue).ToArray();
                    else continue;
                    m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                    return;
                }
            Debug.LogError("Persistent listener: no method " + method + (hasArg ? "(" + arg.GetType().Name + ")" : "()") + " on " + target);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Image : MonoBehaviour
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_Value;

        /// <summary>Clamped to [0, 1].</summary>
        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }

    public class InputField : Selectable
    {
        [SerializeField] string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }
}
