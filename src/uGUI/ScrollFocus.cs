using UnityEngine;
using UnityEngine.UI;

namespace Vellatix
{
    /// <summary>
    /// Keeps one child of a horizontal scroll's content in focus: the one the scroll is at, or the one
    /// it is moving to.
    /// </summary>
    public class ScrollFocus : MonoBehaviour
    {
        [SerializeField]
        private ScrollRect _scrollRect;

        /// <summary>
        /// Normalized scroll positions per second.
        /// </summary>
        [SerializeField]
        private float _speed = 4f;

        private RectTransform _moveTarget;

        public ScrollRect scrollRect
        {
            get { return _scrollRect; }
        }

        private int lastIndex
        {
            get { return _scrollRect.content.childCount - 1; }
        }

        /// <summary>
        /// Null when the content is empty.
        /// </summary>
        public RectTransform focusTarget
        {
            get
            {
                if (_moveTarget != null || lastIndex < 0)
                {
                    return _moveTarget;
                }
                return (RectTransform)_scrollRect.content.GetChild(Mathf.RoundToInt(_scrollRect.horizontalNormalizedPosition * lastIndex));
            }
        }

        /// <summary>
        /// Scrolls to the target, at once or over the next frames; a null target leaves the scroll where it is.
        /// </summary>
        public void SetFocusTarget(RectTransform target, bool immediate)
        {
            _moveTarget = target;
            if (immediate)
            {
                Move(1f);
            }
        }

        private void Update()
        {
            Move(_speed * Time.deltaTime);
        }

        private void Move(float maxDelta)
        {
            if (_moveTarget == null)
            {
                return;
            }
            var position = lastIndex > 0 ? (float)_moveTarget.GetSiblingIndex() / lastIndex : 0f;
            _scrollRect.horizontalNormalizedPosition = Mathf.MoveTowards(_scrollRect.horizontalNormalizedPosition, position, maxDelta);
            if (_scrollRect.horizontalNormalizedPosition == position)
            {
                _moveTarget = null;
            }
        }
    }
}
