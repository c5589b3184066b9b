namespace Vellatix {
	/// <summary>
	/// A view source of GUIList: the prefab (a GUIListItem) and the type of the items it shows.
	/// </summary>
	[DBPrefab(typeof(GUIListItem))]
	public class GUIListItemInfo : DBItem {
		/// <summary>
		/// Full name of the item type; empty takes any item.
		/// </summary>
		public string itemType;
	}
}
