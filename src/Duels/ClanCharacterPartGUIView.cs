using Vellatix.GUI;
using UnityEngine;

namespace Vellatix.Duels
{
    /// <summary>
    /// Row view for a stored clan item; each property reads through the item's part.
    /// </summary>
    public class ClanCharacterPartGUIView : GUIItemView
    {
        private ClanCharacterPart item => GetItem<ClanCharacterPart>();

        public CharacterPart part => item.part;

        public CharacterPartInfo info => item.part.info;

        public BattleActionInfo battleActionInfo => item.part.action?.info;

        public Color rarityColor => item.part.rarity.color;

        /// <summary>
        /// Opens the compare popup with this row's part.
        /// </summary>
        public void Compare()
        {
            GUIPopups.instance.Show(GUIGame.instance.characterPartComparePopup, ShowOptions.None, part);
        }
    }
}
