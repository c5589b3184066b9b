using Vellatix.Json;
using System.Collections.Generic;

namespace Vellatix.Duels {
    /// <summary>
    /// CrateReward represents an amount of certain crates.
    /// </summary>
    public class CrateReward : JsonInfoContainer<CrateInfo>
    {        
        public int price;

        public override void Decode(IDictionary<string, object> json)
        {
            base.Decode(json);
            price = JsonValuesUtils.GetInt32(json, "price", 0);
        }
    }    
}
