using UnityEngine;

namespace Vellatix {
	/// <summary>
	/// A MonoBehaviour reachable through the static instance, set in Awake to the last one awoken.
	/// </summary>
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
		public static T instance { get; private set; }

		protected abstract T GetThis();

		protected virtual void Awake() {
			instance = GetThis();
		}
	}
}
