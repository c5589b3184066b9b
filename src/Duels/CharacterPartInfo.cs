/*
 * Catalogue entry for a character part. Meta fields in the server section give the part type,
 * rarity and the roll tables for quality, stats, resistances, immunes and battle-result modifiers.
 * The client fields hold a title and fight animations. The render and the weapon effects load as
 * sub-assets named "Render" and "FXRender".
 */
using UnityEngine;

namespace Vellatix.Duels
{
	[DBItemSkin(typeof(CharacterPartRender))]
	public class CharacterPartInfo : DBItem
	{
	    [Header("Server")]

        [DBItemMetaField, NotNullField]
		public CharacterPartTypeInfo type;

		[DBItemMetaField]
		public bool isInUse = false;

		[DBItemMetaField]
		public RarityInfo rarityInfo;

		[DBItemMetaField]
		public QualityRollInfo[] qualityToRoll;

		[DBItemMetaField]
		public bool isDefault;

		[Header("Stats")]
		[DBItemMetaField]
		public IntGapRollInfo[] statsToRoll;

		[Header("Affixes")]
		[Header("Resistances")]
		[DBItemMetaField]
		public IntGapRollInfo[] resistancesToRoll;
		[Header("Immunes")]
		[DBItemMetaField]
		public RollInfo[] immunesToRoll;


		[Header("Battle Result Modificators")]
		[DBItemMetaField]
		public FloatGapRollInfo[] brmsToRoll;


        [Header("Client")]
        public string tempTitle;

		public AnimationFightActionInfo[] animations;
		
		public CharacterPartRender LoadRender()
		{
			return DBUtils.Load<CharacterPartRender>(this, "Render");
		}

		public WeaponFXv3 LoadFXRender()
		{
			return DBUtils.Load<WeaponFXv3>(this, "FXRender");
		}
	}
}
