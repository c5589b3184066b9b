namespace Vellatix.Duels
{
    /// <summary>
    /// The player's actions screen: one list row at a time shows its context menu, and an action in hand
    /// can be replaced by another one picked from the list.
    /// </summary>
    public class ProfileActionsGUIView : GUIView
    {
        public static ProfileActionsGUIView instance { get; private set; }

        private ProfileActionGUIListItemView _lastSelectedActionView;
        private ProfileAction _replacedAction;

        /// <summary>
        /// True while the next picked action replaces the one being replaced.
        /// </summary>
        public bool replaceMode
        {
            get { return _replacedAction != null; }
        }

        private void Awake()
        {
            instance = this;
        }

        private void OnEnable()
        {
            Profile.OnActionChanged += Profile_OnActionChanged;
        }

        private void OnDisable()
        {
            Profile.OnActionChanged -= Profile_OnActionChanged;
        }

        /// <summary>
        /// A levelled-up action takes the place of the old one in the lists.
        /// </summary>
        private void Profile_OnActionChanged(ProfileAction originAction, ProfileAction newAction)
        {
            UpdateLists();
        }

        /// <summary>
        /// The action lists read the profile anew: they come from the ActionsDataSource next to this view.
        /// </summary>
        private void UpdateLists()
        {
            GetComponent<ActionsDataSource>().UpdateReceivers();
        }

        /// <summary>
        /// The row whose context menu opens; the one opened before closes.
        /// </summary>
        public void SetLastSelectedActionView(ProfileActionGUIListItemView view)
        {
            if (_lastSelectedActionView != null && _lastSelectedActionView != view)
            {
                _lastSelectedActionView.CloseContext();
            }
            _lastSelectedActionView = view;
        }

        public void StartReplacing(ProfileAction action)
        {
            _replacedAction = action;
            OnDataChanged();
        }

        /// <summary>
        /// Only an action out of hand can take the hand slot of the one being replaced; picking any other
        /// leaves replace mode without a change.
        /// </summary>
        public void ConfirmReplacing(ProfileAction action)
        {
            if (_replacedAction.isInHand && !action.isInHand)
            {
                App.instance.profile.ApplyActionChange(_replacedAction, action);
            }
            _replacedAction = null;
            OnDataChanged();
            UpdateLists();
        }
    }
}
