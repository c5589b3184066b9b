// Stand-in for the Unity engine (UnityEngine): ScriptableObject, a data object outside any GameObject.
using System;
namespace UnityEngine {
    public class ScriptableObject : Object {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        /// <summary>Creates the object and sends it Awake and OnEnable.</summary>
        public static ScriptableObject CreateInstance(Type type) {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Messages.Call(so, "Awake");
            Messages.Call(so, "OnEnable");
            return so;
        }
        internal override void OnDestroyNow() {
            Messages.Call(this, "OnDisable");
            Messages.Call(this, "OnDestroy");
        }
    }
}
