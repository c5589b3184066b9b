/*
 * Serializable roll entry that pairs a rarity with an integer chance, both stored as meta fields.
 */
namespace Vellatix.Duels
{
	using System;

	[Serializable]
	public class RarityRollInfo
	{
		[DBItemMetaField]
		public RarityInfo info = default;

		[DBItemMetaField]
		public int chance = default;
	}
}
