using System.Collections.Generic;

namespace Vellatix.Duels
{
    /// <summary>
    /// The main menu page of the player's masteries.
    /// </summary>
    public class MasteriesGUIView : GUIView
    {
        public List<Mastery> masteries
        {
            get { return App.instance.profile.masteries; }
        }

        /// <summary>
        /// True while more mastery points are free than were last seen.
        /// </summary>
        public bool HasUnseenMasteries()
        {
            return ProfileLocalData.instance.masteriesSeenCount < GameDefaults.instance.masteryPoints.value;
        }
    }
}
