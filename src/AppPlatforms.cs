/*
 * Defines DB item types for app packages and platforms. A platform is supported when it is enabled
 * and matches Application.platform.
 */
using System;
using UnityEngine;

namespace Vellatix {

	public class AppPackageInfo : DBItem {
	}

	public class AppPlatformInfo : DBItem {
		public bool 		enabled;
		public int 			priority;
		public RuntimePlatform[] 	runtimePlatforms;
				
		public bool EditorSupported() {
			return false;
		}
		
		/// <summary>
		/// An empty runtimePlatforms list matches every platform, but enabled must still be true.
		/// </summary>
		public bool BuildSupported() {
			var platform = Application.platform;
			return 	enabled && 
					(runtimePlatforms.Length == 0 || runtimePlatforms.Contains(platform));
		}

		public bool Supported() {
			return BuildSupported();
		}

	}
}
