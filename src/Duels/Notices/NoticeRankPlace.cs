/*
 * Rank notice that is active while the player's current ranking place differs from the place last
 * recorded as seen. The flag is recalculated on ranking refreshes and on local data changes. It
 * stays false while no ranking data is loaded.
 */
using UnityEngine;

namespace Vellatix.Duels.Notices
{
    public class NoticeRankPlace : MonoBehaviour, INotice
    {
        private bool _currentState;

        public bool HasNotices()
        {
            return _currentState;
        }

        public void ClearNotices()
        {
            // With no ranking data there is no place to record, so clearing is skipped and the
            // flag keeps its value.
            if (!HasData())
            {
                return;
            }

            ProfileLocalData.instance.rankSeen = GetCurrentPlace();
            _currentState = false;
            NoticeController.MarkNoticeAsChanged(this);
        }

        void OnEnable()
        {
            RankingController.OnRefresh += Refresh;
            ProfileLocalData.DataChanged += Refresh;
        }

        void OnDisable()
        {
            RankingController.OnRefresh -= Refresh;
            ProfileLocalData.DataChanged -= Refresh;
        }

        public bool HasData()
        {
            var controller = RankingController.instance;
            return controller != null && controller.rankBase != null;
        }

        int GetCurrentPlace()
        {
            var controller = RankingController.instance;
            // An inactive rank counts as place -1, so switching between inactive and ranked also
            // raises the notice; for example, seen 5 and now inactive gives -1.
            return controller.rankBase.isActive ? controller.rankBase.place : -1;
        }

        [ContextMenu("Refresh")]
        void Refresh()
        {
            var newState = false;
            if (HasData())
            {
                var currentPlace = GetCurrentPlace();
                newState = ProfileLocalData.instance.rankSeen != currentPlace;
            }

            // The controller is notified only on a real change of the flag.
            if (newState != _currentState)
            {
                _currentState = newState;
                NoticeController.MarkNoticeAsChanged(this);
            }

        }
    }
}
