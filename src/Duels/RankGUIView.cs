namespace Vellatix.Duels
{
    /// <summary>
    /// A player of the ranking group; any other than the player can be fought in a ranked battle.
    /// </summary>
    public class RankGUIView : GUIItemView
    {
        private Rank rank
        {
            get { return GetItem<Rank>(); }
        }

        public int place
        {
            get { return rank.place; }
        }

        public string playerName
        {
            get { return rank.name; }
        }

        public int mmr
        {
            get { return rank.mmr; }
        }

        public bool isPlayer
        {
            get { return rank.isPlayer; }
        }

        /// <summary>
        /// The versus screen takes the place of the ranking group.
        /// </summary>
        public void Fight()
        {
            if (!isPlayer)
            {
                GUIPopups.instance.HideAll();
                GUIGame.instance.ShowVersusScreen(BattleOpponentsPair.FromRank(rank));
            }
        }
    }
}
