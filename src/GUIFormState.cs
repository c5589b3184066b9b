using System;

namespace Vellatix {
	/// <summary>
	/// A fresh form is None, which is none of the other states.
	/// </summary>
	[Flags]
	public enum GUIFormState {
		None = 0,
		Hided = 1,
		Showing = 2,
		Showed = 4,
		Hiding = 8
	}

	/// <summary>
	/// A form's state on its layer; a form the layer does not hold is None.
	/// </summary>
	public enum GUILayerFormState {
		None,
		Showing,
		Ready,
		Hiding
	}
}
