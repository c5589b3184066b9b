using System.Collections.Generic;

namespace Vellatix.Duels
{
    /// <summary>
    /// The main menu page of the player's character, keys and the parts in the inventory.
    /// </summary>
    public class InventoryGUIView : GUIView
    {
        public Character character
        {
            get { return App.instance.profile.character; }
        }

        public int keys
        {
            get { return GameDefaults.instance.keyCurrencyInfo.value; }
        }

        public IEnumerable<CharacterPart> parts
        {
            get { return App.instance.profile.inventory.parts; }
        }

        private void OnEnable()
        {
            SyncController.Syncronized += OnDataChanged;
        }

        private void OnDisable()
        {
            SyncController.Syncronized -= OnDataChanged;
        }
    }
}
