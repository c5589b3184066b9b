using System.Collections.Generic;

namespace Vellatix.Duels
{
    /// <summary>
    /// A battle for loot; its content comes with the battle issue.
    /// </summary>
    public class LootBattle : BaseBattle
    {
        public LootBattle(IDictionary<string, object> data) : base(data)
        {
        }

        public IEnumerable<Reward> rewards { get; protected set; } = new Reward[0];
    }
}
