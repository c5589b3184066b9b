namespace Vellatix.Duels
{
	/// <summary>
	/// A character's total of one stat.
	/// </summary>
	public class CharacterStat
	{
		public CharacterStat(CharacterStatInfo info, int value)
		{
			this.info = info;
			this.value = value;
		}

		public CharacterStatInfo info { get; private set; }
		public int value { get; private set; }
	}
}
