using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Duels
{
    /// <summary>
    /// A battle against the boss of a dungeon.
    /// </summary>
    public class DungeonBattle : BaseBattle
    {
        public DungeonBattle(IDictionary<string, object> data) : base(data)
        {
            dungeon = data.GetDecoding<Dungeon>("dungeon");
        }

        public Dungeon dungeon { get; private set; }
    }
}
