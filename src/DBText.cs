namespace Vellatix {
	/// <summary>
	/// A localized text; the item's name is its key, e.g. "&lt;item name&gt;@Title".
	/// </summary>
	public class DBText : DBItem {
		public string text;

		/// <summary>
		/// The text of the DBText item named key, or the key itself when there is none.
		/// </summary>
		public static string Localize(string key) {
			return Localize(key, key);
		}

		public static string Localize(string key, string defaultText) {
			var item = DB.GetItem<DBText>(key);
			return item != null ? item.text : defaultText;
		}
	}
}
