/*
 * A list element that stores one item and forwards it, along with update and visibility calls, to
 * its group's views. Which item is selected is kept by the owning list; this item only reads it
 * and sets it.
 */
using System;

namespace Vellatix {
	/// <summary>
	/// One element of a GUIList: hands its item to the item views of its group.
	/// </summary>
	public class GUIListItem : GUIGroupViews {
		object _item;

		public event Action updateSelection;

		public GUIList list { get; set; }
		public int index { get; set; }

		public object item {
			get { return _item; }
			set {
				_item = value;
				SendMessageToViews<GUIItemView>(v => v.item = value);
			}
		}

		/// <summary>
		/// True only while the owning list holds this exact instance; with no list set it is false.
		/// </summary>
		public bool selected => list != null && list.selectedListItem == this;

		public void Select() {
			// Requires list to be set; if it is null the call throws.
			list.selectedListItem = this;
		}

		public void UpdateSelection() {
			OnDataChanged();
			updateSelection.SafeInvoke();
		}

		public virtual void OnReposition() {
		}

		public void Show() {
			SendMessageToViews(v => v.Show());
		}

		public void Hide() {
			SendMessageToViews(v => v.Hide());
		}

		public void UpdateItem() {
			SendMessageToViews<GUIItemView>(v => v.UpdateItem());
		}

		public void ClearItem() {
			item = null;
		}
	}
}
