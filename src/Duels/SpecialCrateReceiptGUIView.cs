/*
 * GUI item view for a special crate receipt. The sprite, title, rarities and amount come from the
 * receipt and its crate info, while price and currency come from the store's data for that
 * product. Buy passes the receipt to the shop controller.
 */
namespace Vellatix.Duels
{
    public class SpecialCrateReceiptGUIView : GUIItemView
    {
        public SpecialCrateReceiptGUIView()
        {
        }

        public SpecialCrateReceipt receipt
        {
            get
            {
                return GetItem<SpecialCrateReceipt>();
            }
        }

        public CrateInfo info
        {
            get
            {
                return receipt.info;
            }
        }

        private ProductStoreData productStoreData
        {
            get
            {
                // The store is queried on every access with no caching, so price and currency each
                // look it up twice: once for the null check and once to read.
                return Store.implementation.GetProductStoreData(receipt);
            }
        }

        public GUISpriteInfo spriteInfo
        {
            get
            {
                // Loads the asset stored under "Sprite" in the crate info.
                return info.Load<GUISpriteInfo>("Sprite");
            }
        }

        public System.Collections.Generic.List<RarityInfo> rollingRarities
        {
            get
            {
                return receipt.rollingRarities;
            }
        }
        public string price
        {
            get
            {
                // When the store has no data for the product, this returns an empty string instead
                // of throwing.
                return productStoreData == null ? string.Empty : productStoreData.priceShort;
            }
        }

        public string currency
        {
            get
            {
                return productStoreData == null ? string.Empty : productStoreData.currency;
            }
        }

        public string productTitle
        {
            get
            {
                return info.GetTitle();
            }
        }

        public int amount
        {
            get
            {
                return receipt.amount;
            }
        }

        public void Buy()
        {
            // The receipt itself is the product handed to the purchase call.
            ShopController.instance.Purchase(receipt);
        }
    }
}
