// Stand-in for the Unity engine (UnityEngine): Animator, its controllers and state info; a trigger plays the state of its name for the clip's length.
using System;
using System.Collections.Generic;
namespace UnityEngine {
    /// <summary>The state info: a state is named by its clip (the controller's clip of that name).</summary>
    public struct AnimatorStateInfo {
        public int shortNameHash { get; internal set; }
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) { return Animator.StringToHash(name) == shortNameHash; }
    }

    /// <summary>Holds the clips; the state of a name plays the clip of that name (an asset sets "_clips").</summary>
    public class RuntimeAnimatorController : Object {
        AnimationClip[] _clips = new AnimationClip[0];
        public AnimationClip[] animationClips => (AnimationClip[])_clips.Clone();
        /// <summary>The clip the state of this name hash plays, or null.</summary>
        internal virtual AnimationClip Clip(int hash) { return Array.Find(_clips, c => c != null && Animator.StringToHash(c.name) == hash); }
    }

    /// <summary>Replaces clips of another controller; overrides are kept by the index of the original clip
    /// (an asset sets "_controller" and "_overrides").</summary>
    public class AnimatorOverrideController : RuntimeAnimatorController {
        RuntimeAnimatorController _controller;
        AnimationClip[] _overrides = new AnimationClip[0];
        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { _controller = controller; }
        public RuntimeAnimatorController runtimeAnimatorController { get { return _controller; } set { _controller = value; } }
        AnimationClip[] originals => _controller != null ? _controller.animationClips : new AnimationClip[0];
        public int overridesCount => originals.Length;
        AnimationClip[] overrides {
            get { if (_overrides.Length != overridesCount) Array.Resize(ref _overrides, overridesCount); return _overrides; }
        }
        /// <summary>The override of the original clip, or the original itself.</summary>
        public AnimationClip this[AnimationClip clip] {
            get { int i = Array.IndexOf(originals, clip); return i >= 0 && overrides[i] != null ? overrides[i] : clip; }
            set { int i = Array.IndexOf(originals, clip); if (i >= 0) overrides[i] = value; }
        }
        public void GetOverrides(List<KeyValuePair<AnimationClip, AnimationClip>> overrides) {
            overrides.Clear();
            var o = originals;
            for (int i = 0; i < o.Length; i++) overrides.Add(new KeyValuePair<AnimationClip, AnimationClip>(o[i], this.overrides[i]));
        }
        public void ApplyOverrides(IList<KeyValuePair<AnimationClip, AnimationClip>> overrides) {
            foreach (var pair in overrides) this[pair.Key] = pair.Value;
        }
        internal override AnimationClip Clip(int hash) { var c = _controller?.Clip(hash); return c != null ? this[c] : null; }
    }

    /// <summary>
    /// A plain stand-in: SetTrigger enters the state of the trigger's name for its clip's length (overrides included;
    /// no clip: no time), then the animator is back in "Idle". Bools, ints and floats keep what was set.
    /// </summary>
    public class Animator : Behaviour {
        static readonly int _idle = StringToHash("Idle");
        readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        (int hash, float start, float length) _state;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        public Vector3 deltaPosition => Vector3.zero;
        public Quaternion deltaRotation => Quaternion.identity;

        public static int StringToHash(string name) {
            int h = 0;
            foreach (char c in name) h = unchecked(h * 31 + c);
            return h;
        }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) {
            var clip = runtimeAnimatorController?.Clip(id);
            _state = (id, Time.time, clip != null ? clip.length : 0f);
        }
        public void SetBool(string name, bool value) { _parameters[name] = value; }
        public bool GetBool(string name) { return _parameters.TryGetValue(name, out var v) && (bool)v; }
        public void SetInteger(string name, int value) { _parameters[name] = value; }
        public int GetInteger(string name) { return _parameters.TryGetValue(name, out var v) ? (int)v : 0; }
        public void SetFloat(string name, float value) { _parameters[name] = value; }
        public float GetFloat(string name) { return _parameters.TryGetValue(name, out var v) ? (float)v : 0f; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
            float t = Time.time - _state.start;
            if (_state.hash != 0 && t < _state.length)
                return new AnimatorStateInfo { shortNameHash = _state.hash, length = _state.length, normalizedTime = t / _state.length };
            var idle = runtimeAnimatorController?.Clip(_idle);
            float length = idle != null ? idle.length : 0f;
            t = _state.hash == 0 ? Time.time : t - _state.length;
            return new AnimatorStateInfo { shortNameHash = _idle, length = length, normalizedTime = length > 0f ? t / length : 0f };
        }
    }
}
