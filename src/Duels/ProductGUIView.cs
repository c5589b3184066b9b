/*
 * Exposes an in-app receipt item to bound UI. Amount, USD price and title come from the receipt
 * info, while the store price and currency come from store data looked up through
 * Store.implementation. Buy hands the same receipt to ShopController.
 */
using Vellatix;
using Vellatix.Binding;
using UnityEngine.SocialPlatforms;

namespace Vellatix.Duels
{
    public class ProductGUIView : GUIItemView
    {
        public InAppReceipt receipt
        {
            get { return GetItem<InAppReceipt>(); }
        }

        public InAppProductInfo info
        {
            get { return receipt.info; }
        }

        /// <summary>
        /// Looked up again on every read, so price and currency each query the store twice. Null
        /// store data yields empty strings.
        /// </summary>
        ProductStoreData productStoreData
        {
            get { return Store.implementation.GetProductStoreData(receipt); }
        }

        public int amount
        {
            get { return receipt.amount; }
        }

        public float priceUSD
        {
            get { return receipt.info.priceUSD; }
        }

        public string price
        {
            get { return productStoreData == null ? string.Empty : productStoreData.priceShort; }
        }

        public string currency
        {
            get { return productStoreData == null ? string.Empty : productStoreData.currency; }
        }

        public string productTitle
        {
            get { return receipt.info.TEMP_title; }
        }

        public void Buy()
        {
            Singleton<ShopController>.instance.Purchase(receipt);
        }
    }
}
