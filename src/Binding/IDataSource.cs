namespace Vellatix
{
	/// <summary>
	/// Anything receivers can bind to: it tells whether its data may be read and whom to notify.
	/// </summary>
	public interface IDataSource
	{
		bool sourceEnabled { get; }

		DataEventReceivers receivers { get; }
	}
}
