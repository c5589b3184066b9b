namespace Vellatix.Duels
{
    /// <summary>
    /// A battle action as a mastery's details show it (item: MasteryBattleActionGUIWrapper); it opens the
    /// action details popup.
    /// </summary>
    public class MasteryDetailGUIItemView : GUIItemView
    {
        /// <summary>
        /// A battle action as the mastery details list it: the player's action of that info, read anew on
        /// each access, so a levelled-up action shows at its new level.
        /// </summary>
        public class MasteryBattleActionGUIWrapper
        {
            public MasteryBattleActionGUIWrapper(BattleActionInfo info)
            {
                this.info = info;
            }

            public BattleActionInfo info { get; private set; }

            /// <summary>
            /// Null while the player does not own the action.
            /// </summary>
            public ProfileAction action
            {
                get { return App.instance.profile.actions.FirstOrDefault(a => a.info == info); }
            }
        }

        public MasteryBattleActionGUIWrapper battleAction
        {
            get { return GetItem<MasteryBattleActionGUIWrapper>(); }
        }

        public ProfileAction action
        {
            get { return battleAction.action; }
        }

        public void ShowDetails()
        {
            GUIGame.instance.ShowActionDetails(battleAction);
        }

        private void OnEnable()
        {
            Profile.OnActionChanged += Profile_OnActionChanged;
        }

        private void OnDisable()
        {
            Profile.OnActionChanged -= Profile_OnActionChanged;
        }

        private void Profile_OnActionChanged(ProfileAction originAction, ProfileAction newAction)
        {
            OnDataChanged();
        }
    }
}
