/*
 * Database item with two meta fields: a minimum rarity and one specific character part.
 */
namespace Vellatix.Duels
{
	using Json;
	using OfflineModels;

	public class CharacterPartRewardInfo : DBItem
	{
		[DBItemMetaField]
		public RarityInfo minRarity = default;

		[DBItemMetaField]
		public CharacterPartInfo exactThatPart = default;
	}
}
