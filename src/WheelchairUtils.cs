/*
 * Extension and helper methods: a depth-first child search and a parent climb over Transforms,
 * small collection helpers, and conversions that let JSON dictionaries read and write DateTime
 * values and DB item references. Several methods only forward to other extensions under another
 * name.
 */
using System;
using System.Collections.Generic;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix {
    public static class WheelchairUtils {
        /// <summary>
        /// Copies the whole sequence into an array before picking, so the sequence must be finite.
        /// </summary>
        public static T RandomItem<T>(this IEnumerable<T> items) {
            return items.ToArray().RandomItem();
        }
        #region
        /// <summary>
        /// Depth-first: each child is checked, then its whole subtree, before its next sibling. A
        /// matching grandchild under an earlier child therefore wins over a later matching sibling.
        /// The starting transform itself is never compared.
        /// </summary>
        public static Transform GetChildByName(this Transform transform, string name) {
            Transform result = null;
            foreach (Transform child in transform.GetChildren()) {
                if (child.name == name) {
                    result = child;
                } else {
                    result = GetChildByName(child, name);
                }
                if (result != null) {
                    return result;
                }
            }
            return null;
        }

        public static Transform GetTopParent(this Transform transform) {
            return transform.GetTopParent(null);
        }

        /// <summary>
        /// Climbs until the root or defaultTopParent. defaultTopParent is returned when it is the
        /// transform itself or one of its ancestors; otherwise the root is returned.
        /// </summary>
        public static Transform GetTopParent(this Transform transform, Transform defaultTopParent) {
            Transform parent = transform;
            while (parent.parent != null && parent != defaultTopParent) {
                parent = parent.parent;
            }
            return parent;
        }
        #endregion
        #region Core
        /// <summary>
        /// An empty sequence gives Vector3.zero.
        /// </summary>
        public static Vector3 Sum<T>(this IEnumerable<T> list, Func<T, Vector3> selector) {
            Vector3 result = Vector3.zero;
            foreach (T item in list) {
                result += selector.Invoke(item);
            }
            return result;
        }

        /// <summary>
        /// Shallow copy: keys and values are added as they are, so reference-type values are
        /// shared. The new dictionary uses the default comparer for TKey.
        /// </summary>
        public static Dictionary<TKey, TValue> Clone<TKey, TValue>(this IDictionary<TKey, TValue> dictionary) {
            Dictionary<TKey, TValue> newDictionary = new Dictionary<TKey, TValue>();
            dictionary.Keys.ForEach(key => newDictionary.Add(key, dictionary[key]));
            return newDictionary;
        }

        /// <summary>
        /// Lazy and order-keeping: each item is yielded the first time it is seen. Duplicates are
        /// found by List.Contains with Equals, a linear scan per item.
        /// </summary>
        public static IEnumerable<T> SelectUnique<T>(this IEnumerable<T> enumerable) where T : class {
            List<T> list = new List<T>();
            foreach (T item in enumerable) {
                if (!list.Contains(item)) {
                    list.Add(item);
                    yield return item;
                }
            }
        }
        #endregion
        #region JsonHash
        public static T CreateDecoding<T>(this IDictionary<string, object> jsonObject) where T : IJsonDecoding {
            return jsonObject.ToDecoding<T>();
        }
        #endregion
        #region MessageDelegate
        public static void TryInvoke<T>(this T[] messages) where T : MessageDelegateBase {
            messages.Invoke();
        }
        public static void TryInvoke<T>(this T[] messages, object value) where T : MessageDelegateBase {
            messages.Invoke(value);
        }
        #endregion
        #region DB
        /// <summary>
        /// The asset path comes from the runtime DB for this item and key, and the async loader
        /// gets that path together with onLoaded.
        /// </summary>
        public static void LoadAsync<T>(this DBItem item, string key, Action<T> onLoaded) where T : UnityEngine.Object {
            string path = DB.dbRuntime.GetDBItemAssetPath(item, key);
            DBLoaderAsync.LoadDBItemAssetAsync(path, onLoaded);
        }
        #endregion
        #region DateTime
        public static bool ConvertToDateTime(object jsonValue, out DateTime value) {
            string str;
            // DateTime.TryParse uses the current culture, and it converts a string carrying Z or
            // an offset to local time.
            if (jsonValue.ConvertToString(out str) && DateTime.TryParse(str, out value)) {
                return true;
            }
            // On failure the value is default(DateTime), which equals DateTime.MinValue.
            value = default(DateTime);
            return false;
        }

        public static bool ConvertToUtcDateTime(object jsonValue, out DateTime value) {
            string str;
            if (jsonValue.ConvertToString(out str) && DateTime.TryParse(str, out value)) {
                // A parsed value of unspecified kind is treated as local when it is converted to
                // UTC.
                value = value.ToUniversalTime();
                return true;
            }
            // On failure the out value is the current UTC time, not the default.
            value = DateTime.UtcNow;
            return false;
        }

        public static bool ConvertFromDateTime(DateTime value, out object jsonValue) {
            // The O round-trip format keeps full tick precision and the kind information.
            jsonValue = value.ToString("O");
            return true;
        }

        public static bool TryGet(this IDictionary<string, object> jsonObject, string key, out DateTime value, DateTime defaultValue = new DateTime()) {
            return jsonObject.TryGet<DateTime>(WheelchairUtils.ConvertToDateTime, key, out value, defaultValue);
        }

        public static DateTime GetDateTime(this IDictionary<string, object> jsonObject, string key, DateTime defaultValue = new DateTime()) {
            return jsonObject.GetValue<DateTime>(WheelchairUtils.ConvertToDateTime, key, defaultValue);
        }
        public static DateTime GetUtcDateTime(this IDictionary<string, object> jsonObject, string key, DateTime defaultValue = new DateTime()) {
            return jsonObject.GetValue<DateTime>(WheelchairUtils.ConvertToUtcDateTime, key, defaultValue);
        }

        public static void Set(this IDictionary<string, object> jsonObject, string key, DateTime value) {
            jsonObject.Set<DateTime>(WheelchairUtils.ConvertFromDateTime, key, value);
        }
        #endregion
        #region DBItem
        /// <summary>
        /// The JSON value must convert to a string that is used as the item id. The result is false
        /// when it does not convert or when DB.GetItem gives null.
        /// </summary>
        public static bool ConvertToDBItem<T>(object jsonValue, out T value) where T : DBItem {
            string id;
            if (jsonValue.ConvertToString(out id)) {
                value = DB.GetItem<T>(id);
                return value != null;
            }
            value = null;
            return false;
        }

        public static IEnumerable<T> GetDBItems<T>(this IDictionary<string, object> jsonObject, string key) where T : DBItem {
            return jsonObject.GetEnumerable<T>(ConvertToDBItem<T>, key);
        }
        #endregion
        #region PropertyDelegate
        public static string GetPropertyName(this PropertyDelegateBase propertyDelegate) {
            return propertyDelegate.GetMemberName();
        }
        #endregion
        #region Load

        public static Texture LoadIcon(this DBItem item) {
            return item.Load<Texture>("Icon");
        }
        #endregion
    }
}
