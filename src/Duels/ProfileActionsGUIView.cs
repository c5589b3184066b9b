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

        public void ConfirmReplacing(ProfileAction action)
        {
            App.instance.profile.ApplyActionChange(_replacedAction, action);
            _replacedAction = null;
            OnDataChanged();
        }
    }
}
