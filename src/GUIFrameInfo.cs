/*
 * Form info with no extra fields, tied to GUIFrame by its DBPrefab attribute.
 */
namespace Vellatix {
using UnityEngine;
	[DBPrefab(typeof(GUIFrame))]
	public class GUIFrameInfo : GUIFormInfo
	{
	}
}
