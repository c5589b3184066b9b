/*
 * Serves as the base for bar components that clamp the public value to [0,1] every frame and turn
 * it into an edge offset on _bar; subclasses choose the edge through GetBarValue. When _animated
 * is set, a change of more than 0.001 from the last animation target restarts a coroutine that
 * lerps from the old target to the new one over _duration seconds. Otherwise the bar is written
 * directly each frame.
 */
namespace Vellatix.UI
{
    using System;
    using System.Collections;
    using UnityEngine;

    [ExecuteInEditMode]
    public abstract class GUIProgressBarBase : MonoBehaviour
    {
        [SerializeField]
        private bool _animated;
        [SerializeField]
        protected RectTransform _area;
        [SerializeField]
        protected RectTransform _bar;

        /// <summary>
        /// Holds the target of the latest animation; it is updated when the coroutine starts, not
        /// when it ends.
        /// </summary>
        private float _currentValue;

        private void Start()
        {
            StartCoroutine(C_Update());
        }

        private IEnumerator C_Update()
        {
            yield return 0;
        }

        [Range(0f, 1f)]
        public float value;

        /// <summary>
        /// Subclasses return true to have the offset written to offsetMin, and false for offsetMax.
        /// </summary>
        protected abstract bool GetBarValue(float progress, out Vector2 offset);

        [SerializeField]
        private float _duration = 0.2f;

        private void Update()
        {
            // The clamp writes back into the public field, so a value of 1.3 set from outside
            // becomes 1.
            value = value > 1f ? (value = 1f) : value < 0f ? (value = 0f) : value;

            if (_animated && Math.Abs(value - _currentValue) > 0.001f)
            {
                // This stops the running animation, along with any other coroutine on this
                // component, before a new one starts.
                StopAllCoroutines();
                StartCoroutine(C_UpdateValue(value));
            }
            else
            {
                UpdateBarValue(value);
            }
        }

        private void UpdateBarValue(float progress)
        {
            Vector2 offset;
            if (GetBarValue(progress, out offset))
            {
                _bar.offsetMin = offset;
            }
            else
            {
                _bar.offsetMax = offset;
            }
        }

        private IEnumerator C_UpdateValue(float toValue)
        {
            float start = Time.time;
            // Example: going from 0.2 to 0.8 with a duration of 0.2 s shows 0.5 at 0.1 s, and
            // after the loop ends exactly 0.8 is written.
            float startValue = _currentValue;
            _currentValue = toValue;
            while (((Time.time - start) < _duration))
            {
                UpdateBarValue(Mathf.Lerp(startValue, toValue, (Time.time - start) / _duration));
                yield return 0;
            }

            UpdateBarValue(toValue);
        }
    }
}
