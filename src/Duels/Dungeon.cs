using Vellatix.Json;

namespace Vellatix.Duels
{
    /// <summary>
    /// A dungeon as the server sends it: {"info": DungeonInfo name}.
    /// </summary>
    public class Dungeon : JsonInfoContainer<DungeonInfo>
    {
    }
}
