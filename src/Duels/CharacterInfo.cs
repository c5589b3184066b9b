namespace Vellatix.Duels
{
    /// <summary>
    /// A kind of character: its views are assets of the item.
    /// </summary>
    public class CharacterInfo : DBItem
    {
        /// <summary>
        /// The view that shows a character in the menu, under the item's "MenuView" key.
        /// </summary>
        public CharacterView LoadMenuView()
        {
            return DBUtils.Load<CharacterView>(this, "MenuView");
        }
    }
}
