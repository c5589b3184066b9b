namespace Vellatix
{
    /// <summary>
    /// A product sold for real money, as the shop catalogue names it.
    /// </summary>
    public class InAppProductInfo : DBItem
    {
        public float priceUSD;

        public string TEMP_title;
    }
}
