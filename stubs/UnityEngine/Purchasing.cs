// Stand-in for Unity IAP (UnityEngine.Purchasing): Product, the purchased product the analytics read; no purchase is ever made.
namespace UnityEngine.Purchasing {
    public class ProductDefinition {
        public string id { get; }
    }
    public class ProductMetadata {
        public decimal localizedPrice { get; }
        public string isoCurrencyCode { get; }
    }
    public class Product {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public string transactionID { get; }
        public string receipt { get; }
    }
}
