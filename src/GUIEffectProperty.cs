/*
 * Writes the curve output times _multiplier to a float property through a PropertyDelegate; with
 * multiplier 2, output 0.5 writes 1.
 */
using UnityEngine;

namespace Vellatix {
    public class GUIEffectProperty : GUIEffect {
        [SerializeField, PropertyDelegateSettings(typeof(float))]
        PropertyDelegate _propertyDelegate;
        [SerializeField]
        private float _multiplier = 1f;

        protected override void SetProgress(float percent) {
            _propertyDelegate.Set(percent * _multiplier);
        }

        /// <summary>
        /// Needs a delegate that initializes as float and is both readable and writable.
        /// </summary>
        protected override bool Initialize() {
            if (_propertyDelegate == null) {
                return false;
            }
            bool result = _propertyDelegate.Initialize<float>(Application.isPlaying);
            return result && _propertyDelegate.canRead && _propertyDelegate.canWrite;
        }
    }
}
