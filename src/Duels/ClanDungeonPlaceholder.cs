/*
 * Plain holder for the level at which a clan dungeon slot unlocks.
 */
namespace Vellatix.Duels
{
    public class ClanDungeonPlaceholder
    {
        public int lvlToUnlock;
    }
}
