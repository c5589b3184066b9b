using System.Collections.Generic;

namespace Vellatix.Duels
{
    /// <summary>
    /// An action's place in the rearranged order sent to the server.
    /// </summary>
    public class BattleActionOrderItem
    {
        public BattleActionInfo info;
        public int index;

        public void Encode(IDictionary<string, object> json)
        {
            json["info"] = info.name;
            json["index"] = index;
        }
    }
}
