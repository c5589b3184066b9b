// Stand-in for Unity IAP (UnityEngine.Purchasing) over the platform's billing. The billing's product listing
// (prices, currency) is store-products.json. A purchase is answered a second later, unpaid (PaymentDeclined): no one
// pays here. Only a test's own call sets StandInBilling.paid; then a purchase gets a Google Play style receipt and
// stays pending with the billing until the game confirms it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine.Purchasing {
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { ProductUnavailable, ExistingPurchasePending, PaymentDeclined }
    public enum InitializationFailureReason { NoProductsAvailable }

    public interface IPurchasingModule { }
    public interface IExtensionProvider { }

    public class StandardPurchasingModule : IPurchasingModule {
        static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return _instance; }
    }

    public class ConfigurationBuilder {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type) {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition {
        public string id { get; }
        public ProductType type { get; }
        internal ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
    }

    public class ProductMetadata {
        public decimal localizedPrice { get; }
        public string isoCurrencyCode { get; }
        internal ProductMetadata(decimal price, string currency) { localizedPrice = price; isoCurrencyCode = currency; }
    }

    public class Product {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        /// <summary>False when the billing's listing does not sell it.</summary>
        public bool availableToPurchase => metadata != null;
        /// <summary>The last purchase's, null before one.</summary>
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
        internal Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }
    }

    public class ProductCollection {
        readonly Dictionary<string, Product> _products = new Dictionary<string, Product>();
        internal ProductCollection(IEnumerable<Product> products) { foreach (var p in products) _products[p.definition.id] = p; }
        /// <summary>Null for an id that was not configured.</summary>
        public Product WithID(string id) { return id != null && _products.TryGetValue(id, out var p) ? p : null; }
    }

    public class PurchaseEventArgs {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public interface IStoreListener {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        /// <summary>Pending keeps the purchase with the billing until ConfirmPendingPurchase.</summary>
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController {
        ProductCollection products { get; }
        void InitiatePurchase(string productId, string payload);
        void ConfirmPendingPurchase(Product product);
    }

    public static class UnityPurchasing {
        /// <summary>Asks the billing about the builder's products; the listener hears a frame later.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
            var billing = new Billing(listener, builder.products);
            Billing.Later(0f, () => {
                if (billing.available) listener.OnInitialized(billing, billing);
                else listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
            });
        }
    }

    /// <summary>Not part of Unity IAP: the stand-in's own switch, for tests only; EngineHost.Reset clears it.</summary>
    public static class StandInBilling {
        static StandInBilling() { EngineHost.onReset += () => paid = false; }
        /// <summary>Whether the player pays the purchases made from now on.</summary>
        public static bool paid { get; set; }
    }

    /// <summary>The billing: the listing's prices for the configured products, and their purchases.</summary>
    class Billing : IStoreController, IExtensionProvider {
        readonly IStoreListener _listener;
        readonly HashSet<string> _pending = new HashSet<string>();
        public ProductCollection products { get; }
        /// <summary>Whether the listing sells any of them.</summary>
        internal readonly bool available;

        public Billing(IStoreListener listener, List<ProductDefinition> definitions) {
            _listener = listener;
            var listing = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "store-products.json"))).RootElement;
            var list = new List<Product>();
            foreach (var d in definitions) {
                var listed = listing.TryGetProperty(d.id, out var entry);
                list.Add(new Product(d, listed ? new ProductMetadata(entry.GetProperty("price").GetDecimal(), entry.GetProperty("currency").GetString()) : null));
            }
            products = new ProductCollection(list);
            available = list.Exists(p => p.availableToPurchase);
        }

        public void InitiatePurchase(string productId, string payload) {
            var product = products.WithID(productId);
            var paid = StandInBilling.paid;
            // The player's time in the billing's purchase dialog.
            Later(1f, () => {
                if (product == null || !product.availableToPurchase) {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                } else if (_pending.Contains(productId)) {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending);
                } else if (!paid) {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                } else {
                    Receipt(product, payload);
                    _pending.Add(productId);
                    if (_listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete) _pending.Remove(productId);
                }
            });
        }

        public void ConfirmPendingPurchase(Product product) { _pending.Remove(product.definition.id); }

        /// <summary>A new transaction, in Unity IAP's Google Play receipt form: Payload holds the purchase "json" and its
        /// "signature", which is empty here, since the stand-in holds no signing key.</summary>
        static void Receipt(Product product, string payload) {
            product.transactionID = Guid.NewGuid().ToString("N");
            var purchase = JsonSerializer.Serialize(new Dictionary<string, object> {
                { "orderId", "GPA." + product.transactionID },
                { "productId", product.definition.id },
                { "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
                { "purchaseState", 0 },
                { "developerPayload", payload },
                { "purchaseToken", product.transactionID },
            });
            product.receipt = JsonSerializer.Serialize(new Dictionary<string, object> {
                { "Store", "GooglePlay" },
                { "TransactionID", product.transactionID },
                { "Payload", JsonSerializer.Serialize(new Dictionary<string, string> { { "json", purchase }, { "signature", "" } }) },
            });
        }

        static Dispatcher _dispatcher;

        /// <summary>Runs the answer after that many seconds, at the earliest in the next frame, as the billing answers
        /// from its own thread.</summary>
        internal static void Later(float seconds, Action answer) {
            if (_dispatcher == null) {
                var go = new GameObject("IAPUtil");
                Object.DontDestroyOnLoad(go);
                _dispatcher = go.AddComponent<Dispatcher>();
            }
            _dispatcher.StartCoroutine(After(seconds, answer));
        }

        static IEnumerator After(float seconds, Action answer) {
            yield return new WaitForSeconds(seconds);
            answer();
        }

        class Dispatcher : MonoBehaviour { }
    }
}
