using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Vellatix.uGUI
{
    /// <summary>
    /// A scroll of pages side by side, one per child of the content. A drag always ends on a page, the
    /// nearest one that is not locked, and the scroll tells which page it is on and that the drag ended.
    /// </summary>
    public class ScrollrectAutoCloser : ScrollRect, IEndDragHandler
    {
        /// <summary>
        /// Get the index of the page the scroll has come to.
        /// </summary>
        [SerializeField, MessageDelegateSettings]
        private MessageDelegate[] _onPageChanged = new MessageDelegate[0];

        [SerializeField, MessageDelegateSettings]
        private MessageDelegate[] _onDragEnded = new MessageDelegate[0];

        private int[] _lockedIndexes = new int[0];
        private int _page;

        /// <summary>
        /// Setting it (e.g. from a binding) scrolls to that page.
        /// </summary>
        public int page
        {
            get { return _page; }
            set { CloseTo(value); }
        }

        private int lastPage
        {
            get { return Mathf.Max(content.childCount - 1, 0); }
        }

        /// <summary>
        /// Pages a drag cannot end on.
        /// </summary>
        public void UpdateLockedIndexes(int[] indexes)
        {
            _lockedIndexes = indexes;
        }

        /// <summary>
        /// Takes the pages as they are now and closes on the current one, as a drag ending there.
        /// </summary>
        public void Recalculate()
        {
            CloseTo(_page);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            CloseTo(Mathf.RoundToInt(horizontalNormalizedPosition * lastPage));
        }

        /// <summary>
        /// A locked page leaves the scroll on the page it was on.
        /// </summary>
        private void CloseTo(int index)
        {
            index = Mathf.Clamp(_lockedIndexes.Contains(index) ? _page : index, 0, lastPage);
            horizontalNormalizedPosition = lastPage > 0 ? (float)index / lastPage : 0f;
            if (index != _page)
            {
                _page = index;
                _onPageChanged.Invoke(index);
            }
            _onDragEnded.Invoke();
        }
    }
}
