/*
 * Turns a storage placeholder into a label and an unlock level for display.
 */
using Vellatix.GUI;
using UnityEngine;

namespace Vellatix.Duels
{
    public class ClanCharacterPartPlaceholderGUIView : GUIItemView
    {
        protected ClanCharacterPartPlaceholder item => GetItem<ClanCharacterPartPlaceholder>();

        /// <summary>
        /// Empty slots read "Empty" and locked ones read "Level N", e.g. lvlToUnlock 6 gives "Level
        /// 6".
        /// </summary>
        public string text => !item.isEmpty ? string.Format(@"Level {0}", item.lvlToUnlock) 
                                            : @"Empty";

        public int levelToUnlock => item.lvlToUnlock;
    }
}
