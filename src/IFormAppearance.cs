using UnityEngine;

namespace Vellatix {
	/// <summary>
	/// Plays a form in or out; the form waits until every one of them is ready.
	/// </summary>
	public interface IFormAppearance {
		void Show(bool immediate);
		void Hide(bool immediate);
		bool isReady { get; }
		GameObject gameObject { get; }
	}
}
