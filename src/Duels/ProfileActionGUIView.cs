/*
 * Exposes a ProfileAction item and its BattleActionInfo to bound UI. It adds damage-type title and
 * colour lookups and shows the multiplier as a percentage.
 */
using System.Linq;
using UnityEngine;

namespace Vellatix.Duels
{
	public class ProfileActionGUIView : GUIItemView
	{
		public ProfileAction action
		{
			get { return GetItem<ProfileAction>(); }
		}

		public BattleActionInfo info
		{
			get { return action.info; }
		}

		public DamageType damageType
		{
			get { return info.damageType; }
		}

		public string damageTypeTitle
		{
			get { return DBTextUtils.GetTitle(DamageTypeInfo.ByDamageType(info.damageType)); }
		}

		public DamageTypeInfo damageTypeInfo
		{
			get
			{
				// Scans the DB for the first entry with this damage type, returning null when none
				// matches.
				return DB.GetItems<DamageTypeInfo>()
					.Where(d => d.damageType == damageType)
					.FirstOrDefault();
			}
		}

		public Color damageTypeColor
		{
			get { return damageTypeInfo.color; }
		}

		public string title
		{
			get { return DBTextUtils.GetTitle(info); }
		}

		public float valuePercent
		{
			// For example, a multiplier of 0.35 shows as 35.
			get { return action.multiplier * 100f; }
		}

		public CharacterStatInfo affectedStatInfo
		{
			get { return info.affectedStat; }
		}

		public string valueType
		{
			// Any type other than Offensive is labelled Heal.
			get { return info.type == BattleValueType.Offensive ? "Damage" : "Heal"; }
		}

	}
}
