using System.Collections.Generic;

namespace Vellatix.Duels
{
    /// <summary>
    /// A battle against a loot opponent; its rewards, win-streak keys among them, are the player's once it
    /// is completed.
    /// </summary>
    public class LootBattle : BaseBattle
    {
        public LootBattle(IDictionary<string, object> data) : base(data)
        {
            rewards = Reward.GetRewardDecodings(data, "rewards");
        }

        public IEnumerable<Reward> rewards { get; protected set; } = new Reward[0];
    }
}
