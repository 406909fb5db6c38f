using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
    /// <summary>
    /// Small helpers to build scene objects in code, as a scene file would hold them: objects with
    /// their components, tags and inspector values, prefab assets, and buttons wired to handlers.
    /// </summary>
    public static class SceneKit
    {
        /// <summary>The current scene's screens, by the name the host's state shows.</summary>
        public static readonly List<KeyValuePair<string, GameObject>> Screens = new List<KeyValuePair<string, GameObject>>();

        public static GameObject Obj(string name, Transform parent = null, string tag = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            if (tag != null) go.tag = tag;
            if (parent != null) go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        /// <summary>A prefab asset: never gets messages until it is instantiated.</summary>
        public static GameObject Asset(string name, string tag = null)
        {
            GameObject go = new GameObject(name);
            Engine.MakeAsset(go);
            if (tag != null) go.tag = tag;
            return go;
        }

        public static T Add<T>(this GameObject go) where T : Component
        {
            return go.AddComponent<T>();
        }

        public static GameObject Screen(string name, GameObject go)
        {
            Screens.Add(new KeyValuePair<string, GameObject>(name, go));
            return go;
        }

        public static Text Label(string name, Transform parent, string text = "", bool active = true)
        {
            Text t = Obj(name, parent, null, active).Add<Text>();
            t.text = text;
            return t;
        }

        public static Button Btn(string name, Transform parent, bool active = true)
        {
            return Obj(name, parent, null, active).Add<Button>();
        }

        /// <summary>Wires a button to a handler, as a persistent call in the inspector: Instantiate
        /// points it at the clone when the target is inside the cloned object.</summary>
        public static Button On(this Button button, UnityEngine.Object target, string method, object argument = null)
        {
            button.onClick.AddPersistentListener(target, method, argument);
            return button;
        }

        public static Reactor React(GameObject[] activate, GameObject[] deactivate)
        {
            return new Reactor { activateObjects = activate, deactivateObjects = deactivate };
        }

        public static GameObject[] Objs(params GameObject[] items)
        {
            return items;
        }

        public static Renderer Render(GameObject go)
        {
            Renderer r = go.Add<SpriteRenderer>();
            r.material = new Material();
            return r;
        }

        public static AudioClip[] Clips(int count)
        {
            AudioClip[] clips = new AudioClip[count];
            for (int i = 0; i < count; i++) clips[i] = new AudioClip { name = "Clip" + i };
            return clips;
        }

        public static SoundEvent_OtherSource Sound(GameObject go, int clips)
        {
            go.Add<AudioSource>();
            SoundEvent_OtherSource sound = go.Add<SoundEvent_OtherSource>();
            sound.clips = Clips(clips);
            return sound;
        }

        public static CircleCollider2D Circle(GameObject go, float radius)
        {
            CircleCollider2D c = go.Add<CircleCollider2D>();
            c.radius = radius;
            c.isTrigger = true;
            return c;
        }

        public static RectTransform Rect(GameObject go)
        {
            return go.Add<RectTransform>();
        }
    }
}
