// Stand-in for the Unity engine (UnityEngine): Behaviour, MonoBehaviour and the messages found by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace UnityEngine {
    public class Behaviour : Component {
        internal bool _enabled = true;
        public bool enabled {
            get { return _enabled; }
            set { if (_enabled == value) return; _enabled = value; (this as MonoBehaviour)?.Sync(); }
        }
        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour {
        /// <summary>Awake done; OnEnable done (not yet undone by OnDisable); Start done; waiting for Start.</summary>
        internal bool _awoken, _onEnabled, _started, _startQueued;

        /// <summary>Sends what the current state calls for: Awake, OnEnable (and queues Start) or OnDisable.</summary>
        internal void Sync() {
            if (_dying || _destroyed) return;
            if (!gameObject.live) {
                if (_onEnabled) { _onEnabled = false; Messages.Call(this, "OnDisable"); }
                if (!gameObject.isAsset) Coroutine.StopAll(this, c => true);
                return;
            }
            if (!_awoken) {
                _awoken = true;
                Messages.Call(this, "Awake");
                if (_dying || _destroyed || !gameObject.live) return;
            }
            if (_enabled && !_onEnabled) {
                _onEnabled = true;
                Messages.Call(this, "OnEnable");
                if (!_started && !_startQueued) { _startQueued = true; EngineHost._starts.Add(this); }
            } else if (!_enabled && _onEnabled) {
                _onEnabled = false;
                Messages.Call(this, "OnDisable");
            }
        }
        internal override void OnDestroyNow() {
            if (_onEnabled) { _onEnabled = false; Messages.Call(this, "OnDisable"); }
            if (_awoken) Messages.Call(this, "OnDestroy");
            Coroutine.StopAll(this, c => true);
            base.OnDestroyNow();
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value) {
            var r = Messages.Invoke(this, methodName, value) as IEnumerator;
            if (r == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return StartCoroutine(r, methodName);
        }
        Coroutine StartCoroutine(IEnumerator routine, string methodName) {
            if (!gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine) { Coroutine.StopAll(this, c => c.routine == routine); }
        public void StopCoroutine(Coroutine routine) { Coroutine.StopAll(this, c => c == routine); }
        public void StopCoroutine(string methodName) { Coroutine.StopAll(this, c => c.methodName == methodName); }
        public void StopAllCoroutines() { Coroutine.StopAll(this, c => true); }

        public static void print(object message) { Debug.Log(message); }
    }

    /// <summary>Finds and calls message methods by name: any access, declared in the type or a base type.</summary>
    internal static class Messages {
        static readonly Dictionary<(Type, string), MethodInfo> _cache = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo Find(Type type, string name) {
            lock (_cache) {
                if (!_cache.TryGetValue((type, name), out var m)) {
                    for (var t = type; t != null && m == null; t = t.BaseType)
                        m = t.GetMethods(Flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                    _cache[(type, name)] = m;
                }
                return m;
            }
        }
        /// <summary>Calls the message on target if it has it (one argument if the method takes one) and returns
        /// whether it had it. A returned IEnumerator starts as a coroutine; an exception is logged.</summary>
        internal static bool Call(Object target, string name, object arg = null) {
            var m = Find(target.GetType(), name);
            if (m == null) return false;
            // Any message that returns an IEnumerator, Awake included, runs as a coroutine here,
            // while Unity does not run Awake as a coroutine.
            if (Invoke(target, name, arg) is IEnumerator r && target is MonoBehaviour mb && mb.gameObject.activeInHierarchy)
                Coroutine.Start(mb, r, null);
            return true;
        }
        internal static object Invoke(Object target, string name, object arg) {
            var m = Find(target.GetType(), name);
            if (m == null) return null;
            try {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            } catch (TargetInvocationException e) {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }
}
