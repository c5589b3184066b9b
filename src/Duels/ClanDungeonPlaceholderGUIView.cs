/*
 * Shows the unlock level of a dungeon placeholder. The direct cast throws if the view's item is of
 * another type.
 */
using Vellatix.GUI;

namespace Vellatix.Duels
{
    public class ClanDungeonPlaceholderGUIView : GUIItemView
    {
        public ClanDungeonPlaceholder placeholderItem => (ClanDungeonPlaceholder)item;

        public int lvlToUnlock => placeholderItem.lvlToUnlock;
    }
}
