using System.Collections.Generic;

namespace Vellatix {
	public interface IGUIView {
		string name { get; }
	}

	/// <summary>
	/// A view whose state is kept while its form is covered in the back stack: each gets its own
	/// sub-dictionary.
	/// </summary>
	public interface IGUIViewSavable : IGUIView {
		void OnLoadData(IDictionary<string, object> hash);
		void OnSaveData(IDictionary<string, object> hash);
	}
}
