/*
 * Base for a GUI effect whose state is one progress value in 0..1, either set directly or animated
 * over time by a coroutine. All changes go through SafeSetProgress, which stores the clamped
 * position in _normalizedTime, maps it through curve and hands the result to the subclass's
 * abstract SetProgress. Play and SetProgress call CheckInitialization first and do nothing while
 * it fails. Playing backward flips percent, so progress always reads as distance along the forward
 * direction.
 */
using UnityEngine;

namespace Vellatix {
    public abstract class GUIEffect : MonoBehaviour {
        /// <summary>
        /// Seconds a full 0-to-1 sweep takes when Play gets no time; a play starting midway takes
        /// proportionally less.
        /// </summary>
        [SerializeField]
        private float _defaultTime = 0.25f;
        public AnimationCurve curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        private float _normalizedTime;
        [System.NonSerialized]
        private bool _initialized;
        [SerializeField]
        private bool _useGameTime = false;

        #region Life
        public float defaultTime {
            get {
                return _defaultTime;
            }
        }

        public float progress {
            get {
                return _normalizedTime;
            } 
            set{
                this.SetProgress(true, value);
            }
        }

        /// <summary>
        /// Game time stops and slows with Time.timeScale, while unscaled time keeps running, which
        /// lets effects animate during a pause.
        /// </summary>
        public float timer {
            get {
                return _useGameTime ? Time.time : Time.unscaledTime;
            }
        }

        /// <summary>
        /// Initialize is retried on every call until it succeeds once, with a warning logged for
        /// each failure; after success it is not called again.
        /// </summary>
        public bool CheckInitialization() {
            if (!_initialized && !Initialize()) {
                Debug.LogWarning("Not initialized");
                return false;
            }
            _initialized = true;
            return true;
        }

        protected abstract void SetProgress(float percent);

        
        private float GetProgressValue(float time) {
            return curve.Evaluate(time);
        }
        #endregion
        #region Control
        protected class PlayData {
            public readonly bool forward;
            public readonly float time;

            public PlayData(bool forward, float time) {
                this.forward = forward;
                this.time = time;
            }
        }

        public Coroutine Play(bool forward) {
            return this.Play(forward, _defaultTime);
        }

        public Coroutine Play(bool forward, float time) {
            if (!enabled) {
                Debug.LogWarning("Effect not enabled", this);
                return null;
            }
            if (!CheckInitialization()) {
                return null;
            }
            this.StopCoroutine<PlayData>(C_Play);
            PlayData data = new PlayData(forward, time);
            if (time <= 0f) {
                SafeSetProgress(forward, 1f);
                return null;
            }
            return this.StartCoroutine<PlayData>(C_Play, data);
        }

        private System.Collections.IEnumerator C_Play(PlayData playData) {
            bool forward = playData.forward;
            float time = playData.time;
            // Converts the stored forward position into progress along the chosen direction, so a
            // backward play from progress 0.3 starts at 0.7; with time 0.25 it reaches 1 after
            // 0.075 s.
            float startPercent = !forward ? 1f - _normalizedTime : _normalizedTime;
            float percent = startPercent;
            float startTime = timer;
            while (percent < 1f) {
                percent = Mathf.Clamp01((timer - startTime) / time + startPercent);
                SafeSetProgress(forward, percent);
                yield return 0;
            }
            SafeSetProgress(forward, 1f);
        }

        public void Stop() {
            this.StopCoroutine<PlayData>(C_Play);
        }

        public void SetProgress(bool forward, float percent) {
            if (!CheckInitialization()) {
                return;
            }
            SafeSetProgress(forward, percent);
        }

        private void SafeSetProgress(bool forward, float percent) {
            // Backward percent is stored flipped: forward false with percent 0.2 stores 0.8, and
            // curve is evaluated at 0.8.
            _normalizedTime = Mathf.Clamp01(!forward ? 1f - percent : percent);
            SetProgress(GetProgressValue(_normalizedTime));
        }

        protected virtual bool Initialize() {
            return true;
        }
        #endregion
    }
}
