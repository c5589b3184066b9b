using System;

namespace Vellatix {
	public static class EnumUtils {
		/// <summary>
		/// True when value has every bit of flag, so always for a zero flag.
		/// </summary>
		public static bool IsFlag<T>(this T value, T flag) where T : struct, Enum {
			return (Convert.ToInt64(value) & Convert.ToInt64(flag)) == Convert.ToInt64(flag);
		}

		public static T[] GetValues<T>() where T : struct, Enum {
			return (T[])Enum.GetValues(typeof(T));
		}
	}
}
