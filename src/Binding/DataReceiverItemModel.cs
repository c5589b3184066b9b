using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Binding
{
	/// <summary>
	/// Hands the value of a source property to the item model on the same object (an ItemModel or GUIItemView)
	/// as its item.
	/// </summary>
	public class DataReceiverItemModel : DataReceiver
	{
		[SerializeField, PropertyDelegateSettings(typeof(IDataSource), typeof(object))] private PropertyDelegate _sourceProperty;

		private IItemModel _model;

		protected override bool Init()
		{
			_model = GetComponent<IItemModel>();
			return _model != null && _sourceProperty.Initialize<object>();
		}

		protected override void OnUpdateReceiver()
		{
			// Set only when it changed, since a new item refreshes everything bound to the model.
			var item = _sourceProperty.Get<object>();
			if (!Equals(_model.item, item))
			{
				_model.item = item;
			}
		}

		protected override IEnumerable<object> GetDataSources()
		{
			yield return _sourceProperty.GetTarget();
		}
	}
}
