/*
 * A consumable store product describing a crate, decoded from JSON. Base decoding supplies the
 * crate info, and then the store SKU, the amount and a list of rarity DB items under
 * "rollingRarities" are read.
 */
using System.Collections.Generic;

using UnityEngine;

using Vellatix.Json;

namespace Vellatix.Duels
{
    public class SpecialCrateReceipt : JsonInfoContainer<CrateInfo>, Purchasing.IProduct
	{
		public SpecialCrateReceipt ()
		{
		}

        public string sku
        {
            get;
            private set;
        }
        public bool isConsumable
        {
            get
            {
                // Fixed to true for every receipt.
                return true;
            }
        }
        public int amount
        {
            get; 
            private set;
        }
        public List<RarityInfo> rollingRarities
        {
            get;
            private set;
        }

        public override void Decode(IDictionary<string, object> json)
        {
            base.Decode(json);

            sku = json.GetString("sku");
            amount = json.GetInt32("amount");
            // The rarity DB items are resolved from the JSON and gathered into a new list.
            rollingRarities = json.GetDBItems<RarityInfo>("rollingRarities").ToList();
        }
    }
}
