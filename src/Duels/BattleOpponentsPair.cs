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
        /// The opponent's place in the ranking group; null for a loot battle.
        /// </summary>
        public Rank rank;

        /// <summary>
        /// The player against an opponent of a loot (unranked) battle.
        /// </summary>
        public static BattleOpponentsPair FromLootOpponent(Character opponent)
        {
            return new BattleOpponentsPair { player1Character = App.instance.profile.character, player2Character = opponent };
        }

        /// <summary>
        /// The two characters of a battle the player has already, such as the tutorial's.
        /// </summary>
        public static BattleOpponentsPair FromBattle(BaseBattle battle)
        {
            return new BattleOpponentsPair { player1Character = battle.player1Character, player2Character = battle.player2Character, battle = battle };
        }

        /// <summary>
        /// The player against a player of the ranking group.
        /// </summary>
        public static BattleOpponentsPair FromRank(Rank rank)
        {
            return new BattleOpponentsPair { player1Character = App.instance.profile.character, player2Character = rank.character, ranked = true, rank = rank };
        }
    }
}
