using System;

namespace Vellatix {
	public static class Scenes {
		/// <summary>
		/// Raised when a newly loaded scene is ready.
		/// </summary>
		public static event Action SceneReady;

		public static void OnSceneReady() {
			SceneReady.SafeInvoke();
		}
	}
}
