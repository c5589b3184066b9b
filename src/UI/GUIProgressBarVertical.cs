/*
 * Supplies the vertical counterpart of the progress bar: the unfilled share of the area height
 * becomes an inset of the bottom edge (offsetMin.y) when _upToDown is set, and otherwise of the
 * top edge (offsetMax.y, negated).
 */
namespace Vellatix.UI
{
    using UnityEngine;

    [ExecuteInEditMode]
    public class GUIProgressBarVertical : GUIProgressBarBase
    {
        [SerializeField]
        private bool _upToDown;

        protected override bool GetBarValue(float progress, out Vector2 offset)
        {
            if (_upToDown)
            {
                // Example: an area 300 high at progress 0.6 gives an inset of 120. Returning true
                // makes the base write offsetMin, and the else branch returns false so offsetMax
                // is written instead.
                float height = _area.rect.height * (1 - progress);
                offset = _bar.offsetMin;
                offset.y = height;
                return true;
            }
            else
            {
                float height = _area.rect.height * (1 - progress);
                offset = _bar.offsetMax;
                offset.y = -height;
                return false;
            }
        }
    }
}
