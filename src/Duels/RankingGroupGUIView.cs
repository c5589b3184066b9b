using System.Collections.Generic;

namespace Vellatix.Duels
{
    /// <summary>
    /// The ranking group popup: its players, the best first.
    /// </summary>
    public class RankingGroupGUIView : GUIItemView
    {
        public List<Rank> ranks
        {
            get { return GetItem<RankingGroup>().ranks; }
        }
    }
}
