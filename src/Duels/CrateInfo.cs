using UnityEngine;

namespace Vellatix.Duels
{
    /// <summary>
    /// CrateInfo defines general properties of all the crates. It is a bare information on a crate.
    /// </summary>
	[CreateAssetMenu(menuName = @"Duels infos/Crate", fileName = @"CrateInfo.asset")]
    public class CrateInfo : DBItem
    {
        public CurrencyInfo currency;

        [DBItemMetaField] public string assetKey;

        [DBItemMetaField] public int chance;

        [DBItemMetaField] public bool isSpecial;

        [DBItemMetaField] public bool isForShop;
        [DBItemMetaField] public int amount;
        [DBItemMetaField] public int price;

        [DBItemMetaField] public RarityRollInfo[] raritiesToRoll;

        [Header("Temp")]
        public string title_temp;
    }
}
