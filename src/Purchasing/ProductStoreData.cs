namespace Vellatix.Purchasing
{
    /// <summary>
    /// A product's price as the store's billing tells it.
    /// </summary>
    public class ProductStoreData
    {
        /// <summary>
        /// The localized price, short, e.g. "0.99".
        /// </summary>
        public string priceShort;

        /// <summary>
        /// The ISO code of the price's currency.
        /// </summary>
        public string currency;
    }
}
