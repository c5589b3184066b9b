/*
 * Adds an owned amount, decoded from "amount" with 0 as default, to a container whose base decodes
 * the battle action info.
 */
using Vellatix.Json;
using Vellatix.DuelsRequestData;
using Vellatix.DuelsResponseData;
using System.Collections.Generic;

namespace Vellatix.Duels
{
    public class ProfileActionBase : JsonInfoContainer<BattleActionInfo>
    {
        public ProfileActionBase() { }

        public int amount { get; set; }

        public override void Decode(System.Collections.Generic.IDictionary<string, object> data)
        {
            base.Decode(data);
            amount = data.GetInt32("amount", 0);
        }
    }
}
