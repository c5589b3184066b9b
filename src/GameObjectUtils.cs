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

		/// <summary>
		/// True when the object's layer is one of the mask's (LayerMask.GetMask).
		/// </summary>
		public static bool InLayer(this GameObject gameObject, int layerMask) {
			return (layerMask & (1 << gameObject.layer)) != 0;
		}

		/// <summary>
		/// Sets the layer of every object below, inactive ones too, and of the object itself when
		/// includeSelf.
		/// </summary>
		public static void SetChildrenLayer(this GameObject gameObject, int layer, bool includeSelf) {
			if (includeSelf) {
				gameObject.layer = layer;
			}
			foreach (var child in gameObject.transform.GetChildren()) {
				child.gameObject.SetChildrenLayer(layer, true);
			}
		}
	}
}
