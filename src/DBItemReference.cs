/*
 * A serializable pointer to a DB item by name and guid. It resolves through DB lazily and caches
 * the result, and the extension methods read it as a given type.
 */
using System;
using UnityEngine;

namespace Vellatix {
	
	[Serializable]
	public class DBItemReference {
		public string itemName;
		public string itemGuid;
		[NonSerialized]
		private IDBItem _cacheItem;

		public IDBItem CheckCache() {
			// Resolves again when nothing is cached or when the cached item's name no longer
			// equals itemName.
			if (_cacheItem.IsNull() || _cacheItem.name != itemName) {
				ReloadItem();
			}
			return _cacheItem;
		}

		/// <summary>
		/// The guid lookup is tried first, and the name is used only when the guid is empty or
		/// unresolved.
		/// </summary>
		public void ReloadItem() {
			_cacheItem = null;
			if (!string.IsNullOrEmpty(itemGuid)) {
				_cacheItem = DB.GetItemByGuid(itemGuid);
			}
			if (_cacheItem == null) {
				_cacheItem = DB.GetItem(itemName);
			}
		}

		public static explicit operator DBItemReference(DBItem item) { return Create(item);}
		/// <summary>
		/// Returns null when the referenced item is not a DBItem.
		/// </summary>
		public static implicit operator DBItem(DBItemReference reference) { return reference.Get<DBItem>();}

		/// <summary>
		/// A null item gives an empty name, and the guid comes from DB's linear scan.
		/// </summary>
		public static DBItemReference Create(IDBItem item) {
			var name = item == null ? string.Empty : item.name;
			var guid = DB.GetItemGuid(item);
			return new DBItemReference() {
				itemGuid = guid,
				itemName = name,
			};
		}
		
	}
	
	public static class DBItemReferenceUtils {
		
		public static T Get<T>(this DBItemReference reference) where T : class, IDBItem {
			if (reference == null) {
				return null;
			}
			IDBItem item = reference.CheckCache();
			return item as T;
		}

		public static IDBItem Get(this DBItemReference reference) {
			return reference.Get<IDBItem>();
		}

		public static bool Is(this DBItemReference reference, IDBItem item) {
			return reference.Get() == item;
		}
		
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class DBItemReferenceSettings : Attribute {
		
		public readonly Type itemType;

		public DBItemReferenceSettings(Type itemType) {
			this.itemType = itemType;
		}
		
	}

}
