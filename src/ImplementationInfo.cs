/*
 * ImplementationInfo items point at a target DB item with a priority and platform settings.
 * ImplementationUtils finds, for any item, all implementations targeting it ordered by priority,
 * and separately those supported on the current platform. Both results are cached per item, and
 * AppModules relies on GetSupportedImplementationOrSelf to choose a prefab source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix {
	public class ImplementationInfo : DBItem, IAppPlatformable {
		[NotNullField]
		public DBItemReference target;
		public int priority;
		
		// App platform settings
		public ImplementationAppPlatforms appPlatforms;
		ImplementationAppPlatforms IAppPlatformable.platforms { get { return appPlatforms;}}
		
	}
	
	public static class ImplementationUtils {
		/// <summary>
		/// Each entry is filled on the first query for an item, and nothing in this file clears
		/// these caches.
		/// </summary>
		private static readonly Dictionary<IDBItem, ImplementationInfo[]> _implementations = new Dictionary<IDBItem, ImplementationInfo[]>();
		private static readonly Dictionary<IDBItem, ImplementationInfo[]> _supported = new Dictionary<IDBItem, ImplementationInfo[]>();

		private static ImplementationInfo[] GetImplementationsArray(IDBItem item) {
			ImplementationInfo[] result;
			if (!_implementations.TryGetValue(item, out result)) {
				// Every ImplementationInfo in the DB is scanned, and one is kept when its target
				// resolves to this same item.
				result = DB.GetItems<ImplementationInfo>()
					.Where(i => i.target.Get() == item)
					.ToArraySorted(i => i.priority);
				_implementations.Add(item, result);
			}
			return result;
		}
		
		public static IEnumerable<ImplementationInfo> GetImplementations(this IDBItem item) {
			foreach (var implementationInfo in GetImplementationsArray(item)) {
				yield return implementationInfo;
			}
		}

		public static bool HasImplementations(this IDBItem item) {
			return GetImplementationsArray(item).Length > 0;
		}
		
		private static ImplementationInfo[] GetSupportedImplementationsArray(IDBItem item) {
			ImplementationInfo[] result;
			if (!_supported.TryGetValue(item, out result)) {
				var implementations = GetImplementationsArray(item);
				// The supported list keeps the priority order of the full list.
				result = implementations.Where(IAppPlatformableUtils.Supported).ToArray();
				_supported.Add(item, result);
			}
			return result;
		}
		
		public static IEnumerable<ImplementationInfo> GetSupportedImplementations(this IDBItem item) {
			foreach (var implementationInfo in GetSupportedImplementationsArray(item)) {
				yield return implementationInfo;
			}
		}
		
		/// <summary>
		/// Gives the first supported implementation in priority order, or null.
		/// </summary>
		public static ImplementationInfo GetSupportedImplementation(this IDBItem item) {
			var result = GetSupportedImplementationsArray(item);
			return result.Length > 0 ? result[0] : null;
		}

		public static bool HasSupportedImplementation(this IDBItem item) {
			var result = GetSupportedImplementationsArray(item);
			return result.Length > 0;
		}
		
		/// <summary>
		/// True when an item has no implementations or has a supported one. An item with two
		/// implementations, neither supported, gives false.
		/// </summary>
		public static bool Implemented(this IDBItem item) {
			return !item.HasImplementations() || item.HasSupportedImplementation();
		}
		
		/// <summary>
		/// Falls back to the item itself, so callers always get something to load from.
		/// </summary>
		public static IDBItem GetSupportedImplementationOrSelf(this IDBItem item) {
			var result = GetSupportedImplementationsArray(item);
			return result.Length > 0 ? result[0] : item;
		}
		
	}
}
