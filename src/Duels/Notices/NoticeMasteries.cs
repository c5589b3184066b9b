/*
 * Masteries notice that is active while the mastery point currency exceeds the locally stored seen
 * count. The state is computed on each query rather than cached. Any update to the configured
 * currency announces a change.
 */
using UnityEngine;

namespace Vellatix.Duels.Notices
{
    public class NoticeMasteries : MonoBehaviour, INotice
    {
        [NotNullField]
        public ClientCurrencyInfo masteryPointCurrency;

        public int freeMasteryPointAmount
        {
            get
            {
                return masteryPointCurrency.value;
            }
        }

        public bool HasUnseenMasteries()
        {
            // Example: 3 points with 1 seen raises a notice; after ClearNotices stores 3, it stays
            // clear until points rise above 3.
            return ProfileLocalData.instance.masteriesSeenCount < freeMasteryPointAmount;
        }

        public bool HasNotices()
        {
            return HasUnseenMasteries();
        }

        public void ClearNotices()
        {
            // Stores the current point total as seen, which makes HasUnseenMasteries false until
            // more points arrive.
            ProfileLocalData.instance.masteriesSeenCount = freeMasteryPointAmount;
            NoticeController.MarkNoticeAsChanged(this);
        }

        void OnEnable()
        {
            ClientCurrencyInfo.Updated += ClientCurrencyInfoOnUpdated;
        }

        void OnDisable()
        {
            ClientCurrencyInfo.Updated -= ClientCurrencyInfoOnUpdated;
        }

        void ClientCurrencyInfoOnUpdated(ClientCurrencyInfo currencyInfo)
        {
            if (currencyInfo == masteryPointCurrency)
            {
                NoticeController.MarkNoticeAsChanged(this);
            }
        }

    }
}
