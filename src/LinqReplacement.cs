using System;
using System.Collections;
using System.Collections.Generic;

namespace Vellatix {
	/// <summary>
	/// Sequence helpers that System.Linq lacks. Any and FirstOrDefault are plain static methods,
	/// not extensions, so they never compete with System.Linq.
	/// </summary>
	public static class LinqReplacement {
		public static bool Any<T>(IEnumerable<T> source, Func<T, bool> predicate) {
			return Enumerable.Any(source, predicate);
		}

		public static T FirstOrDefault<T>(IEnumerable<T> source, Func<T, bool> predicate) {
			return Enumerable.FirstOrDefault(source, predicate);
		}

		/// <summary>
		/// The selected values that are not null.
		/// </summary>
		public static IEnumerable<TResult> SelectNotNull<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector) where TResult : class {
			return source.Select(selector).Where(r => r != null);
		}

		public static IEnumerable<T> SelectNotNull<T>(this IEnumerable<T> source) where T : class {
			return source.Where(i => i != null);
		}

		/// <summary>
		/// Ascending by key; equal keys keep their order.
		/// </summary>
		public static T[] ToArraySorted<T, TKey>(this IEnumerable<T> source, Func<T, TKey> key) {
			return source.OrderBy(key).ToArray();
		}

		public static TResult[] SelectArray<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector) {
			return source.Select(selector).ToArray();
		}

		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action) {
			foreach (var item in source) {
				action(item);
			}
		}

		public static IEnumerable<TResult> SelectOfType<TResult>(this IEnumerable source) {
			return source.OfType<TResult>();
		}

		public static LinkedList<T> ToLinkedList<T>(this IEnumerable<T> source) {
			return new LinkedList<T>(source);
		}

		public static Queue<T> ToQueue<T>(this IEnumerable<T> source) {
			return new Queue<T>(source);
		}

		/// <summary>
		/// The sequence without the given item.
		/// </summary>
		public static IEnumerable<T> Except<T>(this IEnumerable<T> source, T item) {
			return source.Where(i => !EqualityComparer<T>.Default.Equals(i, item));
		}
	}
}
