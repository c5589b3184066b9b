using System.Collections.Generic;
using UnityEngine;
using Vellatix.Pooling.Private;

namespace Vellatix {
	/// <summary>
	/// Shared pools, one per prefab. Without a pool a clone is a plain copy, and recycling an object
	/// that no pool made destroys it.
	/// </summary>
	public static class PoolUtils {
		static readonly Dictionary<GameObject, Pool> _pools = new Dictionary<GameObject, Pool>();

		/// <summary>
		/// The prefab's shared pool; null when there is none or it was destroyed.
		/// </summary>
		public static Pool GetPool(GameObject prefab) {
			return _pools.GetValue(prefab);
		}

		public static bool HasPool(GameObject prefab) {
			return GetPool(prefab) != null;
		}

		/// <summary>
		/// Makes the prefab's shared pool holding preload free copies.
		/// </summary>
		public static Pool PoolCreate(GameObject prefab, int preload) {
			var pool = Pool.CreateLocalPool(prefab);
			pool.Preload(preload);
			_pools[prefab] = pool;
			return pool;
		}

		/// <summary>
		/// A copy with no parent; an inactive one gets Awake only once it is activated.
		/// </summary>
		public static GameObject PoolClone(GameObject prefab, bool active) {
			var pool = GetPool(prefab);
			if (pool != null) {
				return pool.PoolClone(active);
			}
			var instance = Pool.Copy(prefab);
			instance.SetActive(active);
			return instance;
		}

		/// <summary>
		/// Back to the pool that made it, or destroyed.
		/// </summary>
		public static void Recycle(GameObject instance) {
			var pool = Pool.GetOwner(instance);
			if (pool != null) {
				pool.Recycle(instance);
			}
			else {
				Object.Destroy(instance);
			}
		}

		public static void Recycle(this Component component) {
			Recycle(component.gameObject);
		}
	}
}
