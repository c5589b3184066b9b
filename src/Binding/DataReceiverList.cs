using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Binding
{
	/// <summary>
	/// Fills the list on the same object with the items of a source property.
	/// </summary>
	[RequireComponent(typeof(GUIList))]
	public class DataReceiverList : DataReceiver
	{
		[SerializeField, PropertyDelegateSettings(typeof(IDataSource), typeof(IEnumerable))] private PropertyDelegate _sourceProperty;

		private GUIList _list;

		protected override bool Init()
		{
			_list = GetComponent<GUIList>();
			return _list != null && _sourceProperty.Initialize<IEnumerable>();
		}

		protected override void OnUpdateReceiver()
		{
			_list.SetItems(_sourceProperty.Get<IEnumerable>() ?? new object[0]);
		}

		protected override IEnumerable<object> GetDataSources()
		{
			yield return _sourceProperty.GetTarget();
		}
	}
}
