/*
 * Plays the GUIEffect found on the same GameObject from outside it, driving that effect's public
 * SetProgress from this component's own coroutine. Each step can wait for a physics update instead
 * of a frame. playing tracks whether a playback is running, and finished is raised when one runs
 * to its end. Subclasses hook setup through Init, which runs the first time effect is read.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Vellatix {
    public class GUIEffectManager : MonoBehaviour {
        public event Action finished;
        [Tooltip("Will be effect executed in the physics loop?")]
        public bool animatePhysics;
        private bool _playing;
        private GUIEffect _effect;
        private bool _isInited;

        public GUIEffect effect {
            get {
                CheckInit();
                return _effect;
            }
        }

        public bool playing {
            get {
                return _playing;
            }
        }

        private void CheckInit() {
            if (!_isInited) {
                _effect = GetComponent<GUIEffect>();
                // Set before Init runs, so an Init that reads effect does not start initialization
                // again.
                _isInited = true;
                Init();
            }
        }

        protected virtual void Init() {
        }

        public Coroutine PlayEffect(bool forward) {
            return this.PlayEffect(forward, effect.defaultTime);
        }

        public Coroutine PlayEffect(bool forward, float time) {
            StopEffect();
            // A zero or negative time jumps to the end without starting a coroutine and without
            // raising finished.
            if (time <= 0f) {
                effect.SetProgress(forward, 1f);
                return null;
            }
            return StartCoroutine(C_Play(forward, time));
        }

        protected IEnumerator C_Play(bool forward, float time) {
            _playing = true;
            float startPercent = effect.progress;
            if (!forward) {
                startPercent = 1f - startPercent;
            }
            float percent = startPercent;
            float startTime = effect.timer;
            while (percent < 1f) {
                percent = Mathf.Clamp01((effect.timer - startTime) / time + startPercent);
                effect.SetProgress(forward, percent);
                if (animatePhysics) {
                    yield return new WaitForFixedUpdate();
                } else {
                    yield return 0;
                }
            }
            effect.SetProgress(forward, 1f);
            _playing = false;
            finished.SafeInvoke();
        }

        /// <summary>
        /// A playback stopped this way never reaches finished; StopAllCoroutines ends every
        /// coroutine on this component, not only C_Play.
        /// </summary>
        public void StopEffect() {
            if (_playing) {
                StopAllCoroutines();
                _playing = false;
            }
        }
    }
}
