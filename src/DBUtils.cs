using UnityEngine;

namespace Vellatix {
	/// <summary>
	/// Loads the assets of DB items through the DB runtime's asset paths.
	/// </summary>
	public static class DBUtils {
		public const string PrefabKey = "Prefab";

		public static T Load<T>(this IDBItem item, string key) where T : Object {
			return Resources.Load<T>(DB.dbRuntime.GetDBItemAssetPath(item, key));
		}

		public static GameObject LoadPrefab(this IDBItem item) {
			return item.Load<GameObject>(PrefabKey);
		}

		public static T LoadPrefab<T>(this IDBItem item) where T : Component {
			return item.Load<T>(PrefabKey);
		}

		public static LoadAssetRequest<T> LoadRequest<T>(this IDBItem item, string key, bool immediate) where T : Object {
			return new LoadResourceRequest<T>(DB.dbRuntime.GetDBItemAssetPath(item, key), immediate);
		}

		/// <summary>
		/// Creates the item's prefab under parent.
		/// </summary>
		public static GameObject InstantiatePrefab(this IDBItem item, Transform parent) {
			return Object.Instantiate(item.LoadPrefab(), parent);
		}

		/// <summary>
		/// The item of the DBResource on the component's object; null when there is none.
		/// </summary>
		public static T GetDBItem<T>(this Component component) where T : class {
			var resource = component.GetComponent<DBResource>();
			return resource == null ? null : resource.item as T;
		}
	}
}
