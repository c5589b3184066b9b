namespace Vellatix.Duels
{
	/// <summary>
	/// A dungeon; the versus screen shows its boss.
	/// </summary>
	public class DungeonInfo : DBItem
	{
		public CharacterInfo bossCharacter;
	}
}
