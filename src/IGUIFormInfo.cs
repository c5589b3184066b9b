using System.Collections.Generic;

namespace Vellatix {
	/// <summary>
	/// A form's DB item as the layers see it: the layer it opens on and whether its prefab is pooled.
	/// </summary>
	public interface IGUIFormInfo : IDBItem, IGUIRelations {
		bool pool { get; }
		IGUIFormLayerInfo layer { get; }
	}

	/// <summary>
	/// The forms that must be open while this one is.
	/// </summary>
	public interface IGUIRelations {
		ICollection<IGUIFormInfo> relations { get; }
	}

	/// <summary>
	/// The DB item naming a layer of forms.
	/// </summary>
	public interface IGUIFormLayerInfo : IDBItem {
	}
}
