// Stand-in for the Unity engine (UnityEngine): Object, the base of all engine objects, with Unity's null.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
namespace UnityEngine {
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    /// <summary>
    /// A destroyed object compares equal to null and converts to false, as in Unity. Instantiate lives in
    /// Instantiate.cs (another part of this class).
    /// </summary>
    public partial class Object {
        static int _lastId;
        readonly int _id = Interlocked.Increment(ref _lastId);
        string _name = "";
        /// <summary>_dying: its destruction has begun (messages being sent); _destroyed: it is gone.</summary>
        internal bool _dying, _destroyed;

        public string name {
            get { return this is Component c ? c.gameObject.name : _name; }
            set { if (this is Component c) c.gameObject.name = value; else _name = value; }
        }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() { return _id; }
        public override int GetHashCode() { return _id; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && _destroyed; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool Alive(Object o) { return (object)o != null && !o._destroyed; }
        public static bool operator ==(Object x, Object y) {
            if ((object)x == null || (object)y == null) return !Alive(x) && !Alive(y);
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return Alive(exists); }

        /// <summary>Destroys the object at the end of the frame (EngineHost.RunFrame), or t seconds later.</summary>
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) {
            if (obj is Transform) Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead.");
            else if (Alive(obj)) EngineHost.QueueDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) {
            if (obj is Transform) Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead.");
            else if (Alive(obj)) obj.DestroyNow();
        }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }
        /// <summary>There is one scene and it is never unloaded.</summary>
        public static void DontDestroyOnLoad(Object target) { }

        internal void DestroyNow() {
            if (_dying || _destroyed) return;
            _dying = true;
            OnDestroyNow();
            _destroyed = true;
        }
        /// <summary>Sends the messages and unlinks the object; called once, by DestroyNow.</summary>
        internal virtual void OnDestroyNow() { }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T), false); }
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object { return (T)FindObjectOfType(typeof(T), includeInactive); }
        public static Object FindObjectOfType(Type type) { return FindObjectOfType(type, false); }
        public static Object FindObjectOfType(Type type, bool includeInactive) { return Find(type, includeInactive).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Find(typeof(T), false).Cast<T>().ToArray(); }
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object { return Find(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type) { return Find(type, false).ToArray(); }
        public static Object[] FindObjectsOfType(Type type, bool includeInactive) { return Find(type, includeInactive).ToArray(); }
        static IEnumerable<Object> Find(Type type, bool includeInactive) {
            foreach (var go in EngineHost.Scene()) {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go._components) if (type.IsInstanceOfType(c)) yield return c;
            }
        }
    }
}
