/*
 * Extension helpers over lists and dictionaries. Each one works in place on the collection it is
 * given, except GetValue and FirstIndexOf, which only read it.
 */
using System;
using System.Collections.Generic;

namespace Vellatix {
	public static class CollectionUtils {
		public static void AddOrSet<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value) {
			dictionary[key] = value;
		}

		/// <summary>
		/// defaultValue when the key is missing.
		/// </summary>
		public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default) {
			return dictionary.TryGetValue(key, out var value) ? value : defaultValue;
		}

		/// <summary>
		/// Ascending by key.
		/// </summary>
		public static void Sort<T, TKey>(this List<T> list, Func<T, TKey> key) {
			// List.Sort is not stable, so items with equal keys may change order; key is called
			// twice for every comparison.
			var comparer = Comparer<TKey>.Default;
			list.Sort((a, b) => comparer.Compare(key(a), key(b)));
		}

		/// <summary>
		/// Replaces the list's contents with items.
		/// </summary>
		public static void SetItems<T>(this List<T> list, IEnumerable<T> items) {
			list.Clear();
			list.AddRange(items);
		}

		static readonly Random _random = new Random();

		/// <summary>
		/// One Random is shared by all calls. On an empty list Next(0) returns 0, and the indexer
		/// rejects index 0.
		/// </summary>
		public static T RandomItem<T>(this IList<T> list) {
			return list[_random.Next(list.Count)];
		}

		public static int FirstIndexOf<T>(this IList<T> list, T item) {
			return list.IndexOf(item);
		}
	}
}
