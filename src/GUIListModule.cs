using System;
using Vellatix.Pooling.Private;

namespace Vellatix {
	/// <summary>
	/// What lists share about their view sources.
	/// </summary>
	public static class GUIListModule {
		/// <summary>
		/// The shared pool of the source's prefab; null when there is none.
		/// </summary>
		public static Pool GetPool(GUIListItemInfo source) {
			return PoolUtils.GetPool(source.LoadPrefab());
		}

		public static Type GetListItemType(GUIListItemInfo source) {
			if (string.IsNullOrEmpty(source.itemType)) {
				return typeof(object);
			}
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(source.itemType)).FirstOrDefault(t => t != null);
		}
	}
}
