/*
 * Acts as a button inside a GUIDropdown: it exposes its bound DropdownItem and text. On click it
 * expands the nearest parent dropdown when that dropdown is collapsed, and otherwise selects the
 * GUIListItem on the same object.
 */
namespace Vellatix.Duels
{
    public class GUIDropdownButton : GUIItemView
    {
        public GUIDropdown.DropdownItem ddItem
        {
            get
            {
                return GetItem<GUIDropdown.DropdownItem>();
            }
        }

        public string itemText
        {
            get
            {
                return ddItem.text;
            }
        }

        /// <summary>
        /// This is looked up through the parent on every read, so it always reflects the dropdown's
        /// current state.
        /// </summary>
        public bool isCollapsed { get { return GetComponentInParent<GUIDropdown>().isCollapsed; } }

        public void Click()
        {
            if (isCollapsed)
            {
                GetComponentInParent<GUIDropdown>().Expand();
            }
            else
            {
                GetComponent<GUIListItem>().Select();
            }
        }
    }
}
