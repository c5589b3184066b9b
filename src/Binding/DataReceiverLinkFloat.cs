/*
 * Copies a bound float source onto a float target property on every receiver update. The object
 * the source reads from is the only data source it reports.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Binding
{
	[AddComponentMenu("Data binding receivers/Link float property")]
	public class DataReceiverLinkFloat : DataReceiver
	{
		[SerializeField, PropertyDelegateSettings(typeof(IDataSource), typeof(float))] private PropertyDelegate _sourceProperty;
		[SerializeField, PropertyDelegateSettings(null, typeof(float))] private PropertyDelegate _targetProperty;

		protected override bool Init()
		{
			// Returns false without touching the target when the source cannot be initialized as
			// float.
			return _sourceProperty.Initialize<float>() && _targetProperty.Initialize<float>();
		}

		protected override void OnUpdateReceiver()
		{
			_targetProperty.Set(_sourceProperty.Get<float>());
		}

		protected override IEnumerable<object> GetDataSources()
		{
			yield return _sourceProperty.GetTarget();
		}
	}
}
