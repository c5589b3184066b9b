using UnityEngine;

namespace Vellatix.Duels
{
	/// <summary>
	/// How a damage type is shown.
	/// </summary>
	public class DamageTypeInfo : DBItem
	{
		[DBItemMetaField]
		public DamageType damageType = DamageType.Physical;
		public Color color;
		public string title_temp;

		/// <summary>
		/// Null when no item has that damage type.
		/// </summary>
		public static DamageTypeInfo ByDamageType(DamageType damageType)
		{
			return DB.GetItems<DamageTypeInfo>().Where(i => i.damageType == damageType).FirstOrDefault();
		}
	}
}
