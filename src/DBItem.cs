/*
 * ScriptableObject base for DB items, giving the Unity object name as IDBItem.name.
 */
using UnityEngine;

namespace Vellatix {
	public class DBItem : ScriptableObject, IDBItem {
		string IDBItem.name { get { return base.name;}}
	}
	
}
