using System.Collections.Generic;

namespace Vellatix.Duels
{
    /// <summary>
    /// The ranking group popup: its players, the best first, as the group changes.
    /// </summary>
    public class RankingGroupGUIView : GUIItemView
    {
        public List<Rank> ranks
        {
            get { return GetItem<RankingGroup>().ranks; }
        }

        private void OnEnable()
        {
            RankingController.OnRefresh += OnDataChanged;
        }

        private void OnDisable()
        {
            RankingController.OnRefresh -= OnDataChanged;
        }
    }
}
