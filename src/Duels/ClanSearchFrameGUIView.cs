/*
 * Lists the suggested clans held as the view's item and offers a way into clan creation.
 */
using System.Collections.Generic;
using Vellatix.GUI;

namespace Vellatix.Duels
{
    public class ClanSearchFrameGUIView : GUIItemView
    {
        public List<BaseClan> suggestedClans => GetItem<List<BaseClan>>();

        /// <summary>
        /// False when the suggestion list is empty.
        /// </summary>
        public bool suggestedListHaveItems => suggestedClans.Count > 0;

        public void Create()
        {
            GUIGame.instance.ShowClanCreateScreen();
        }
    }
}
