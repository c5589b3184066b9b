// Stand-in for the Unity engine (UnityEngine): GameObject, its components and its active state.
//
// Internal hooks for the asset loader and Instantiate (Resources.cs, AssetLoader.cs, Instantiate.cs):
// - GameObject.CreateAsset(name): a dormant GameObject (isAsset = true) that is not in the scene and gets no
//   messages (no Awake/OnEnable/Start/Update); AddComponent on it only creates the component. Build an asset or
//   clone tree from such objects: child.transform.SetParent(parent.transform, false).
// - go._components: the components in order, the Transform (or RectTransform) first. AddComponent(typeof(RectTransform))
//   swaps the Transform for a RectTransform, keeping parent, children and local values.
// - GameObject.BringToLife(root): after a whole dormant tree has been filled in (and parented, if wanted), puts it
//   into the scene (a root when it has no parent): every component of each active object gets Awake then OnEnable,
//   in hierarchy order, and Start is queued for the next frame. Instantiate calls this on the copy.
// - Component fields: _gameObject; MonoBehaviour/Behaviour: _enabled (set it directly while dormant).
using System;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine {
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        /// <summary>True for asset objects (prefabs, clones being made): not in the scene, no messages.</summary>
        internal bool isAsset;
        Transform _transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false) {
            foreach (var t in components) AddComponent(t);
        }
        GameObject(string name, bool asset) {
            this.name = name;
            isAsset = asset;
            _transform = new Transform { _gameObject = this };
            _components.Add(_transform);
            if (!asset) EngineHost._roots.Add(this);
        }
        internal static GameObject CreateAsset(string name) { return new GameObject(name, true); }
        internal static void BringToLife(GameObject root) {
            var tree = new List<GameObject>();
            root.Collect(tree);
            foreach (var go in tree) go.isAsset = false;
            if (root.transform._parent == null) EngineHost._roots.Add(root);
            root.Refresh();
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool isStatic { get; set; }
        public bool CompareTag(string tag) { return this.tag == tag; }

        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy);
        /// <summary>True while the object lives in the scene and is active: its behaviours get messages.</summary>
        internal bool live => !isAsset && !_dying && activeInHierarchy;
        public void SetActive(bool value) {
            if (_activeSelf == value) return;
            _activeSelf = value;
            Refresh();
        }
        /// <summary>Brings each behaviour of this tree in line with its state (Awake, OnEnable, OnDisable).</summary>
        internal void Refresh() {
            foreach (var c in _components.ToArray()) (c as MonoBehaviour)?.Sync();
            foreach (var t in _transform._children.ToArray()) t.gameObject.Refresh();
        }
        /// <summary>Adds this object and all below it, parents first.</summary>
        internal void Collect(List<GameObject> list) {
            list.Add(this);
            foreach (var t in _transform._children) t.gameObject.Collect(list);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType) {
            if (typeof(Transform).IsAssignableFrom(componentType)) {
                if (!componentType.IsInstanceOfType(_transform)) {
                    var t = (Transform)Activator.CreateInstance(componentType, true);
                    t._gameObject = this;
                    t.TakeOver(_transform);
                    _components[0] = _transform = t;
                }
                return _transform;
            }
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c._gameObject = this;
            _components.Add(c);
            (c as MonoBehaviour)?.Sync();
            return c;
        }

        public Component GetComponent(Type type) { return _components.FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public Component[] GetComponents(Type type) { return _components.Where(type.IsInstanceOfType).ToArray(); }
        public T[] GetComponents<T>() { return _components.OfType<T>().ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(_components.OfType<T>()); }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { return InChildren(type, includeInactive).FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return InChildren(type, includeInactive).ToArray(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return InChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) {
            results.Clear(); results.AddRange(InChildren(typeof(T), includeInactive).Cast<T>());
        }
        public Component GetComponentInParent(Type type) { return GetComponentInParent(type, false); }
        public Component GetComponentInParent(Type type, bool includeInactive) { return InParent(type, includeInactive).FirstOrDefault(); }
        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
        public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)GetComponentInParent(typeof(T), includeInactive); }
        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return InParent(typeof(T), includeInactive).Cast<T>().ToArray(); }

        /// <summary>Depth first, this object first; skips inactive objects unless includeInactive.</summary>
        IEnumerable<Component> InChildren(Type type, bool includeInactive) {
            var tree = new List<GameObject>();
            Collect(tree);
            return tree.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g._components).Where(type.IsInstanceOfType);
        }
        IEnumerable<Component> InParent(Type type, bool includeInactive) {
            for (var t = _transform; t != null; t = t._parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                    foreach (var c in t.gameObject._components.Where(type.IsInstanceOfType)) yield return c;
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
            Check(Send(methodName, value), methodName, options);
        }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
            var tree = new List<GameObject>();
            Collect(tree);
            bool any = false;
            foreach (var go in tree) any |= go.Send(methodName, parameter);
            Check(any, methodName, options);
        }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
            bool any = false;
            for (var t = _transform; t != null; t = t._parent) any |= t.gameObject.Send(methodName, value);
            Check(any, methodName, options);
        }
        bool Send(string methodName, object value) {
            bool any = false;
            if (activeInHierarchy)
                foreach (var c in _components.ToArray())
                    if (c is MonoBehaviour && !c._destroyed) any |= Messages.Call(c, methodName, value);
            return any;
        }
        static void Check(bool any, string methodName, SendMessageOptions options) {
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>The first active scene object with this name.</summary>
        public static GameObject Find(string name) { return EngineHost.Scene().FirstOrDefault(g => g.activeInHierarchy && g.name == name); }

        internal override void OnDestroyNow() {
            var tree = new List<GameObject>();
            Collect(tree);
            foreach (var go in tree) go._dying = true;
            Refresh();
            foreach (var go in tree) {
                foreach (var c in go._components.ToArray()) c.DestroyNow();
                go._destroyed = true;
            }
            if (_transform._parent != null) _transform._parent._children.Remove(_transform);
            else EngineHost._roots.Remove(this);
        }
    }
}
