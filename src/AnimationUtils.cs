using UnityEngine;

namespace Vellatix {
	public static class AnimationUtils {
		/// <summary>
		/// Puts the clip of state at the normalized time progress and samples it; with speed 0 it stays there.
		/// </summary>
		public static void SetClipProgress(Animation animation, AnimationState state, float progress) {
			state.enabled = true;
			state.weight = 1f;
			state.normalizedTime = progress;
			animation.Sample();
		}
	}
}
