using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Duels
{
    /// <summary>
    /// A battle as the server sends it: the location, both fighters with their starting health, the
    /// ordered actions the server played out and the winner. The client only replays it.
    /// </summary>
    public class BaseBattle
    {
        public BaseBattle(IDictionary<string, object> data)
        {
            location = data.GetDBItem<LocationInfo>("location");
            player1Character = new Character(data.GetChild<IDictionary<string, object>>("player1Character"));
            player2Character = new Character(data.GetChild<IDictionary<string, object>>("player2Character"));
            player1Health = data.GetInt32("player1Health");
            player2Health = data.GetInt32("player2Health");
            actions = data.GetDecodings<BattleAction>("actions").ToList();
            winner = data.GetInt32("winner");
        }

        public LocationInfo location { get; private set; }

        /// <summary>
        /// The player.
        /// </summary>
        public Character player1Character { get; private set; }

        /// <summary>
        /// The opponent.
        /// </summary>
        public Character player2Character { get; private set; }

        public int player1Health { get; private set; }
        public int player2Health { get; private set; }

        /// <summary>
        /// In the order they are played.
        /// </summary>
        public List<BattleAction> actions { get; private set; }

        /// <summary>
        /// 1 when the player won, 2 when the opponent did.
        /// </summary>
        public int winner { get; private set; }

        public bool isWin
        {
            get { return winner == 1; }
        }

        /// <summary>
        /// Takes the server's reply to the battle's completion.
        /// </summary>
        public virtual void ApplyChanges(IDictionary<string, object> json)
        {
        }
    }
}
