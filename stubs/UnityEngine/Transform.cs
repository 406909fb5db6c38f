// Stand-in for the Unity engine (UnityEngine): only what the game's scripts and the host use.
// Transform (local values; world values follow the parent chain) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform par;
        internal readonly List<Transform> kids = new List<Transform>();

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Vector3 localScale { get => ls; set => ls = value; }

        public Vector3 position
        {
            get => (object)par == null ? lp : par.TransformPoint(lp);
            set => lp = (object)par == null ? value : par.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => (object)par == null ? lr : par.rotation * lr;
            set => lr = (object)par == null ? value : Quaternion.Inverse(par.rotation) * value;
        }

        /// <summary>Product of the scales up the parent chain (rotation ignored).</summary>
        public Vector3 lossyScale => (object)par == null ? ls : Vector3.Scale(par.lossyScale, ls);

        public Vector3 up => rotation * Vector3.up;

        /// <summary>Setting it keeps the world position, rotation and scale.</summary>
        public Transform parent { get => par; set => SetParent(value, true); }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            if (ReferenceEquals(parent, par)) return;
            Vector3 wp = position, wsc = lossyScale;
            Quaternion wr = rotation;
            bool wasActive = go.activeInHierarchy;
            par?.kids.Remove(this);
            par = parent;
            parent?.kids.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                ls = (object)parent == null ? wsc : Div(wsc, parent.lossyScale);
            }
            if ((object)parent != null && parent.go.isAsset && !go.isAsset) Engine.MakeAsset(go);
            else if (!go.isAsset && wasActive != go.activeInHierarchy) Engine.SyncTree(go);
        }

        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];

        /// <summary>Direct child with that name, or null.</summary>
        public Transform Find(string name)
        {
            // Only a direct child's exact name matches here, so a path such as "a/b" finds
            // nothing, unlike Unity, whose Find also walks slash-separated paths.
            foreach (var k in kids) if (k.go.name == name) return k;
            return null;
        }

        public Transform root
        {
            get
            {
                var t = this;
                while ((object)t.par != null) t = t.par;
                return t;
            }
        }

        /// <summary>Iterates over a snapshot of the direct children.</summary>
        public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

        /// <summary>Moves in the object's own space (rotation applied, not scale), as Unity's default.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        public Vector3 TransformPoint(Vector3 position)
        {
            var p = lr * Vector3.Scale(ls, position) + lp;
            return (object)par == null ? p : par.TransformPoint(p);
        }

        public Vector3 TransformVector(Vector3 vector)
        {
            var v = lr * Vector3.Scale(ls, vector);
            return (object)par == null ? v : par.TransformVector(v);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            if ((object)par != null) position = par.InverseTransformPoint(position);
            return Div(Quaternion.Inverse(lr) * (position - lp), ls);
        }

        static Vector3 Div(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// A plain stored value in this stub; in Unity sizeDelta is the size relative to the
        /// anchors, and no anchors or rect exist here.
        /// </summary>
        public Vector2 sizeDelta { get; set; }
    }
}
