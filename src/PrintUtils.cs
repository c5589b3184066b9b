using System;
using System.Collections.Generic;

namespace Vellatix {
	public static class PrintUtils {
		/// <summary>
		/// Text built only when ToString is called, so a log line that is never shown costs
		/// nothing.
		/// </summary>
		public class PrintQuery {
			readonly Func<string> _print;

			public PrintQuery(Func<string> print) {
				_print = print;
			}

			public override string ToString() {
				return _print();
			}
		}

		public static PrintQuery PrintAll<T>(this IEnumerable<T> items) {
			return items.PrintAll(i => i);
		}

		/// <summary>
		/// The selected values joined by separator; null prints as "null".
		/// </summary>
		public static PrintQuery PrintAll<T>(this IEnumerable<T> items, Func<T, object> selector, string separator = ", ") {
			return new PrintQuery(() => string.Join(separator, items.Select(i => selector(i) ?? "null")));
		}
	}
}
