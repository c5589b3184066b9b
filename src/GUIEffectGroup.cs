/*
 * Forwards this effect's curve output unchanged to each effect in its list, and can fill the list
 * from this object and its children during initialization.
 */
using UnityEngine;

namespace Vellatix {
    [ExecuteInEditMode]
    public class GUIEffectGroup : GUIEffect {
        public GUIEffect[] effects;
        public bool getFromChildren;

        protected override bool Initialize() {
            if (getFromChildren) {
                effects = GetComponentsInChildren<GUIEffect>().Except(this).ToArray();
            }
            return true;
        }

        protected override void SetProgress(float percent) {
            for (int i = 0; i < effects.Length; i++) {
                effects[i].SetProgress(true, percent);
            }
        }
    }
}
