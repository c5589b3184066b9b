// Stand-in for the Unity engine (UnityEngine): EngineHost, the host's handle on the engine (frame loop, scene, settings).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace UnityEngine {
    /// <summary>
    /// Runs the engine headless. One frame: advance Time by a fixed step; pending Start; Update; coroutines that
    /// wait for the next frame, time, a condition, a coroutine or an operation; LateUpdate; OnGUI (once, drawing
    /// nothing); end-of-frame coroutines; due Destroy calls.
    /// </summary>
    public static class EngineHost {
        internal static readonly List<GameObject> _roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> _starts = new List<MonoBehaviour>();
        static readonly List<(Object obj, float time)> _destroyQueue = new List<(Object, float)>();

        /// <summary>Where Debug output goes.</summary>
        public static Action<string> log { get; set; } = Console.WriteLine;
        /// <summary>Folder of the JSON assets read by Resources.</summary>
        public static string resourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>Set by Quit (and Application.Quit).</summary>
        public static bool hasQuit { get; private set; }
        /// <summary>Raised by Reset, for caches (Resources, PlayerPrefs) to clear.</summary>
        internal static event Action onReset;
        /// <summary>The scene's root objects, in order.</summary>
        public static IEnumerable<GameObject> roots => _roots.ToArray();

        /// <summary>Every scene object, each parent before its children.</summary>
        internal static List<GameObject> Scene() {
            var list = new List<GameObject>();
            foreach (var go in _roots.ToArray()) go.Collect(list);
            return list;
        }
        internal static void QueueDestroy(Object obj, float t) { _destroyQueue.Add((obj, Time.time + t)); }

        /// <summary>Destroys every object and clears Time, coroutines and the caches.</summary>
        public static void Reset() {
            foreach (var go in _roots.ToArray()) go.DestroyNow();
            _roots.Clear();
            _starts.Clear();
            _destroyQueue.Clear();
            Coroutine.all.Clear();
            Time.Reset();
            hasQuit = false;
            onReset?.Invoke();
        }

        public static void RunFrame() {
            Time.Advance();
            while (_starts.Count > 0) {
                var starts = _starts.ToArray();
                _starts.Clear();
                foreach (var mb in starts) {
                    mb._startQueued = false;
                    if (mb._onEnabled && !mb._started && !mb._destroyed) { mb._started = true; Messages.Call(mb, "Start"); }
                }
            }
            Send("Update", true);
            Coroutine.Resume(false);
            Send("LateUpdate", true);
            GUI.BeginFrame();
            Send("OnGUI", true);
            GUI.EndFrame();
            Coroutine.Resume(true);
            for (int i; (i = _destroyQueue.FindIndex(d => d.time <= Time.time)) >= 0;) {
                var obj = _destroyQueue[i].obj;
                _destroyQueue.RemoveAt(i);
                if (obj) obj.DestroyNow();
            }
        }
        public static void RunFrames(int n) { for (int i = 0; i < n; i++) RunFrame(); }
        public static void RunSeconds(float s) { RunFrames((int)Math.Ceiling(s / Time.step - 0.001)); }
        /// <summary>Runs frames until the condition holds (checked before each frame) or maxSeconds have passed.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds) {
            int max = (int)Math.Ceiling(maxSeconds / Time.step - 0.001);
            for (int i = 0; !condition(); i++) {
                if (i >= max) return false;
                RunFrame();
            }
            return true;
        }
        /// <summary>Sends OnApplicationQuit, saves PlayerPrefs (if used) and sets hasQuit.</summary>
        public static void Quit() {
            Send("OnApplicationQuit", false);
            if (PlayerPrefs.loaded) PlayerPrefs.Save();
            hasQuit = true;
        }
        /// <summary>Sends OnApplicationPause(paused).</summary>
        public static void Pause(bool paused) { Send("OnApplicationPause", false, paused); }

        /// <summary>Sends a message to the behaviours of active scene objects: the started and enabled ones,
        /// or (not onlyRunning) all that had Awake.</summary>
        static void Send(string message, bool onlyRunning, object arg = null) {
            foreach (var go in Scene())
                foreach (var c in go._components.ToArray())
                    if (c is MonoBehaviour mb && !mb._destroyed && mb.gameObject.live && (onlyRunning ? mb._started && mb._onEnabled : mb._awoken))
                        Messages.Call(mb, message, arg);
        }
    }
}
