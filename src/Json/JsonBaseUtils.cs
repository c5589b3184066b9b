/*
 * Generic get and set helpers for string-keyed JSON dictionaries, driven by converter delegates
 * that report success as a bool. Getters look up a key and convert its value, falling back to a
 * default when the key is missing or the conversion fails. Setters convert a value and store
 * either the result or a default. Every getter and setter first rejects a null dictionary with
 * NullReferenceException. TryCastFrom and TryCastTo are plain cast converters for values that need
 * no custom format.
 */
using System;
using System.Collections.Generic;

namespace Vellatix.Json {
    public static class JsonBaseUtils {
        public static void CheckJsonObject(this IDictionary<string, object> jsonObject) {
            if (jsonObject == null) {
                throw new NullReferenceException($"JsonObject can't be null");
            }
        }

        /// <summary>
        /// Signature for a lookup that fills in the value itself, including the default; the second
        /// GetValue overload takes one.
        /// </summary>
        public delegate bool TryGetDelegate<T>(IDictionary<string, object> jsonObject, string key, out T value, T defaultValue);

        public static bool TryGet<T>(this IDictionary<string, object> jsonObject, TryConvertFromJsonFormat<T> format, string key, out T value) {
            jsonObject.CheckJsonObject();

            // Assigned up front because the && skips format when the key is missing, and value
            // must still be set.
            value = default;
            return jsonObject.TryGetValue(key, out var j) &&
                format(j, out value);
        }

        public static bool TryGet<T>(this IDictionary<string, object> jsonObject, TryConvertFromJsonFormat<T> format, string key, out T value, T defaultValue) {
            if (!jsonObject.TryGet(format, key, out value)) {
                // On any failure the caller's default replaces whatever the converter wrote.
                value = defaultValue;
                return false;
            }
            return true;
        }

        public static bool TryCastFrom<T>(object jsonValue, out T value) {
            var result = false;
            value = default;
            try {
                // A null value counts as a failure, so a key stored with null reads the same as a
                // missing key.
                if (jsonValue != null) {
                    value = (T)jsonValue;
                    result = true;
                }
            } catch (InvalidCastException) {
                result = false;
            }
            
            return result;
        }

        public static bool TryGetAndCast<T>(this IDictionary<string, object> jsonObject, string key, out T value, T defaultValue = default) {
            return TryGet(jsonObject, TryCastFrom, key, out value, defaultValue);
        }

        public static T GetValue<T>(this IDictionary<string, object> jsonObject, TryConvertFromJsonFormat<T> format, string key, T defaultValue = default) {
            jsonObject.CheckJsonObject();

            // A key that is present with a null value also gives defaultValue when TryCastFrom is
            // the converter.
            return !jsonObject.TryGetValue(key, out var jsonValue) || !format(jsonValue, out var value) ?
                defaultValue :
                value;
        }

        public static T GetValue<T>(this IDictionary<string, object> jsonObject, TryGetDelegate<T> tryGet, string key, T defaultValue = default) {
            jsonObject.CheckJsonObject();

            // The delegate's bool result is ignored; only the value it writes is returned.
            tryGet(jsonObject, key, out var value, defaultValue);

            return value;
        }

        public static bool TrySet<T>(this IDictionary<string, object> jsonObject, TryConvertToJsonFormat<T> format, string key, T value) {
            jsonObject.CheckJsonObject();

            if (format(value, out var jsonValue)) {
                // Overwrites an existing key. On failure the dictionary is left unchanged.
                jsonObject[key] = jsonValue;
                return true;
            }
           
            return false;
        }

        public static bool TrySet<T>(this IDictionary<string, object> jsonObject, TryConvertToJsonFormat<T> format, string key, T value, object defaultJsonValue) {
            if (!jsonObject.TrySet(format, key, value)) {
                // Writes defaultJsonValue on failure, even when that value is null.
                jsonObject[key] = defaultJsonValue;
                return false;
            }

            return true; 
        }

        public static void Set<T>(this IDictionary<string, object> jsonObject, TryConvertToJsonFormat<T> format, string key, T value, object defaultJsonValue = null) {
            jsonObject.CheckJsonObject();

            // Unlike TrySet, it always writes the key, storing defaultJsonValue (null if omitted)
            // when conversion fails.
            jsonObject[key] = format(value, out var jsonValue) ?
                jsonValue:
                defaultJsonValue;
        }

        public static void Set(this IDictionary<string, object> jsonObject, string key, object value) {
            // TryCastTo always succeeds, so the value is stored as it is.
            jsonObject.Set(TryCastTo, key, value);
        }

        public static bool TryCastTo(object value, out object jsonValue) {
            // Identity converter for values that are already in JSON form.
            jsonValue = value;
            return true;
        }
    }
}
