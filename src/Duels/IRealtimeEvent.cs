namespace Vellatix.Duels
{
	/// <summary>
	/// Marks an event that came over the realtime link.
	/// </summary>
	public interface IRealtimeEvent
	{
	}
}
