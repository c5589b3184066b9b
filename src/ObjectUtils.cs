using UnityEngine;

namespace Vellatix {
	public static class ObjectUtils {
		public static T Clone<T>(this T original) where T : Object {
			return Object.Instantiate(original);
		}

		/// <summary>
		/// False for null and for a destroyed object.
		/// </summary>
		public static bool IsAlive(this Object obj) {
			return obj != null;
		}

		/// <summary>
		/// True for null and for a destroyed Unity object.
		/// </summary>
		public static bool IsNull(this object obj) {
			return obj == null || (obj is Object && (Object)obj == null);
		}
	}
}
