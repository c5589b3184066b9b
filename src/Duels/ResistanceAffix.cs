/*
 * Resistance affix decoded from JSON: the base container decodes its info, then the integer value
 * field is read.
 */
using Vellatix.Json;
using System.Collections.Generic;

namespace Vellatix.Duels {
    public class ResistanceAffix : JsonInfoContainer<ResistanceAffixInfo> {
        public int value {
            get;
            protected set;
        }

        public override void Decode(IDictionary<string, object> data) {
            base.Decode(data);

            value = data.GetInt32("value");
        }
    }
}
