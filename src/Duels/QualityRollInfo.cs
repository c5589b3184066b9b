/*
 * Serializable roll entry that pairs a quality with an integer chance and a minimum and maximum
 * division, each stored as a meta field.
 */
namespace Vellatix.Duels
{
	using System;

	[Serializable]
	public class QualityRollInfo
	{
		[DBItemMetaField]
		public QualityInfo info = default;

		[DBItemMetaField]
		public int chance = default;

		[DBItemMetaField]
		public DivisionInfo minDivision = default;

		[DBItemMetaField]
		public DivisionInfo maxDivision = default;
	}
}
