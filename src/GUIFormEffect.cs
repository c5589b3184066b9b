/*
 * Shows and hides a form through IFormAppearance by playing the GUIEffect on the same object
 * forward to show and backward to hide. The form counts as ready whenever no playback is running.
 */
using UnityEngine;

namespace Vellatix {
    [RequireComponent(typeof(GUIEffect))]
    public class GUIFormEffect : GUIEffectManager, IFormAppearance {
        [SerializeField]
        private bool _showEffect = true;
        [SerializeField]
        private float _showTime = 0.25f;
        [SerializeField]
        private bool _hideEffect = true;
        [SerializeField]
        private float _hideTime = 0.25f;

        bool IFormAppearance.isReady {
            get {
                return !playing;
            }
        }

        protected override void Init() {
            // Puts the effect at its hidden end, progress 0, on first use.
            effect.SetProgress(false, 1f);
        }

        public void ShowImmediate() {
            PlayEffect(_showEffect, true, true, _showTime);
        }

        public Coroutine Show() {
            return PlayEffect(_showEffect, false, true, _showTime);
        }

        public void HideImmediate() {
            PlayEffect(_hideEffect, true, false, _hideTime);
        }

        public Coroutine Hide() {
            return PlayEffect(_hideEffect, false, false, _hideTime);
        }

        private Coroutine PlayEffect(bool effectEnabled, bool immediate, bool forward, float time) {
            StopEffect();
            // When the effect is switched off for this direction, the effect is left untouched.
            if (effectEnabled) {
                // Coroutines cannot start on an inactive object, so an inactive form, an immediate
                // request or a zero time jumps straight to the end state.
                if (!immediate && isActiveAndEnabled && time > 0f) {
                    return PlayEffect(forward, time);
                }
                effect.SetProgress(forward, 1f);
            }
            return null;
        }

        void IFormAppearance.Show(bool immediate) {
            if (immediate) {
                ShowImmediate();
            } else {
                Show();
            }
        }

        void IFormAppearance.Hide(bool immediate) {
            if (immediate) {
                HideImmediate();
            } else {
                Hide();
            }
        }


        GameObject IFormAppearance.gameObject {
            get {
                return gameObject;
            } 
        }
    }
}
