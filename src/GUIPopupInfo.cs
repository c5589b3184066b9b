/*
 * Popup form info tied to GUIPopup; with forceStayOnScreen set, GUIPopups.HideAll leaves it open.
 */
namespace Vellatix {
using UnityEngine;
	[DBPrefab(typeof(GUIPopup))]
	public class GUIPopupInfo : GUIFormInfo
	{
		public bool forceStayOnScreen;
		public bool canBeStored;
	}
}
