// Stand-in for the Unity engine (UnityEngine): the legacy Animation component, its states and clips, AnimationCurve and Keyframe.
using System;
using System.Collections.Generic;
namespace UnityEngine {
    /// <summary>
    /// Imitates Unity's legacy Animation component. Named states advance their time from Time.time
    /// whenever they are read, and AnimationCurve evaluates its keys by Hermite interpolation.
    /// </summary>
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    /// <summary>A clip holds no curves here: only its length and wrap mode.</summary>
    public class AnimationClip : Object {
        public float length;
        public WrapMode wrapMode;
    }

    /// <summary>A playing state's time runs with Time.time at speed; a Once (Default) state stops at its end.
    /// Sampling applies nothing (clips have no curves).</summary>
    public sealed class AnimationState {
        float _time, _stamp, _speed = 1f;
        bool _enabled;
        internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; wrapMode = clip.wrapMode; }
        public AnimationClip clip { get; }
        public string name { get; set; }
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length => clip.length;
        public bool enabled { get { Run(); return _enabled; } set { Run(); _enabled = value; } }
        public float speed { get { return _speed; } set { Run(); _speed = value; } }
        public float time { get { Run(); return _time; } set { _time = value; _stamp = Time.time; } }
        public float normalizedTime { get { return length == 0f ? 0f : time / length; } set { time = value * length; } }
        void Run() {
            float dt = Time.time - _stamp;
            _stamp = Time.time;
            if (!_enabled || dt == 0f || _speed == 0f) return;
            _time += dt * _speed;
            if ((wrapMode == WrapMode.Once || wrapMode == WrapMode.Default) && (_time >= length || _time < 0f)) { _enabled = false; _time = 0f; }
        }
    }

    public sealed class Animation : Behaviour {
        readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
        /// <summary>The clips besides the default one (an asset sets "_animations").</summary>
        AnimationClip[] _animations = new AnimationClip[0];
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name] {
            get {
                if (!_states.TryGetValue(name, out var s)) {
                    var c = GetClip(name);
                    if (c == null) return null;
                    _states[name] = s = new AnimationState(c, name);
                    if (wrapMode != WrapMode.Default) s.wrapMode = wrapMode;
                }
                return s;
            }
        }
        public AnimationClip GetClip(string name) {
            if (_states.TryGetValue(name, out var s)) return s.clip;
            if (clip != null && clip.name == name) return clip;
            return Array.Find(_animations, c => c != null && c.name == name);
        }
        public void AddClip(AnimationClip clip, string newName) { _states[newName] = new AnimationState(clip, newName); }

        public bool isPlaying { get { foreach (var s in _states.Values) if (s.enabled) return true; return false; } }
        public bool IsPlaying(string name) { return _states.TryGetValue(name, out var s) && s.enabled; }
        public bool Play() { return clip != null && Play(clip.name); }
        /// <summary>Starts the named state from its beginning and stops the others.</summary>
        public bool Play(string animation) {
            var s = this[animation];
            if (s == null) return false;
            Stop();
            s.enabled = true;
            s.weight = 1f;
            return true;
        }
        public void Stop() { foreach (var s in _states.Values) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { if (_states.TryGetValue(name, out var s)) { s.enabled = false; s.time = 0f; } }
        /// <summary>
        /// Does nothing, unlike Unity, which applies the current pose of every enabled state to the
        /// object at once.
        /// </summary>
        public void Sample() { }
    }

    [Serializable]
    public struct Keyframe {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent) {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    /// <summary>Keys sorted by time; cubic Hermite between keys with their tangents (an infinite tangent holds
    /// the value); before the first and after the last key the curve keeps their values.</summary>
    [Serializable]
    public class AnimationCurve {
        Keyframe[] _keys;
        public AnimationCurve() { _keys = new Keyframe[0]; }
        public AnimationCurve(params Keyframe[] keys) { _keys = (Keyframe[])keys.Clone(); }
        public Keyframe[] keys { get { return (Keyframe[])_keys.Clone(); } set { _keys = (Keyframe[])value.Clone(); } }
        public int length => _keys.Length;

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float t = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, t), new Keyframe(timeEnd, valueEnd, t, 0f));
        }
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public float Evaluate(float time) {
            int n = _keys.Length;
            if (n == 0) return 0f;
            if (time <= _keys[0].time) return _keys[0].value;
            if (time >= _keys[n - 1].time) return _keys[n - 1].value;
            int i = 1;
            while (_keys[i].time < time) i++;
            Keyframe a = _keys[i - 1], b = _keys[i];
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent
                + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
        }
    }
}
