namespace Vellatix.Duels
{
	/// <summary>
	/// An action a character can take in battle; its icon is the linked "Sprite" GUISpriteInfo.
	/// </summary>
	public class BattleActionInfo : DBItem
	{
		[DBItemMetaField]
		public BattleValueType type;

		[DBItemMetaField]
		public DamageType damageType = DamageType.Physical;

		/// <summary>
		/// The character stat the action's value is taken from, times multiplier.
		/// </summary>
		[DBItemMetaField]
		public CharacterStatInfo affectedStat;

		[DBItemMetaField]
		public float multiplier;

		/// <summary>
		/// How a fighter plays the action and how its target answers.
		/// </summary>
		public BattleAnimationInfo animation;

		public string title_temp;
	}
}
