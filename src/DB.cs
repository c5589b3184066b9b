/*
 * Holds every DB item in static collections, loaded lazily on first access from an IDBRuntime that
 * the DBLoader resource creates. Raw items go into a name-sorted list and into name and guid
 * dictionaries. Typed item lists are built on demand and cached per type. Clear empties
 * everything, so the next access loads it all again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace Vellatix {
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public class UniqueValueFieldAttribute : FieldValidationAttribute {}

	public class DB {
		private static readonly List<RawDBItem> _items = new List<RawDBItem>(); 
		/// <summary>
		/// _itemByName is keyed by name and _itemByGuid by guid.
		/// </summary>
		private static readonly Dictionary<string, RawDBItem> _itemByName = new Dictionary<string, RawDBItem>();
		private static readonly Dictionary<string, RawDBItem> _itemByGuid = new Dictionary<string, RawDBItem>();
		private static readonly Dictionary<Type, IDBItem[]> _itemsByType = new Dictionary<Type, IDBItem[]>();
			
		// Events
		private static Action _initialized;
		public static event Action initialized {
			add { _initialized += value;}
			remove { _initialized -= value;}
		}
		
		// Static values
		[NonSerialized]
		private static bool _isInitialized;
		[NonSerialized]
		private static IDBRuntime _dbRuntime;
		
		// Props

		public static bool isInitialized { get { return _isInitialized;} }
		public static IDBRuntime dbRuntime { get { CheckInitialization(); return _dbRuntime;}}

		public static void Clear() {
			_isInitialized = false;
			_dbRuntime = null;
			_items.Clear();
			_itemByName.Clear();
			_itemByGuid.Clear();
			_itemsByType.Clear();
		}
		
		/// <summary>
		/// Replaces the loader-created runtime and reloads at once, which also fires the
		/// initialized event.
		/// </summary>
		public static void SetCustomRuntime(IDBRuntime customDBRuntime) {
			Clear();
			_dbRuntime = customDBRuntime;
			Initialize();
		}

		private static void CheckInitialization() {
			if (_isInitialized) {
				return;
			}
			Clear();
			// If no runtime can be made, Initialize only warns and still marks the DB initialized.
			// It then stays empty until Clear is called.
			_dbRuntime = LoadDBRuntime();	
			Initialize();
		}
		
		private static IDBRuntime LoadDBRuntime() {
			var loader = DBLoader.DBLoaderRequest(true);
			loader.Start();
			var dbLoader = loader.result;
			if (dbLoader == null) {
				Debug.LogError("No DBLoader instance");
				return null;
			}
			return dbLoader.createDBRuntime();
		}
		
		private static void Initialize() {
			if (_dbRuntime != null) {
				if (!_dbRuntime.isInitialized) {
					_dbRuntime.Initialize(true);
				}
				var rawItems = _dbRuntime.LoadDBItems();
				foreach (var rawItem in rawItems) {
					_items.Add(rawItem);
					// When two items share a name or guid, the later one wins in the dictionary,
					// while both stay in _items.
					_itemByName.AddOrSet(rawItem.name, rawItem);
					_itemByGuid.AddOrSet(rawItem.guid, rawItem);
				}
				_items.Sort(i => i.name);
			} else {
				Debug.LogWarning("DB initialized without IDBRutnime");
			}
			
			// The flag is set before the event fires, so handlers that query the DB do not trigger
			// another Clear and reload.
			_isInitialized = true;
			
			_initialized.SafeInvoke();
		}

	
		public static T		GetItem<T>() where T : class, IDBItem { return GetItems<T>().First(); }
		public static IDBItem GetItem(string name) { return GetItem<IDBItem>(name); }
		public static T		GetItem<T>(string name) where T : class, IDBItem { return GetItem<T>(name, false); }
		public static T		GetItem<T>(string name, bool throwError) where T : class, IDBItem { return (T)GetItemInternal(_itemByName, typeof(T), name, throwError); }
		
		public static IDBItem GetItemByGuid(string guid) { return GetItemByGuid<IDBItem>(guid); }
		public static T		GetItemByGuid<T>(string guid) where T : class, IDBItem { return GetItemByGuid<T>(guid, false); }
		public static T		GetItemByGuid<T>(string guid, bool throwError) where T : class, IDBItem { return (T)GetItemInternal(_itemByGuid, typeof(T), guid, throwError); }

		public static string GetItemGuid(IDBItem item) {
			CheckInitialization();
			// A linear scan by reference over all items, so each call costs time in proportion to
			// the item count.
			var result = _items.FirstOrDefault(i => i.item == item);
			return result == null ? null : result.guid;
		}

		/// <summary>
		/// An empty key gives null or an exception. An item found under the key but of the wrong
		/// type is treated as missing.
		/// </summary>
		private static IDBItem GetItemInternal(IDictionary<string, RawDBItem> dictionary, Type type, string key, bool throwError) {
			CheckInitialization();
			if (string.IsNullOrEmpty(key)) {
				if (throwError) { throw new UnityException("Can't find item with empty key");}
				return null;
			}
			RawDBItem result = null;
			if (dictionary.TryGetValue(key, out result) && type.IsInstanceOfType(result.item)) {
				return result.item;
			} else {
				if (throwError) { throw new UnityException(String.Format("No item {0} with key {1}", type.Name, key)); }
				return null;
			}
		}
		
		public static ReadOnlyCollection<IDBItem>	GetItems() {
			return GetItems<IDBItem>();
		}
		
		/// <summary>
		/// Only the first call per type scans all items, and later calls wrap the cached array.
		/// </summary>
		public static ReadOnlyCollection<T>			GetItems<T>() where T : class, IDBItem {
			CheckInitialization();
			IDBItem[] items;
			if (!_itemsByType.TryGetValue(typeof(T), out items)) {
				items = _items.SelectNotNull(i => i.item as T).ToArray();
				_itemsByType.Add(typeof(T), items);
			}
			return new ReadOnlyCollection<T>((T[])items);
		}

	}
}
