using System.Collections.Generic;

namespace Vellatix {
	/// <summary>
	/// Source of the DB items and of the paths of their assets.
	/// </summary>
	public interface IDBRuntime {
		bool isInitialized { get; }
		void Initialize(bool immediate);
		IEnumerable<RawDBItem> LoadDBItems();
		/// <summary>
		/// Resources path of the asset stored under key for the item.
		/// </summary>
		string GetDBItemAssetPath(IDBItem item, string key);
	}
}
