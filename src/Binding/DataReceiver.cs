using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Binding
{
	/// <summary>
	/// Reads data sources: on enable it initialises, registers in its sources and updates; then it
	/// updates whenever a source changes while all its sources are enabled.
	/// </summary>
	public abstract class DataReceiver : MonoBehaviour
	{
		private IDataSource[] _sources;

		protected abstract bool Init();

		protected abstract void OnUpdateReceiver();

		protected abstract IEnumerable<object> GetDataSources();

		private void OnEnable()
		{
			if (!Init())
			{
				Debug.LogErrorFormat(this, "{0}: binding not initialised at {1}", GetType().Name, transform.GetPath());
				return;
			}
			_sources = DataBindingUtils.Connect(GetDataSources(), UpdateReceiver);
			UpdateReceiver();
		}

		private void OnDisable()
		{
			DataBindingUtils.Disconnect(ref _sources, UpdateReceiver);
		}

		private void UpdateReceiver()
		{
			if (DataBindingUtils.IsEnabled(_sources))
			{
				OnUpdateReceiver();
			}
		}
	}
}
