using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Duels
{
    /// <summary>
    /// One action of a battle, as the server played it.
    /// </summary>
    public class BattleAction : JsonInfoContainer<BattleActionInfo>
    {
        /// <summary>
        /// Who takes the action: 1 the player, 2 the opponent.
        /// </summary>
        public int player { get; private set; }

        public DamageResult result { get; private set; }

        /// <summary>
        /// Picks the response clip of the action's animation.
        /// </summary>
        public int hitCount { get; private set; }

        /// <summary>
        /// The health an offensive action takes from the opponent, or a defensive one gives back to its user.
        /// </summary>
        public int value { get; private set; }

        public override void Decode(IDictionary<string, object> json)
        {
            base.Decode(json);
            player = json.GetInt32("player", 1);
            result = json.GetEnum("result", DamageResult.Success);
            hitCount = json.GetInt32("hitCount");
            value = json.GetInt32("value");
        }
    }
}
