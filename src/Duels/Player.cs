/*
 * Player record decoded from a JSON dictionary: id from "_id", name, and a nested Character. The
 * properties can be set only through Decode, which subclasses may override.
 */
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Duels
{
    public class Player : IJsonDecoding
    {
        public string id { get; private set; }
        public string name { get; private set; }
        public Character character { get; private set; }

        virtual public void Decode(IDictionary<string, object> data)
        {
            id = data.GetString("_id");
            name = data.GetString("name");
            character = data.GetDecoding<Character>("character");
        }
    }
}
