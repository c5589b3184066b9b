using UnityEngine;

namespace Vellatix {
	public static class GameObjectUtils {
		/// <summary>
		/// Calls SetActive only when the state differs.
		/// </summary>
		public static void ChangeActive(this GameObject gameObject, bool active) {
			if (gameObject.activeSelf != active) {
				gameObject.SetActive(active);
			}
		}

		/// <summary>
		/// The component on the object; with add set, a missing one is added.
		/// </summary>
		public static T GetComponent<T>(GameObject gameObject, bool add) where T : Component {
			var component = gameObject.GetComponent<T>();
			return component != null || !add ? component : gameObject.AddComponent<T>();
		}
	}
}
