/*
 * Shows another clan's name, badge and members, and asks App to join that clan by its id.
 */
using Vellatix.GUI;
using UnityEngine;
using UnityEngine.UI;

namespace Vellatix.Duels
{
    public class ClanInfoGUIView : GUIItemView
    {
        private Clan clan => GetItem<Clan>();

        public string name => clan.name;

        public IconInfo badgeInfo => clan.badgeInfo;

        public System.Collections.Generic.List<ClanMember> members => clan.members;

        public void Join()
        {
            App.instance.JoinClan(clan.id);
        }
    }
}
