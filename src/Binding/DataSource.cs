using UnityEngine;

namespace Vellatix.Binding
{
	/// <summary>
	/// A component whose properties receivers read; subclasses call OnDataChanged when they change.
	/// Declares no Unity messages, so subclasses keep their own private Awake or OnEnable.
	/// </summary>
	public abstract class DataSource : MonoBehaviour, IDataSource
	{
		private readonly DataEventReceivers _receivers = new DataEventReceivers();

		public DataEventReceivers receivers
		{
			get { return _receivers; }
		}

		public virtual bool sourceEnabled
		{
			get { return isActiveAndEnabled; }
		}

		protected void OnDataChanged()
		{
			this.UpdateReceivers();
		}
	}
}
