using System;

namespace Vellatix {
	public static class CommonUtils {
		/// <summary>
		/// Does nothing when the delegate is null.
		/// </summary>
		public static void SafeInvoke(this Action action) {
			action?.Invoke();
		}

		public static void SafeInvoke<T>(this Action<T> action, T arg) {
			action?.Invoke(arg);
		}

		public static void SafeInvoke<T1, T2>(this Action<T1, T2> action, T1 arg1, T2 arg2) {
			action?.Invoke(arg1, arg2);
		}

		public static int MergeHashcode(this int hash, object value) {
			return unchecked(hash * 31 + (value == null ? 0 : value.GetHashCode()));
		}

		public static bool IsNullOrEmpty(this string str) {
			return string.IsNullOrEmpty(str);
		}

		/// <summary>
		/// Removes every character that occurs in symbols.
		/// </summary>
		public static string RemoveSymbols(this string str, string symbols) {
			return string.Concat(str.Where(c => symbols.IndexOf(c) < 0));
		}
	}
}
