namespace Vellatix.Duels.Fight
{
	/// <summary>
	/// How a fight ended for the player.
	/// </summary>
	public class FightResult
	{
		public bool isPlayerWin;
	}
}
