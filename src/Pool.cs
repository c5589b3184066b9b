using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Pooling.Private {
	/// <summary>
	/// Copies of one prefab: free ones wait inactive under the pool's object and are handed out
	/// again before new ones are made.
	/// </summary>
	public class Pool : MonoBehaviour {
		static readonly Dictionary<GameObject, Pool> _owners = new Dictionary<GameObject, Pool>();

		GameObject _prefab;
		readonly Stack<GameObject> _free = new Stack<GameObject>();

		/// <summary>
		/// A pool that is not shared through PoolUtils.
		/// </summary>
		public static Pool CreateLocalPool(GameObject prefab) {
			var pool = new GameObject("Pool " + prefab.name).AddComponent<Pool>();
			pool._prefab = prefab;
			return pool;
		}

		/// <summary>
		/// The pool that made the object; null for other objects.
		/// </summary>
		internal static Pool GetOwner(GameObject instance) {
			return _owners.GetValue(instance);
		}

		/// <summary>
		/// A copy that gets Awake only once it is activated.
		/// </summary>
		internal static GameObject Copy(GameObject prefab) {
			var active = prefab.activeSelf;
			prefab.SetActive(false);
			var instance = Instantiate(prefab);
			prefab.SetActive(active);
			return instance;
		}

		/// <summary>
		/// A free copy or a new one, taken out of the pool with no parent.
		/// </summary>
		public GameObject PoolClone(bool active) {
			GameObject instance;
			if (_free.Count > 0) {
				instance = _free.Pop();
				instance.transform.SetParent(null, false);
			}
			else {
				instance = Copy(_prefab);
				_owners[instance] = this;
			}
			instance.SetActive(active);
			return instance;
		}

		public T PoolClone<T>() where T : Component {
			return PoolClone(true).GetComponent<T>();
		}

		public void Recycle(GameObject instance) {
			instance.SetActive(false);
			instance.transform.SetParent(transform, false);
			_free.Push(instance);
		}

		public void Preload(int count) {
			for (var i = 0; i < count; i++) {
				Recycle(PoolClone(false));
			}
		}
	}
}
