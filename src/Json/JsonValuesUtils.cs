using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Vellatix.Json {
	/// <summary>
	/// Typed getters over decoded JSON. Numbers arrive as long or double and are converted, not
	/// cast; a missing key or a value that does not convert gives the default.
	/// </summary>
	public static class JsonValuesUtils {
		/// <summary>
		/// Strings pass as they are; numbers and bools become their invariant text. Null, objects
		/// and arrays fail.
		/// </summary>
		public static bool ConvertToString(this object jsonValue, out string value) {
			value = jsonValue as string ?? (jsonValue as IConvertible)?.ToString(CultureInfo.InvariantCulture);
			return value != null;
		}

		static bool ConvertTo<T>(object jsonValue, out T value) {
			try {
				value = (T)Convert.ChangeType(jsonValue, typeof(T), CultureInfo.InvariantCulture);
				return true;
			} catch (SystemException) {
				value = default;
				return false;
			}
		}

		/// <summary>
		/// Reads an enum by name or by number.
		/// </summary>
		static bool ConvertToEnum<T>(object jsonValue, out T value) where T : struct {
			long number;
			if (jsonValue is string name) {
				return Enum.TryParse(name, out value);
			}
			value = default;
			if (!ConvertTo(jsonValue, out number)) {
				return false;
			}
			value = (T)Enum.ToObject(typeof(T), number);
			return true;
		}

		public static string GetString(this IDictionary<string, object> jsonObject, string key, string defaultValue = null) {
			return jsonObject.GetValue<string>(ConvertToString, key, defaultValue);
		}

		public static int GetInt32(this IDictionary<string, object> jsonObject, string key, int defaultValue = 0) {
			return jsonObject.GetValue<int>(ConvertTo, key, defaultValue);
		}

		public static long GetInt64(this IDictionary<string, object> jsonObject, string key, long defaultValue = 0) {
			return jsonObject.GetValue<long>(ConvertTo, key, defaultValue);
		}

		public static float GetSingle(this IDictionary<string, object> jsonObject, string key, float defaultValue = 0) {
			return jsonObject.GetValue<float>(ConvertTo, key, defaultValue);
		}

		public static double GetDouble(this IDictionary<string, object> jsonObject, string key, double defaultValue = 0) {
			return jsonObject.GetValue<double>(ConvertTo, key, defaultValue);
		}

		public static bool GetBool(this IDictionary<string, object> jsonObject, string key, bool defaultValue = false) {
			return jsonObject.GetValue<bool>(ConvertTo, key, defaultValue);
		}

		public static T GetEnum<T>(this IDictionary<string, object> jsonObject, string key, T defaultValue) where T : struct {
			return jsonObject.GetValue<T>(ConvertToEnum, key, defaultValue);
		}

		/// <summary>
		/// A nested value of type T, usually a dictionary.
		/// </summary>
		public static T GetChild<T>(this IDictionary<string, object> jsonObject, string key, T defaultValue = null) where T : class {
			return jsonObject.GetValue<T>(JsonBaseUtils.TryCastFrom, key, defaultValue);
		}

		/// <summary>
		/// Returns the child stored under key; when there is none (or it is not a T) a new one is
		/// stored and returned.
		/// </summary>
		public static T GetChildOrCreate<T>(this IDictionary<string, object> jsonObject, string key) where T : IDictionary<string, object>, new() {
			if (!jsonObject.TryGetValue(key, out var child) || !(child is T result)) {
				result = new T();
				jsonObject[key] = result;
			}
			return result;
		}

		public static IDictionary<string, object> GetChildOrCreate(this IDictionary<string, object> jsonObject, string key) {
			if (!jsonObject.TryGetValue(key, out var child) || !(child is IDictionary<string, object> result)) {
				result = jsonObject.CreateEmpty();
				jsonObject[key] = result;
			}
			return result;
		}

		/// <summary>
		/// The items of the list under key that are of type T.
		/// </summary>
		public static IEnumerable<T> GetChildren<T>(this IDictionary<string, object> jsonObject, string key) {
			return jsonObject.GetEnumerable<T>(JsonBaseUtils.TryCastFrom, key);
		}

		/// <summary>
		/// Converts each item of the list under key; items that fail to convert are skipped, and a
		/// missing key gives an empty sequence.
		/// </summary>
		public static IEnumerable<T> GetEnumerable<T>(this IDictionary<string, object> jsonObject, TryConvertFromJsonFormat<T> format, string key) {
			jsonObject.CheckJsonObject();
			var result = new List<T>();
			if (jsonObject.TryGetValue(key, out var jsonValue) && jsonValue is IList list) {
				foreach (var item in list) {
					if (format(item, out var value)) {
						result.Add(value);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Writes the values as a list; values that fail to convert are left out.
		/// </summary>
		public static void Set<T>(this IDictionary<string, object> jsonObject, TryConvertToJsonFormat<T> format, string key, IEnumerable<T> values) {
			jsonObject.CheckJsonObject();
			var list = new List<object>();
			foreach (var value in values) {
				if (format(value, out var jsonValue)) {
					list.Add(jsonValue);
				}
			}
			jsonObject[key] = list;
		}

		/// <summary>
		/// A new empty dictionary of the same type as jsonObject.
		/// </summary>
		public static IDictionary<string, object> CreateEmpty(this IDictionary<string, object> jsonObject) {
			return (IDictionary<string, object>)Activator.CreateInstance(jsonObject.GetType());
		}
	}
}
