namespace Vellatix.Duels
{
    /// <summary>
    /// The menu's fight button: asks the server for a loot opponent and opens the versus screen against it.
    /// </summary>
    public class LootFightGUIView : GUIView
    {
        public void Fight()
        {
            App.instance.GetOpponent(false, opponent => GUIGame.instance.ShowVersusScreen(BattleOpponentsPair.FromLootOpponent(opponent)));
        }
    }
}
