/*
 * Converts DB items to and from JSON values by item name, with dictionary helpers built on these
 * converters.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Json {
	public static class JsonDBItemUtils {

		/// <summary>
		/// A non-string value fails. A name that is not found or has the wrong type also fails, and
		/// leaves value null.
		/// </summary>
		public static bool ConvertToDBItem<T>(object jsonValue, out T value) where T : class, IDBItem {
			string name;
			if (jsonValue.ConvertToString(out name)) {
				value = DB.GetItem<T>(name);
				return value != null;
			} else {
				value = null;
				return false;
			}
		}
		
		public static bool ConvertFromDBItem(IDBItem value, out object jsonValue) {
			// A null item becomes a null JSON value, and conversion still reports success.
			jsonValue = value == null ? null : value.name;
			return true;
		}

		public static bool TryGetDBItem<T>(this IDictionary<string, object> jsonObject, string key, out T value, T defaultValue = null) where T : class, IDBItem {
			return jsonObject.TryGet(ConvertToDBItem<T>, key, out value, defaultValue);
		}
		
		public static T GetDBItem<T>(this IDictionary<string, object> jsonObject, string key, T defaultValue = null) where T : class, IDBItem {
			return jsonObject.GetValue(ConvertToDBItem<T>, key, defaultValue);
		}
		
		public static void Set(this IDictionary<string, object> jsonObject, string key, IDBItem value) {
			jsonObject.Set(ConvertFromDBItem, key, value);
		}
		
	}
}
