/*
 * Decoded prefix that adds a damage type and a multiplier to the data its base container decodes.
 */
using Vellatix.Json;
using System.Collections.Generic;

namespace Vellatix.Duels
{
    public class Prefix : JsonInfoContainer<PrefixInfo>
    {
        public DamageType damageType { get; private set; }
        public float multiplier { get; private set; }

        public override void Decode(IDictionary<string, object> data)
        {
            base.Decode(data);
            // Physical is passed as the default damage type.
            damageType = data.GetEnum("damageType", DamageType.Physical);
            multiplier = (float)data.GetDouble("multiplier");
        }
    }
}
