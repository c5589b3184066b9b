/*
 * Decides whether an item with per-platform settings can run on the current build platform,
 * through a settings list and an extension for IAppPlatformable items.
 */
using System;
using UnityEngine;

namespace Vellatix {
	[Serializable]
	public class ImplementationAppPlatforms {
		[NotNullField]
		[Header("Empty = all platforms are supported")]
		public ImplementaionPlatformSettings[] platformSettings;

		/// <summary>
		/// An empty or null list means every platform is allowed. Otherwise the item is supported
		/// only when some entry has runtime set and its platform passes BuildSupported. Entries
		/// whose platform does not resolve are skipped, and the editor flag is not read here.
		/// </summary>
		public bool Supported() {
			if (platformSettings == null || platformSettings.Length == 0) {
				return true;
			}
			for (int i = 0; i < platformSettings.Length; i++) {
				ImplementaionPlatformSettings platform = platformSettings[i];
				AppPlatformInfo platformInfo = (AppPlatformInfo)(DBItem)platform.platformInfo;
				if (platformInfo == null) {
					continue;
				}
				if (platform.runtime && platformInfo.BuildSupported()) {
					return true;
				}
			}
			return false;
		}

	}
	
	[Serializable]
	public class ImplementaionPlatformSettings {
		[NotNullField]
		[DBItemReferenceSettings(typeof(AppPlatformInfo))]
		public DBItemReference platformInfo;
		public bool runtime = true;
		public bool editor = true;
	}
	
	public static class IAppPlatformableUtils {
		
		public static bool Supported(this IAppPlatformable item) {
			return item.platforms.Supported();
		}
		
	}

}
