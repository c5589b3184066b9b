/*
 * Decodes a crate instance on top of its CrateInfo: its rewards, its price and whether it is open.
 */
using Vellatix.Json;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellatix.Duels
{
    /// <summary>
    /// Crate represents physical crate item played by user.
    /// </summary>
    public class Crate : JsonInfoContainer<CrateInfo>
    {
        public int price;

        public bool isOpen;

        public List<Reward> rewards = new List<Reward>();

        public override void Decode(IDictionary<string, object> json)
        {
            base.Decode(json);
            // Rewards are rebuilt on each Decode. When their keys are absent, price stays 0 and
            // isOpen stays false.
            rewards = Reward.GetRewardDecodings(json, "rewards").ToList<Reward>();
            price = JsonValuesUtils.GetInt32(json, "price", 0);
            isOpen = JsonValuesUtils.GetBool(json, "isOpen", false);
        }
    }
}
