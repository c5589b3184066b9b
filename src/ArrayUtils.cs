/*
 * Array helpers: one shared empty array per element type, and Range, where index i holds i; count
 * 0 gives an empty array and a negative count throws.
 */
using System;

namespace Vellatix {
	public static class ArrayUtils {
		public static T[] EmptyArray<T>() {
			return Array.Empty<T>();
		}

		/// <summary>
		/// 0, 1, ..., count - 1.
		/// </summary>
		public static int[] Range(int count) {
			var result = new int[count];
			for (var i = 0; i < count; i++) {
				result[i] = i;
			}
			return result;
		}
	}
}
