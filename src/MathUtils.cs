using UnityEngine;

namespace Vellatix {
	public static class MathUtils {
		/// <summary>
		/// Lerp without clamping t, so values outside 0..1 extrapolate.
		/// </summary>
		public static Vector3 FreeLerp(Vector3 a, Vector3 b, float t) {
			return a + (b - a) * t;
		}
	}
}
