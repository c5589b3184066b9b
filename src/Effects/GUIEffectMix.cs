/*
 * Drives several child effects from one progress value, passing this effect's curve output through
 * each entry's own AnimationCurve before setting that child forward, so children can follow
 * different timings.
 */
using UnityEngine;

namespace Vellatix.Effects {
    public class GUIEffectMix : GUIEffect {
        [System.Serializable]
        public class EffectData {
            public AnimationCurve curve;
            public GUIEffect effect;
        }

        public EffectData[] effects;

        protected override void SetProgress(float percent) {
            for (int i = 0; i < effects.Length; i++) {
                EffectData effect = effects[i];
                effect.effect.SetProgress(true, effect.curve.Evaluate(percent));
            }
        }
    }
}
