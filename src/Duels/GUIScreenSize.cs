/*
 * Each frame, in edit and play mode, sizes this RectTransform from the sizeDelta of a canvas: the
 * assigned one, or else the nearest parent Canvas. Width is the canvas width times widthPercent
 * plus widthAdditional, and height is computed the same way. The percentages are fractions, so the
 * defaults of 1 with no additions copy the canvas size.
 */
namespace Vellatix.Duels
{
    using UnityEngine;

    [ExecuteInEditMode]
    public class GUIScreenSize : MonoBehaviour
    {
        public Canvas canvas;

        public float widthPercent
        {
            get
            {
                return _widthPercent;
            }
            set
            {
                _widthPercent = value;
            }
        }

        public float heightPercent
        {
            get
            {
                return _heightPercent;
            }
            set
            {
                _heightPercent = value;
            }
        }

        public int widthAdditional
        {
            get
            {
                return _widthAdditional;
            }
            set
            {
                _widthAdditional = value;
            }
        }

        public int heightAdditional
        {
            get
            {
                return _heightAdditional;
            }
            set
            {
                _heightAdditional = value;
            }
        }

        [SerializeField]
        private int _widthAdditional;

        [SerializeField]
        private int _heightAdditional;

        [SerializeField]
        private float _widthPercent = 1f;

        [SerializeField]
        private float _heightPercent = 1f;

        private void Update()
        {
            RectTransform t = transform as RectTransform;
            // The parent lookup is used only when no canvas is assigned. If there is no
            // RectTransform or no canvas, nothing changes.
            Canvas c = canvas != null ? canvas : GetComponentInParent<Canvas>();
            if (t != null && c != null)
            {
                Vector2 parentSize = c.gameObject.GetComponent<RectTransform>().sizeDelta;

                // Example: a canvas sizeDelta of (1080, 1920) with widthPercent 0.5,
                // widthAdditional 20, heightPercent 1 and heightAdditional -100 gives (560, 1820).
                t.sizeDelta = new Vector2(parentSize.x * _widthPercent + _widthAdditional, parentSize.y * _heightPercent + _heightAdditional);
            }
        }
    }
}
