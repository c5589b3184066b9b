/*
 * GUI view over a bound Player that exposes its character, that character's stats, and the
 * player's name. Each property reads through the bound item on every access.
 */
using System.Collections.Generic;

namespace Vellatix.Duels
{
    public class PlayerGUIView : GUIItemView
    {
        protected Player player
        {
            get
            {
                return GetItem<Player>();
            }
        }

        public Character character
        {
            get
            {
                return player.character;
            }
        }

        public List<CharacterStat> stats
        {
            get
            {
                // Goes through character, so it needs a player whose character was decoded.
                return character.stats;
            }
        }

        public string name
        {
            get
            {
                return player.name;
            }
        }
    }
}
