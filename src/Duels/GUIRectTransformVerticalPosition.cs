/*
 * Sets a RectTransform's vertical pivot from a value in place of its position, optionally inverted
 * and clamped.
 */
namespace Vellatix.Duels
{
    using UnityEngine;

    public class GUIRectTransformVerticalPosition : MonoBehaviour
    {
        [SerializeField]
        private bool _inverse;

        [SerializeField]
        private float _min;

        [SerializeField]
        private float _max = 1;

        public void SetPosition(float value)
        {
            value = !_inverse ? value : 1f - value;
            // Example: with _inverse set, an input of 0.2 becomes 0.8, is clamped to [_min, _max]
            // (0 to 1 by default), and is written as pivot y while x is kept.
            value = value < _min ? _min : value > _max ? _max : value;

            RectTransform t = transform as RectTransform;
            if (t != null)
            {
                t.pivot = new Vector2(t.pivot.x, value);
            }
        }
    }
}
