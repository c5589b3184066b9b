using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Duels
{
    /// <summary>
    /// A battle against a player of the ranking group, which moves the player's MMR.
    /// </summary>
    public class RankedBattle : BaseBattle
    {
        public RankedBattle(IDictionary<string, object> data) : base(data)
        {
            mmrDelta = data.GetInt32("mmrDelta");
            mmrTotal = data.GetInt32("mmrTotal");
        }

        public int mmrDelta { get; private set; }

        /// <summary>
        /// The player's MMR with the delta.
        /// </summary>
        public int mmrTotal { get; private set; }
    }
}
