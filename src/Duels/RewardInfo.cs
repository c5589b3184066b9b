namespace Vellatix.Duels
{
	using OfflineModels;

	/// <summary>
	/// Empty database entry type for rewards.
	/// </summary>
	public class RewardInfo : DBItem { }
}
