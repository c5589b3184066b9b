/*
 * Copies a bound bool source onto a bool target property on every receiver update, XOR-ed with the
 * inverse flag, without checking whether the value changed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Binding
{
	[AddComponentMenu("Data binding receivers/Link bool property")]
	public class DataReceiverLinkBool : DataReceiver
	{
		[SerializeField] private bool _inverse;
		[SerializeField, PropertyDelegateSettings(typeof(IDataSource), typeof(bool))] private PropertyDelegate _sourceProperty;
		[SerializeField, PropertyDelegateSettings(null, typeof(bool))] private PropertyDelegate _targetProperty;

		protected override bool Init()
		{
			// The && short-circuits, so the target is not initialized when the source fails.
			return _sourceProperty.Initialize<bool>() && _targetProperty.Initialize<bool>();
		}

		protected override void OnUpdateReceiver()
		{
			var value = _sourceProperty.Get<bool>() ^ _inverse;
			_targetProperty.Set(value);
		}

		protected override IEnumerable<object> GetDataSources()
		{
			yield return _sourceProperty.GetTarget();
		}
	}
}
