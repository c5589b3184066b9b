/*
 * Singleton registry that maps each database NoticeInfo to an INotice component created from that
 * info's prefab under this object. Notices announce state changes through MarkNoticeAsChanged,
 * which raises the static noticeChanged event that views subscribe to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Duels.Notices
{
    public class NoticeController : Singleton<NoticeController>
    {
        public static event Action<NoticeInfo> noticeChanged;

        private Dictionary<NoticeInfo, INotice> _notices = new Dictionary<NoticeInfo, INotice>();

        void Start()
        {
            foreach (var info in DB.GetItems<NoticeInfo>())
            {
                // Add throws if the same info appears twice, and lookups made before Start find an
                // empty map.
                _notices.Add(info, DBUtils.InstantiatePrefab(info, transform).GetComponent<INotice>());
            }
        }

        protected override NoticeController GetThis()
        {
            return this;
        }

        public INotice GetNotice(NoticeInfo noticeInfo)
        {
            return _notices.GetValue(noticeInfo);
        }

        public static void MarkNoticeAsChanged(NoticeInfo info)
        {
            CommonUtils.SafeInvoke(noticeChanged, info);
        }

        public static void MarkNoticeAsChanged(INotice notice)
        {
            // Recovers the NoticeInfo from the notice's own component, so notices need not hold
            // their info.
            MarkNoticeAsChanged(DBUtils.GetDBItem<NoticeInfo>((Component)notice));
        }
    }
}
