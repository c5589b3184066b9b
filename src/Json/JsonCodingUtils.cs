/*
 * Converters between JSON dictionaries and objects that encode or decode themselves, used with the
 * JsonBaseUtils getters and setters. An IJsonCoding is read by calling a constructor that takes
 * the dictionary. An IJsonDecoding is created with its parameterless constructor and then fills
 * itself through Decode. Writing encodes the object into a fresh dictionary stored under the key,
 * or straight into the target dictionary when no key is given.
 */
using System;
using System.Collections.Generic;

namespace Vellatix.Json {
    public static class JsonCodingUtils {
        public static bool ConvertToCoding<T>(object jsonValue, out T value) where T : IJsonCoding {
            // Only a non-null dictionary value counts as a success; any other value fails, so the
            // default applies.
            if (JsonBaseUtils.TryCastFrom(jsonValue, out IDictionary<string, object> jsonValues)) {
                value = jsonValues.ToCoding<T>();
                return true;
            }

            value = default;
            return false;
        }

        public static TryConvertToJsonFormat<T> GetConvertFromCoding<T>(this IDictionary<string, object> jsonObject) where T : IJsonCoding {
            return (T value, out object jsonValue) => {
                // The nested object is created by CreateEmpty on the outer dictionary.
                var jsonValues = jsonObject.CreateEmpty();
                value.Encode(jsonValues);
                jsonValue = jsonValues;
                return true;
            };
        }

        public static bool ConvertFromCoding(IJsonCoding value, out object jsonValue) {
            // Unlike GetConvertFromCoding, this always builds a plain Dictionary, whatever the
            // target's type.
            var jsonCoding = new Dictionary<string, object>();
            value.Encode(jsonCoding);

            jsonValue = jsonCoding;
            return true;
        }

        public static T ToCoding<T>(this IDictionary<string, object> jsonObject) where T : IJsonCoding {
            // T needs a public constructor that takes the dictionary; otherwise Activator throws
            // MissingMethodException.
            return (T) Activator.CreateInstance(typeof(T), jsonObject);
        }

        public static bool TryGetCoding<T>(this IDictionary<string, object> jsonObject, string key, out T value, T defaultValue = default) where T : IJsonCoding {
            // A missing key, a null value or a non-dictionary value each give defaultValue and
            // false.
            return jsonObject.TryGet(ConvertToCoding<T>, key, out value, defaultValue);
        }

        public static T GetCoding<T>(this IDictionary<string, object> jsonObject, string key, T defaultValue = default) where T : IJsonCoding {
            return jsonObject.GetValue(ConvertToCoding<T>, key, defaultValue);
        }

        public static void Set(this IDictionary<string, object> jsonObject, string key, IJsonCoding value) {
            // The converter always succeeds, so the encoded object always replaces the key.
            jsonObject.Set(jsonObject.GetConvertFromCoding<IJsonCoding>(), key, value);
        }

        public static void SetCodings<T>(this IDictionary<string, object> jsonObject, string key, IEnumerable<T> value) where T : IJsonCoding {
            jsonObject.Set(jsonObject.GetConvertFromCoding<T>(), key, value);
        }

        public static void Set(this IDictionary<string, object> jsonObject, IJsonCoding value) {
            // Writes the object's fields straight into this dictionary, with no nested key.
            value.Encode(jsonObject);
        }

        public static bool ConvertToDecoding<T>(object jsonValue, out T value) where T : IJsonDecoding {
            if (JsonBaseUtils.TryCastFrom(jsonValue, out IDictionary<string, object> jsonValues)) {
                value = jsonValues.ToDecoding<T>();
                return true;
            }

            value = default;
            return false;
        }

        public static T ToDecoding<T>(this IDictionary<string, object> jsonObject) where T : IJsonDecoding {
            // Needs a public parameterless constructor. Unlike ToCoding, decoding happens after
            // construction.
            var result = Activator.CreateInstance<T>();
            result.Decode(jsonObject);
            return result;
        }

        public static bool TryGetDecoding<T>(this IDictionary<string, object> jsonObject, string key, out T value, T defaultValue = default) where T : IJsonDecoding {
            return jsonObject.TryGet<T>(ConvertToDecoding, key, out value, defaultValue);
        }

        public static T GetDecoding<T>(this IDictionary<string, object> jsonObject, string key, T defaultValue = default) where T : IJsonDecoding {
            return jsonObject.GetValue(ConvertToDecoding<T>, key, defaultValue);
        }

        public static IEnumerable<T> GetDecodings<T>(this IDictionary<string, object> jsonObject, string key) where T : IJsonDecoding {
            return JsonValuesUtils.GetEnumerable<T>(jsonObject, ConvertToDecoding, key);
        }
    }
}
