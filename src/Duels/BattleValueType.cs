namespace Vellatix.Duels
{
	/// <summary>
	/// Whether an action or status hits the opponent or helps its user.
	/// </summary>
	public enum BattleValueType
	{
		Offensive,
		Defensive
	}
}
