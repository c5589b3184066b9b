using System.Collections.Generic;
using UnityEngine;

namespace Vellatix {
	public static class TransformUtils {
		/// <summary>
		/// Zeroes the local position and rotation and sets the local scale to one.
		/// </summary>
		public static void ResetPRS(this Transform transform) {
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;
		}

		/// <summary>
		/// Puts the transform under parent, then resets it there.
		/// </summary>
		public static void ResetPRS(this Transform transform, Transform parent) {
			transform.SetParent(parent, false);
			transform.ResetPRS();
		}

		public static IEnumerable<Transform> GetChildren(this Transform transform) {
			for (var i = 0; i < transform.childCount; i++) {
				yield return transform.GetChild(i);
			}
		}

		/// <summary>
		/// Names from the top (below root, when given) down to this transform, joined by "/".
		/// </summary>
		public static string GetPath(this Transform transform, Transform root = null) {
			var path = transform.name;
			for (var t = transform.parent; t != null && t != root; t = t.parent) {
				path = t.name + "/" + path;
			}
			return path;
		}

		/// <summary>
		/// The setters below assign only when the value differs.
		/// </summary>
		public static void ChangePosition(this Transform transform, Vector3 position) {
			if (transform.position != position) {
				transform.position = position;
			}
		}

		public static void ChangeAngles(this Transform transform, Vector3 angles) {
			if (transform.eulerAngles != angles) {
				transform.eulerAngles = angles;
			}
		}

		public static RectTransform rectTransform(this Transform transform) {
			return transform as RectTransform;
		}
	}
}
