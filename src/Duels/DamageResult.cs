namespace Vellatix.Duels
{
	/// <summary>
	/// How an action met its target; the target answers with the animation of that name.
	/// </summary>
	public enum DamageResult
	{
		Success,
		Critical,
		Dodge,
		Block
	}
}
