namespace Vellatix.Duels
{
	public class DivisionInfo : DBItem
	{
		/// <summary>
		/// Rank of the division over all leagues, the lowest first.
		/// </summary>
		[DBItemMetaField]
		public int index;
		public LeagueInfo league;
		/// <summary>
		/// Zero-based place of the division within its league.
		/// </summary>
		public int indexInLeague;
		public string title;
	}
}
