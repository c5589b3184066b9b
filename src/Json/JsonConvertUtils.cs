/*
 * Deep-copies JSON trees. Nested dictionaries are rebuilt as the requested dictionary type and
 * lists as List<object>, while all other values are shared as they are. Converting, cloning and
 * merging all use this one recursive copy.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellatix.Json {
	public static class JsonConvertUtils {
		public static TJsonObject ConvertJsonObject<TJsonObject>(this IDictionary<string, object> source)
		where TJsonObject : IDictionary<string, object>, new() {
			return CopyDict<TJsonObject>(source);
		}

		/// <summary>
		/// Create copy of JsonObject and it content
		/// </summary>
		public static TJsonObject CloneJsonObject<TJsonObject>(this TJsonObject source)
			where TJsonObject : IDictionary<string, object>, new() {
			return CopyDict<TJsonObject>(source);
		}

		static TJsonObject CopyDict<TJsonObject>(IDictionary<string, object> src)
			where TJsonObject : IDictionary<string, object>, new() {
			var copy = new TJsonObject();
			foreach (var key in src.Keys) {
				// Add cannot clash because the copy starts empty and the source keys are unique.
				copy.Add(key, CopyValue<TJsonObject>(src[key]));
			}
			return copy;
		}

		/// <summary>
		/// Any IList, arrays included, becomes a List&lt;object&gt;.
		/// </summary>
		static IList CopyList<TJsonObject>(IList src)
			where TJsonObject : IDictionary<string, object>, new() {
			var copy = new List<object>(src.Count);
			foreach (var item in src) {
				copy.Add(CopyValue<TJsonObject>(item));
			}
			return copy;
		}

		/// <summary>
		/// Dictionaries are checked before lists, so a value that is both is copied as a
		/// dictionary. Strings, numbers and null pass through unchanged.
		/// </summary>
		static object CopyValue<TJsonObject>(object obj)
			where TJsonObject : IDictionary<string, object>, new() {
			var dict = obj as IDictionary<string, object>;
			if (dict != null) {
				return CopyDict<TJsonObject>(dict);
			}
			var list = obj as IList;
			if (list != null) {
				return CopyList<TJsonObject>(list);
			}
			return obj;
		}

		/// <summary>
		/// Copiing data from JsonObject to other JsonObject
		/// Arrays will be copyed!
		/// </summary>
		public static void MergeFrom<TJsonObject>(this TJsonObject jsonObject, IDictionary<string, object> source)
			where TJsonObject : IDictionary<string, object>, new() {
			foreach (var kvp in source) {
				// Each source value is deep-copied first, so nested dictionaries and lists in the
				// target are new copies and not shared with the source.
				jsonObject.AddOrSet(kvp.Key, CopyValue<TJsonObject>(kvp.Value));
			}
		}
	}
}
