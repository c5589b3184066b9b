/*
 * Item model that binds a NoticeInfo to its live notice from NoticeController and exposes whether
 * it has notices and how to clear them. While enabled it listens to NoticeController.noticeChanged
 * and refreshes only for its own info.
 */
using UnityEngine;

namespace Vellatix.Duels.Notices
{
    public class ItemModelNoticeInfo : ItemModel
    {
        public NoticeInfo info
        {
            get
            {
                return GetItem<NoticeInfo>();
            }
        }

        public INotice notice
        {
            get
            {
                return NoticeController.instance.GetNotice(info);
            }
        }

        public bool hasNotices
        {
            get
            {
                return notice.HasNotices();
            }
        }

        public void ClearNotices()
        {
            notice.ClearNotices();
        }

        void OnEnable()
        {
            NoticeController.noticeChanged += NoticeControllerOnNoticeChanged;
        }

        void OnDisable()
        {
            NoticeController.noticeChanged -= NoticeControllerOnNoticeChanged;
        }

        void NoticeControllerOnNoticeChanged(NoticeInfo noticeInfo)
        {
            // Skips changes to other notices, so each view refreshes only for the notice it shows.
            if (noticeInfo == info)
            {
                OnDataChanged();
            }

        }
    }
}
