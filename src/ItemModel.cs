/*
 * Holds an untyped item as a data source outside any view. Setting the item calls OnUpdateItem for
 * a value or OnClear for null, raises a data change, and then fires itemChanged. The source is
 * enabled only while an item is set.
 */
using System;
using Vellatix.Binding;
using UnityEngine;

namespace Vellatix {
	public class ItemModel : DataSource, IItemModel {
		object _item;
		public object item {
			get { return _item; }
			set { SetItem(value); }
		}

		public override bool sourceEnabled => item != null;
		public event Action itemChanged;

		public T GetItem<T>() {
			return (T) item;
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

		void SetItem(object value) {
			_item = value;
			UpdateItem();
			itemChanged.SafeInvoke();
		}

		public void ClearItem() {
			SetItem(null);
		}

		protected virtual void OnUpdateItem() {
		}

		protected virtual void OnClear() {
		}
	}
}
