using System.Collections.Generic;
using UnityEngine;

namespace Vellatix {
	/// <summary>
	/// Runtime over Resources: item i lives at paths[i] with guids[i], and its asset under a key at
	/// the item path + DBLoader.Separator + key. In links mode the items are given already loaded.
	/// </summary>
	public class DBRuntimeResources : IDBRuntime {
		private readonly string[] _paths;
		private readonly string[] _guids;
		private readonly IDBItem[] _linkedItems;
		private readonly bool _log;
		private readonly Dictionary<IDBItem, string> _itemPaths = new Dictionary<IDBItem, string>();

		public bool isInitialized { get; private set; }

		public DBRuntimeResources(string[] paths, string[] guids, IDBItem[] linkedItems, bool log) {
			_paths = paths;
			_guids = guids;
			_linkedItems = linkedItems;
			_log = log;
		}

		public void Initialize(bool immediate) {
			isInitialized = true;
		}

		public IEnumerable<RawDBItem> LoadDBItems() {
			for (var i = 0; i < _paths.Length; i++) {
				var item = _linkedItems != null ? _linkedItems[i] : Resources.Load(_paths[i]) as IDBItem;
				// Entries that are not DB items are skipped.
				if (item == null) {
					Debug.LogWarning("No DB item at " + _paths[i]);
					continue;
				}
				_itemPaths[item] = _paths[i];
				if (_log) {
					Debug.LogFormat("DB item {0} {1} at {2}", item.name, _guids[i], _paths[i]);
				}
				yield return new RawDBItem { guid = _guids[i], name = item.name, item = item };
			}
		}

		public string GetDBItemAssetPath(IDBItem item, string key) {
			return _itemPaths[item] + DBLoader.Separator + key;
		}
	}
}
