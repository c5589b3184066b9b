/*
 * Roll entry that extends RollInfo with a float from/to pair stored as meta fields.
 */
namespace Vellatix.Duels
{
	using System;

	[Serializable]
	public class FloatGapRollInfo : RollInfo
	{
		[DBItemMetaField]
		public float from = default;

		[DBItemMetaField]
		public float to = default;
	}
}
