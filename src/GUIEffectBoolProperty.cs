/*
 * Turns effect progress into an on/off value written to a property through a PropertyDelegate,
 * switching at a threshold.
 */
using UnityEngine;

namespace Vellatix {
    public class GUIEffectBoolProperty : GUIEffect {
        [SerializeField, PropertyDelegateSettings(typeof(object), typeof(bool))]
        private PropertyDelegate _propertyDelegate;
        [SerializeField]
        private bool _inverse = false;
        [SerializeField]
        private float _enabledFrom = 0.5f;

        protected override void SetProgress(float percent) {
            bool val = _propertyDelegate.GetValue<bool>();
            // With _enabledFrom 0.5, curve output 0.4 gives false and 0.5 gives true; _inverse
            // swaps both, and the property is written only when it differs.
            bool newVal = (percent >= _enabledFrom) ^ _inverse;
            if (val != newVal) {
                _propertyDelegate.Set(newVal);
            }
        }

        protected override bool Initialize() {
            if (_propertyDelegate == null) {
                return false;
            }
            bool result = _propertyDelegate.Initialize<bool>(Application.isPlaying);
            return result && _propertyDelegate.canRead && _propertyDelegate.canWrite;
        }
    }
}
