/*
 * Serializable roll entry with a database item, a minimum quality and an integer chance, all
 * stored as meta fields.
 */
namespace Vellatix.Duels {
	using System;
	using OfflineModels;

	[Serializable]
	public class RollInfo
	{
		[DBItemMetaField]
		public DBItem info = default;

		[DBItemMetaField]
		public QualityInfo minQ = default;

		[DBItemMetaField]
		public int chance = default;
	}
}
