/*
 * Presents one clan member row and opens that player's details by id.
 */
using Vellatix.GUI;
using UnityEngine;

namespace Vellatix.Duels
{
    public class ClanMemberGUIView : GUIItemView
    {
        [SerializeField] private Color _memberColor;
        [SerializeField] private Color _leaderColor;

        protected ClanMember clanMember => GetItem<ClanMember>();

        public string name => clanMember.name;

        public string role => clanMember.role;

        /// <summary>
        /// The role is lowercased before the comparison, so "Leader" and "LEADER" both get the
        /// leader colour. Any other role, including an empty one, gets the member colour.
        /// </summary>
        public Color roleColor => role.ToLower() == "leader" ? _leaderColor : _memberColor;

        public string scoreString => $@"{UnityEngine.Random.Range(1000, 99999):###,###}";

        public int donated => Random.Range(1000, 99999);

        public int score2 => Random.Range(1, 99);

        public void ShowDetails()
        {
            App.instance.PlayerDetails(clanMember.id);
        }
    }
}
