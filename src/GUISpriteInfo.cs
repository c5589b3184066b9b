using UnityEngine;

namespace Vellatix {
	/// <summary>
	/// The picture of a DB item for the GUI, linked to it under the "Sprite" key.
	/// </summary>
	public class GUISpriteInfo : ScriptableObject {
	}
}
