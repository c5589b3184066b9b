/*
 * Stands in for an unfilled clan storage slot, carrying whether it is empty and the level that
 * unlocks it.
 */
namespace Vellatix.Duels
{
    public class ClanCharacterPartPlaceholder : IClanStorageContent
    {
        public ClanCharacterPartPlaceholder(bool isEmpty, int lvlToUnlock)
        {
            this.lvlToUnlock = lvlToUnlock;
            this.isEmpty = isEmpty;
        }

        public int lvlToUnlock { get; private set; }

        public bool isEmpty { get; private set; }

        /// <summary>
        /// Every placeholder reports index 0.
        /// </summary>
        public int index => 0;
    }
}
