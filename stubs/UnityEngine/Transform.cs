// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform (hierarchy, position, rotation, scale).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine {
    /// <summary>World values are composed plainly: position = parent.position + parent.rotation * (parent.lossyScale * localPosition).</summary>
    public class Transform : Component, IEnumerable {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        protected internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        /// <summary>
        /// Multiplies the scales axis by axis and ignores rotation. Unity's lossyScale also
        /// reflects the rotations in the chain, so the two agree only when no transform in the
        /// chain is rotated.
        /// </summary>
        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
        public Quaternion rotation {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        public Vector3 position {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p) { return Div(Quaternion.Inverse(rotation) * (p - position), lossyScale); }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
        static Vector3 Div(Vector3 v, Vector3 s) {
            return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
        }

        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount => _children.Count;
        public Transform GetChild(int index) { return _children[index]; }
        public bool IsChildOf(Transform parent) {
            for (var t = this; t != null; t = t._parent) if (t == parent) return true;
            return false;
        }
        public void SetParent(Transform parent) { SetParent(parent, true); }
        public void SetParent(Transform p, bool worldPositionStays) {
            if (p == null) p = null; // a destroyed parent counts as none
            if (ReferenceEquals(p, _parent)) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("SetParent would make a cycle: " + name); return; }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (_parent != null) _parent._children.Remove(this);
            else EngineHost._roots.Remove(gameObject);
            _parent = p;
            if (p != null) p._children.Add(this);
            else if (!gameObject.isAsset) EngineHost._roots.Add(gameObject);
            if (worldPositionStays) {
                position = pos;
                rotation = rot;
                localScale = p == null ? scale : Div(scale, p.lossyScale);
            }
            gameObject.Refresh();
        }

        /// <summary>The list this transform sits in: its parent's children, or the scene roots.</summary>
        IList siblings => _parent != null ? (IList)_parent._children : gameObject.isAsset ? new List<Transform> { this } : (IList)EngineHost._roots;
        object self => _parent != null || gameObject.isAsset ? (object)this : gameObject;
        public int GetSiblingIndex() { return siblings.IndexOf(self); }
        public void SetSiblingIndex(int index) {
            var list = siblings;
            list.Remove(self);
            list.Insert(Mathf.Clamp(index, 0, list.Count), self);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        /// <summary>Finds a child by name or by a path of names separated by '/' (inactive ones too).</summary>
        public Transform Find(string n) {
            Transform t = this;
            foreach (var part in n.Split('/')) {
                t = t._children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public IEnumerator GetEnumerator() { return _children.ToArray().GetEnumerator(); }

        /// <summary>Takes the place of another transform of the same GameObject (Transform to RectTransform).</summary>
        internal virtual void TakeOver(Transform old) {
            localPosition = old.localPosition; localRotation = old.localRotation; localScale = old.localScale;
            _parent = old._parent;
            if (_parent != null) _parent._children[_parent._children.IndexOf(old)] = this;
            _children.AddRange(old._children);
            foreach (var c in _children) c._parent = this;
            old._destroyed = true;
        }
    }

    public sealed class RectTransform : Transform {
        RectTransform() { }
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        /// <summary>
        /// Here this is just localPosition with z kept. In Unity, anchoredPosition is the pivot's
        /// offset from the anchor reference point, so it differs from localPosition whenever the
        /// anchors and the parent pivot do not coincide.
        /// </summary>
        public Vector2 anchoredPosition {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        /// <summary>sizeDelta plus the anchored part of the parent rect; no other layout.</summary>
        public Rect rect {
            get {
                var size = sizeDelta + (parent is RectTransform p ? Vector2.Scale(p.rect.size, anchorMax - anchorMin) : Vector2.zero);
                return new Rect(-Vector2.Scale(pivot, size), size);
            }
        }
        public Vector2 offsetMin {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set { var d = value - offsetMin; sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - pivot); }
        }
        public Vector2 offsetMax {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set { var d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, pivot); }
        }
    }
}
