/*
 * Abstract ScriptableObject loaded from the "DBLoader" resource path, whose subclass creates the
 * IDBRuntime that DB loads items from.
 */
using UnityEngine;

namespace Vellatix {
	public abstract class DBLoader : ScriptableObject, IDebuggable {
		public const string Separator = "@";
		public const string LoaderPath = "DBLoader";
	
		public DebugSettings debugSettings;
		DebugSettings IDebuggable.debugSettings { get { return debugSettings;}}

		public static LoadAssetRequest<DBLoader> DBLoaderRequest(bool immediate) {
			return new LoadResourceRequest<DBLoader>(LoaderPath, immediate);
		}

		/// <summary>
		/// The request is immediate, so result can be read right after Start.
		/// </summary>
		public static DBLoader GetDBLoader() {
			var loaderRequest = DBLoaderRequest(true);
			loaderRequest.Start();
			return loaderRequest.result;
		}

		[ContextMenu("Clear")]
		public void Clear() {
			DB.Clear();
			OnClear();
		}

		protected virtual void OnClear() {
		}
		
		public abstract IDBRuntime createDBRuntime();

	}
}
