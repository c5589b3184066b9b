namespace Vellatix.Duels
{
    /// <summary>
    /// The two characters of a coming battle, shown by the versus popup, and the battle once it is made.
    /// </summary>
    public class BattleOpponentsPair
    {
        public Character player1Character;
        public Character player2Character;
        public bool ranked;
        public BaseBattle battle;

        /// <summary>
        /// The player against an opponent of a loot (unranked) battle.
        /// </summary>
        public static BattleOpponentsPair FromLootOpponent(Character opponent)
        {
            return new BattleOpponentsPair { player1Character = App.instance.profile.character, player2Character = opponent };
        }
    }
}
