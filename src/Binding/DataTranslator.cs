using System.Collections.Generic;

namespace Vellatix.Binding
{
	/// <summary>
	/// A data source fed by other sources: on their change it prepares its own data and, when that
	/// changed, notifies its receivers.
	/// </summary>
	public abstract class DataTranslator : DataSource
	{
		private IDataSource[] _sources;

		public override bool sourceEnabled
		{
			get { return base.sourceEnabled && DataBindingUtils.IsEnabled(_sources); }
		}

		protected abstract IEnumerable<object> GetDataSources();

		protected abstract void PrepareData(ref bool changed);

		private void OnEnable()
		{
			_sources = DataBindingUtils.Connect(GetDataSources(), UpdateTranslator);
			UpdateTranslator();
		}

		private void OnDisable()
		{
			DataBindingUtils.Disconnect(ref _sources, UpdateTranslator);
		}

		private void UpdateTranslator()
		{
			if (!DataBindingUtils.IsEnabled(_sources))
			{
				return;
			}
			var changed = false;
			PrepareData(ref changed);
			if (changed)
			{
				OnDataChanged();
			}
		}
	}
}
