namespace Vellatix.Purchasing
{
    /// <summary>
    /// Something sold for real money through the store.
    /// </summary>
    public interface IProduct
    {
        string sku { get; }

        /// <summary>
        /// True when it can be bought again and again.
        /// </summary>
        bool isConsumable { get; }
    }
}
