/*
 * Decodes an in-app product entry, adding its store sku and amount to the base fields, and reports
 * every such product as consumable to the purchasing code.
 */
using System.Collections;
using System.Collections.Generic;

using Vellatix.Json;

namespace Vellatix
{
    public class InAppReceipt : JsonInfoContainer<InAppProductInfo>, Purchasing.IProduct
    {
        public string sku { get; private set; }

        public bool isConsumable { get { return true; } }

        public int amount { get; private set; }
 
        public override void Decode(IDictionary<string, object> json)
        {
            base.Decode(json);

            sku = json.GetString("sku");
            amount = json.GetInt32("amount");
        }
    }
}
