// Stand-in for the Unity engine (UnityEngine): only what the game's scripts and the host use.
// Plain rendering and device objects: Camera, Renderer, SpriteRenderer, Material, Sprite, Animator, AudioSource, AudioClip.
// Nothing is drawn or heard; they only keep their state.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] float m_NearClipPlane = 0.3f;

        /// <summary>First active, enabled camera whose GameObject is tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in Engine.cameras)
                    if (!c.destroyed && c.enabledFlag && !c.go.isAsset && c.go.tag == "MainCamera" && c.go.activeInHierarchy) return c;
                return null;
            }
        }

        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        public float nearClipPlane { get => m_NearClipPlane; set => m_NearClipPlane = value; }
        /// <summary>Always 16:9.</summary>
        public float aspect => 16f / 9f;

        /// <summary>Orthographic 16:9 view centred on the camera (rotation ignored).</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3(p.x + (position.x - 0.5f) * 2f * orthographicSize * aspect,
                               p.y + (position.y - 0.5f) * 2f * orthographicSize,
                               p.z + position.z);
        }

        internal override void OnAttached() => Engine.cameras.Add(this);
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;

        /// <summary>Stand-in only: a plain material (Unity builds one from a Shader).</summary>
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTextureOffset = source.mainTextureOffset;
        }
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        [SerializeField] Material m_SharedMaterial;
        [SerializeField] int m_SortingOrder;
        bool ownsMaterial;

        /// <summary>This renderer's own material: a copy of the shared material (or a new Material) made on first access.</summary>
        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    m_SharedMaterial = (object)m_SharedMaterial != null ? new Material(m_SharedMaterial) : new Material();
                    ownsMaterial = true;
                }
                return m_SharedMaterial;
            }
            set { m_SharedMaterial = value; ownsMaterial = true; }
        }

        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
    }

    public class SpriteRenderer : Renderer { }

    /// <summary>Keeps its parameters; nothing animates.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<string, int> triggers = new Dictionary<string, int>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        /// <summary>Also true for a trigger that is set.</summary>
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        /// <summary>The trigger stays set; every call is counted (see triggerCount).</summary>
        public void SetTrigger(string name)
        {
            parameters[name] = true;
            triggers[name] = triggerCount(name) + 1;
        }

        /// <summary>Stand-in only: how many times SetTrigger(name) was called.</summary>
        public int triggerCount(string name) => triggers.TryGetValue(name, out var n) ? n : 0;
    }

    public class AudioClip : Object { }

    /// <summary>Plays nothing; it counts what was played.</summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_PlayOnAwake = true;
        internal bool awoken;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        /// <summary>On by default: Play() when its object is first active (once the scene is built).</summary>
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }

        public void Play()
        {
            if ((object)clip == null) return;
            playCount++;
        }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip)
        {
            if ((object)clip != null) playCount++;
        }

        /// <summary>Stand-in only: how many clips Play and PlayOneShot started.</summary>
        public int playCount { get; private set; }
    }
}
