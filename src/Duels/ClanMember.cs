/*
 * Decodes one clan member's id, name and role from JSON. Each field falls back to an empty string
 * when its key is missing.
 */
using Vellatix.Json;
using System.Collections.Generic;

namespace Vellatix.Duels
{
    public class ClanMember : IJsonDecoding
    {
        public string id { get; private set; }

        public string name { get; private set; }

        public string role { get; private set; }

        public virtual void Decode(IDictionary<string, object> data)
        {
            id = JsonValuesUtils.GetString(data, "id", string.Empty);
            name = JsonValuesUtils.GetString(data, "name", string.Empty);
            role = JsonValuesUtils.GetString(data, "role", string.Empty);
        }
    }
}
