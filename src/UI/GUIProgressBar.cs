/*
 * Supplies the horizontal fill for GUIProgressBarBase: progress becomes an inset of one bar edge
 * equal to the unfilled share of the area width.
 */
namespace Vellatix.UI
{
    using System.Collections;
    using UnityEngine;
    
    [ExecuteInEditMode]
    public class GUIProgressBar : GUIProgressBarBase
    {
        [SerializeField]
        private bool _rightToLeft;

        private void Start()
        {
            StartCoroutine(C_Update());
        }

        private IEnumerator C_Update()
        {
            yield return 0;
        }

        protected override bool GetBarValue(float progress, out Vector2 offset)
        {
            if (_rightToLeft)
            {
                // Example: an area 200 wide at progress 0.25 gives 150. Right-to-left moves the
                // left edge to offsetMin.x = 150, and returning true makes the base write
                // offsetMin.
                float width = _area.rect.width * (1 - progress);
                offset = _bar.offsetMin;
                offset.x = width;
                return true;
            }
            else
            {
                // Otherwise the right edge is pulled in through offsetMax.x = -150, and returning
                // false makes the base write offsetMax.
                float width = _area.rect.width * (1 - progress);
                offset = _bar.offsetMax;
                offset.x = -width;
                return false;
            }
        }
    }
}
