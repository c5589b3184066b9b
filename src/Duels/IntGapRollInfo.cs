/*
 * Roll entry that extends RollInfo with an integer from/to pair stored as meta fields.
 */
namespace Vellatix.Duels
{
	using System;

	[Serializable]
	public class IntGapRollInfo : RollInfo
	{
		[DBItemMetaField]
		public int from = default;

		[DBItemMetaField]
		public int to = default;
	}
}
