/*
 * Decodes a crate's shop entry from server JSON: after the base fields it reads price, amount,
 * title, description and the rarities the crate can roll, which CrateShopGUIView reads for display
 * and pricing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Vellatix.Json;

namespace Vellatix
{
    public class CrateReceipt : JsonInfoContainer<CrateInfo>
    {
		public int price { get; private set; }
        public int amount { get; private set; }

        public string title { get; private set; }
        public string description { get; private set; }

        public List<RarityInfo> rollingRarities { get; private set; }

        public override void Decode(IDictionary<string, object> json)
        {
            base.Decode(json);

            price = json.GetInt32("price");
            amount = json.GetInt32("amount");
            title = json.GetString("title");
            description = json.GetString("description");

            rollingRarities = json.GetDBItems<RarityInfo>("rollingRarities").ToList();
        }
    }
}
