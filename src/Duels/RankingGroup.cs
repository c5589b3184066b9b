using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Duels
{
    /// <summary>
    /// A group of players ranked against each other, as /ranking/group replies it: {"_id", "ranks": [Rank]},
    /// the best first.
    /// </summary>
    public class RankingGroup : IJsonDecoding
    {
        public string id { get; private set; }

        public List<Rank> ranks { get; private set; }

        public void Decode(IDictionary<string, object> json)
        {
            id = json.GetString("_id");
            ranks = json.GetDecodings<Rank>("ranks").ToList();
            ranks.ForEach(r => r.group = this);
        }
    }
}
