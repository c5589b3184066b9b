namespace Vellatix.Duels
{
    /// <summary>
    /// A mastery's detail row; its battle actions open the action details popup.
    /// </summary>
    public class MasteryDetailGUIItemView : GUIItemView
    {
        /// <summary>
        /// A battle action as the mastery details list it; its content comes with the masteries screen.
        /// </summary>
        public class MasteryBattleActionGUIWrapper
        {
        }
    }
}
