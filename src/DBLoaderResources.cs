/*
 * DB loader that builds a resources-based runtime from serialized paths and guids.
 */
using System;
using UnityEngine;

namespace Vellatix {
	public class DBLoaderResources : DBLoader {
		public bool linksMode = false;
		public UnityEngine.Object[] items;
		public string[] paths;
		public string[] guids;
		
		public override IDBRuntime createDBRuntime() {
			// Objects are passed only in linksMode, and any that are not IDBItem become null
			// entries.
			return new DBRuntimeResources(paths, guids, !linksMode ? null : items.SelectArray(i => i as IDBItem), debugSettings.log);
		}
	}
}
