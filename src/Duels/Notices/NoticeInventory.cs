/*
 * Inventory notice that is active while local profile data holds unseen entries. The state is a
 * cached flag refreshed on ProfileLocalData.DataChanged. Clearing marks everything as seen and
 * announces the change.
 */
using UnityEngine;

namespace Vellatix.Duels.Notices
{
    public class NoticeInventory : MonoBehaviour, INotice
    {
        private bool _currentState;

        public bool HasNotices()
        {
            return _currentState;
        }

        public void ClearNotices()
        {
            ProfileLocalData.instance.ClearUnseen();
            _currentState = false;
            NoticeController.MarkNoticeAsChanged(this);
        }

        void OnEnable()
        {
            ProfileLocalData.DataChanged += ProfileLocalDataOnDataChanged;
        }

        void OnDisable()
        {
            ProfileLocalData.DataChanged -= ProfileLocalDataOnDataChanged;
        }

        [ContextMenu("Refresh")]
        void ProfileLocalDataOnDataChanged()
        {
            var newState = ProfileLocalData.instance.HasUnseen();
            // The controller is told only when the flag actually flips, so repeated data changes
            // cause no extra view refreshes.
            if (newState != _currentState)
            {
                _currentState = newState;
                NoticeController.MarkNoticeAsChanged(this);
            }
        }
    }
}
