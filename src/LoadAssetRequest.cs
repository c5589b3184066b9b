/*
 * Abstract async job for loading a Unity asset of type T from a path, optionally right away.
 */
using System;
using UnityEngine;

namespace Vellatix {
	
	public abstract class LoadAssetRequest<T> : AsyncJob<T> where T : UnityEngine.Object {
	
		public readonly string path;
		public readonly bool immediate;
		
		public LoadAssetRequest(string path, bool immediate) {
			this.path = path;
			this.immediate = immediate;
		}

	}
	
}
