/*
 * One loaded DB entry; its guid and name are the keys of DB's lookup dictionaries.
 */
using UnityEngine;

namespace Vellatix {
	public class RawDBItem {
		public string 	guid;
		public string	name;
		public IDBItem	item;
	}
}
