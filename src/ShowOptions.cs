using System;

namespace Vellatix {
	/// <summary>
	/// Options callers pass to show or hide a form. Cast into GUIFormShowOptions, so the two keep the
	/// same values.
	/// </summary>
	[Flags]
	public enum ShowOptions {
		None = 0,
		ShowImmediate = 1,
		HideImmediate = 2,
		Immediate = ShowImmediate | HideImmediate,
		Force = 4,
		ForceImmediate = Force | Immediate
	}

	/// <summary>
	/// The layers' side of ShowOptions.
	/// </summary>
	[Flags]
	public enum GUIFormShowOptions {
		None = 0,
		ShowImmediate = 1,
		HideImmediate = 2,
		Force = 4,
		ForceHideImmediate = Force | HideImmediate
	}
}
