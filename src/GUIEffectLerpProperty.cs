/*
 * Writes a float property through a PropertyDelegate, interpolating between _from and _to by the
 * curve output.
 */
using UnityEngine;

namespace Vellatix {
    public class GUIEffectLerpProperty : GUIEffect {
        [SerializeField, PropertyDelegateSettings(typeof(float))]
        PropertyDelegate _propertyDelegate;
        [SerializeField]
        private float _from;
        [SerializeField]
        private float _to = 1f;

        protected override void SetProgress(float percent) {
            // Unclamped, so a curve overshooting 1 goes past _to: from 0 to 10, output 1.2 writes
            // 12.
            _propertyDelegate.Set(Mathf.LerpUnclamped(_from, _to, percent));
        }

        protected override bool Initialize() {
            if (_propertyDelegate == null) {
                return false;
            }
            bool result = _propertyDelegate.Initialize<float>(Application.isPlaying);
            return result && _propertyDelegate.canRead && _propertyDelegate.canWrite;
        }
    }
}
