using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Duels
{
    /// <summary>
    /// The player's standing in the ranking, as /ranking/info replies it.
    /// </summary>
    public class RankBase : IJsonDecoding
    {
        /// <summary>
        /// False while the player takes no part in the ranking (still in the tutorial).
        /// </summary>
        public bool isActive { get; private set; }

        /// <summary>
        /// 1 for the first place; -1 while inactive.
        /// </summary>
        public int place { get; private set; }

        public void Decode(IDictionary<string, object> json)
        {
            isActive = json.GetBool("isActive");
            place = json.GetInt32("place", -1);
        }
    }
}
