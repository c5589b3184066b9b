/*
 * Reads the rank state from RankingController's current rankBase, fetched again on every access.
 * With no rankBase the player counts as inactive and place is -1.
 */
namespace Vellatix.Duels
{
    /// <summary>
    /// The main menu page of the player's rank.
    /// </summary>
    public class RankBaseGUIView : GUIView
    {
        private RankBase rankBase
        {
            get { return RankingController.instance.rankBase; }
        }

        public bool isActive
        {
            get { return rankBase != null && rankBase.isActive; }
        }

        public int place
        {
            get { return rankBase == null ? -1 : rankBase.place; }
        }

        public void ShowRankingGroup()
        {
            RankingController.instance.ShowRankingGroup();
        }

        private void OnEnable()
        {
            // Refreshes reach the page only while it is enabled, because OnDisable removes this
            // same handler.
            RankingController.OnRefresh += OnDataChanged;
        }

        private void OnDisable()
        {
            RankingController.OnRefresh -= OnDataChanged;
        }
    }
}
