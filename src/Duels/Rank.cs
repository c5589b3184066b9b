using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Duels
{
    /// <summary>
    /// A player of a ranking group: {"id", "name", "mmr", "place", "character"}.
    /// </summary>
    public class Rank : IJsonDecoding
    {
        /// <summary>
        /// The player's id, sent as the enemy of a ranked battle.
        /// </summary>
        public string id { get; private set; }

        public string name { get; private set; }

        public int mmr { get; private set; }

        /// <summary>
        /// 1 for the first place.
        /// </summary>
        public int place { get; private set; }

        public Character character { get; private set; }

        public RankingGroup group { get; set; }

        /// <summary>
        /// True for the player's own place.
        /// </summary>
        public bool isPlayer
        {
            get { return id == App.instance.profile.id; }
        }

        public void Decode(IDictionary<string, object> json)
        {
            id = json.GetString("id");
            name = json.GetString("name");
            mmr = json.GetInt32("mmr");
            place = json.GetInt32("place");
            character = new Character(json.GetChild<IDictionary<string, object>>("character"));
        }
    }
}
