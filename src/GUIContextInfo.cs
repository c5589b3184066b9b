/*
 * Form info with no extra fields, tied to GUIContext by its DBPrefab attribute.
 */
namespace Vellatix {
using UnityEngine;
	[DBPrefab(typeof(GUIContext))]
	public class GUIContextInfo : GUIFormInfo
	{
	}
}
