/*
 * Read-only view over a list. ToSelectionCollection first copies the projected values into a new
 * list, so later changes to the source never show; HasIndex accepts 0 to Count - 1.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vellatix.Collections {
	/// <summary>
	/// A read-only snapshot of values selected from a sequence.
	/// </summary>
	public class SelectionCollection<T> : ReadOnlyCollection<T> {
		public SelectionCollection(IList<T> list) : base(list) {
		}

		public bool HasIndex(int index) {
			return index >= 0 && index < Count;
		}
	}

	public static class SelectionCollectionUtils {
		public static SelectionCollection<TResult> ToSelectionCollection<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector) {
			return new SelectionCollection<TResult>(source.Select(selector).ToList());
		}
	}
}
