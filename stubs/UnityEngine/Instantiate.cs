// Stand-in for the Unity engine (UnityEngine): Object.Instantiate, a deep copy of a GameObject hierarchy or a ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine {
    public partial class Object {
        public static Object Instantiate(Object original) { return Clone(original, null, false, null); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, false, (position, rotation)); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, false, (position, rotation)); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, false, (position, rotation)); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, false, (position, rotation)); }

        /// <summary>
        /// Copies the whole hierarchy of the GameObject (a component's GameObject) as dormant objects with every serialized
        /// field; references into the original hierarchy point at the copy. Then parents the copy and brings it to life
        /// (Awake, OnEnable, Start queued). Returns the copy of original.
        /// </summary>
        static Object Clone(Object original, Transform parent, bool worldPositionStays, (Vector3 position, Quaternion rotation)? at) {
            if (original is ScriptableObject so) {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                copy.name = so.name + "(Clone)";
                CopyFields(so, copy, null);
                AssetLoader.Awaken(copy);
                return copy;
            }
            // A null original fails here with a NullReferenceException, where Unity throws an
            // ArgumentException before copying anything.
            var go = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var root = CloneTree(go, map);
            root.name = go.name + "(Clone)";
            foreach (var pair in map) if (pair.Key is Component c) CopyFields(c, pair.Value, map);
            root.transform.SetParent(parent, worldPositionStays);
            if (at != null) { root.transform.position = at.Value.position; root.transform.rotation = at.Value.rotation; }
            GameObject.BringToLife(root);
            return map[original];
        }
        static GameObject CloneTree(GameObject go, Dictionary<Object, Object> map) {
            var copy = GameObject.CreateAsset(go.name);
            copy._activeSelf = go._activeSelf;
            copy.layer = go.layer;
            copy.tag = go.tag;
            map[go] = copy;
            var used = new HashSet<Component>();
            foreach (var c in go._components) map[c] = AssetLoader.Take(copy, c.GetType(), used);
            Transform from = go.transform, to = copy.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            foreach (var child in from._children) CloneTree(child.gameObject, map).transform.SetParent(to, false);
            return copy;
        }
        static void CopyFields(object from, object to, Dictionary<Object, Object> map) {
            foreach (var f in AssetLoader.Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, 0));
            if (from is Behaviour b) ((Behaviour)to)._enabled = b._enabled;
        }
        /// <summary>A copy of a serialized value: plain objects, arrays and lists are new; a reference into the copied
        /// hierarchy is re-pointed, other references kept.</summary>
        static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth) {
            if (value == null) return AssetLoader.Default(type, depth);
            if (value is Object o) return map != null && map.TryGetValue(o, out var copy) ? copy : o;
            if (AssetLoader.ElementType(type) is Type e)
                return AssetLoader.MakeList(type, e, ((IList)value).Cast<object>().Select(x => CopyValue(x, e, map, depth)).ToList());
            if (!AssetLoader.Plain(type)) return value;
            if (depth >= 10) return null;
            var to = AssetLoader.New(type);
            foreach (var f in AssetLoader.Fields(type)) f.SetValue(to, CopyValue(f.GetValue(value), f.FieldType, map, depth + 1));
            return to;
        }
    }
}
