/*
 * INotice that never has notices and ignores requests to clear them.
 */
using UnityEngine;

namespace Vellatix.Duels.Notices
{
    public class NoticeEmpty : MonoBehaviour, INotice
    {
        public bool HasNotices()
        {
            return false;
        }

        public void ClearNotices()
        {
        }
    }
}
