/*
 * Links a GameObject to a DB item reference plus a key, and resolves the item on each read.
 */
using UnityEngine;

namespace Vellatix {
	public class DBResource : MonoBehaviour {
		public DBItemReference itemReference;
		public string key;
		
		public IDBItem item { 
			get { 
				return itemReference.Get<IDBItem>();	
			} 
		}
	}
}
