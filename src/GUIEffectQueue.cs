/*
 * Plays its effects one after another, giving each a share of the total duration equal to its own
 * defaultTime.
 */
using UnityEngine;

namespace Vellatix {
    public class GUIEffectQueue : GUIEffect {
        public GUIEffect[] effects;
        private int _totalMilliseconds;

        protected override bool Initialize() {
            _totalMilliseconds = effects.Sum(GetEffectLength);
            return true;
        }

        protected override void SetProgress(float percent) {
            // With lengths 250 and 500 ms the total is 750: percent 0.5 gives 375, so the first
            // child gets 1 and the second 125/500 = 0.25. Zero-length children stay at 0.
            int time = Mathf.FloorToInt(percent * _totalMilliseconds);
            foreach (GUIEffect effect in effects) {
                int length = GetEffectLength(effect);
                effect.SetProgress(true, Mathf.InverseLerp(0f, length, time));
                time -= length;
            }
        }

        private static int GetEffectLength(GUIEffect effect) {
            return SecondsToMilliseconds(Mathf.Max(0f, effect.defaultTime));
        }

        private static int SecondsToMilliseconds(float seconds) {
            return Mathf.FloorToInt(seconds * 1000f);
        }
    }
}
