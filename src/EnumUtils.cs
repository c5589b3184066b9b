using System;

namespace Vellatix {
	public static class EnumUtils {
		/// <summary>
		/// True when value and flag share a bit.
		/// </summary>
		public static bool IsFlag<T>(this T value, T flag) where T : struct, Enum {
			return (Convert.ToInt64(value) & Convert.ToInt64(flag)) != 0;
		}

		public static T[] GetValues<T>() where T : struct, Enum {
			return (T[])Enum.GetValues(typeof(T));
		}
	}
}
