namespace Vellatix {
	/// <summary>
	/// The layers' FormData under the name GUIPopups uses.
	/// </summary>
	public class FormData : GUIBaseLayer.FormData {
	}
}
