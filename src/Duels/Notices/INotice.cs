namespace Vellatix.Duels.Notices
{
	/// <summary>
	/// A badge source: whether there is something new to see, and marking it seen.
	/// </summary>
	public interface INotice
	{
		bool HasNotices();
		void ClearNotices();
	}
}
