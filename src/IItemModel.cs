using System;

namespace Vellatix
{
	/// <summary>
	/// Holds one item object and reports when it changes (GUIItemView, ItemModel).
	/// </summary>
	public interface IItemModel
	{
		object item { get; set; }

		event Action itemChanged;

		T GetItem<T>();

		void UpdateItem();

		void ClearItem();
	}
}
