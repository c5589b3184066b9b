/*
 * Adds an untyped item to a GUIView. Setting the item calls OnUpdateItem for a value or OnClear
 * for null, raises a data change, and then fires itemChanged. Refresh re-applies only a non-null
 * item. The view acts as a data source only while it is shown and has an item.
 */
using System;
using UnityEngine;

namespace Vellatix {
	public abstract class GUIItemView : GUIView, IItemModel {
		object _item;
		public object item {
			get { return _item; }
			set { SetItem(value); }
		}

		public override bool sourceEnabled => showed && item != null;
		public event Action itemChanged;
		/// <summary>
		/// The first argument becomes the item, so an empty array throws.
		/// </summary>
		public override void OnParams(object[] args) { item = args[0]; }

		public T GetItem<T>() {
			// A direct cast, so a non-null item of the wrong type throws InvalidCastException.
			return (T) item;
		}

		void SetItem(object value) {
			_item = value;
			UpdateItem();
			// UpdateItem runs first, so itemChanged listeners see the view already updated.
			itemChanged.SafeInvoke();
		}

		public void UpdateItem() {
			if (_item != null) {
				OnUpdateItem();
			}
			else {
				OnClear();
			}
			OnDataChanged();
		}

		protected virtual void OnUpdateItem() {
		}
		protected override void OnRefresh() {
			if (_item != null) {
				OnUpdateItem();
			}
		}

		public void ClearItem() {
			SetItem(null);
		}

		protected virtual void OnClear() {
		}
	}
}
