namespace Vellatix {
	public static class DBTextUtils {
		public static string Localize(this string key) {
			return DBText.Localize(key);
		}

		/// <summary>
		/// The text "&lt;item name&gt;@Title", or the item's name when there is none.
		/// </summary>
		public static string GetTitle(this IDBItem item) {
			return DBText.Localize(item.name + DBLoader.Separator + "Title", item.name);
		}
	}
}
