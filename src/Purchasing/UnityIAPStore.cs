using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Purchasing;

using Vellatix.Json;

namespace Vellatix.Purchasing
{
    /// <summary>
    /// The store over Unity IAP: the billing tells the prices and takes the payment. A paid purchase stays
    /// pending with the billing until the game server has verified its receipt; the server's reply is what
    /// the purchase brings.
    /// </summary>
    public class UnityIAPStore : Store, IStoreListener
    {
        /// <summary>
        /// The bought product and the game server's reply to its verification.
        /// </summary>
        public static event Action<Product, IDictionary<string, object>> OnProductPurchaseSucess;

        private IStoreController _controller;

        private bool _initializing;

        /// <summary>
        /// The offer payload of the purchase under way, sent on with its receipt.
        /// </summary>
        private string _payload;

        /// <summary>
        /// Unity IAP is initialized once, with the products of the first query.
        /// </summary>
        public override void QueryProducts(List<IProduct> products)
        {
            if (_initializing)
            {
                return;
            }

            _initializing = true;
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var product in products)
            {
                if (product != null)
                {
                    builder.AddProduct(product.sku, product.isConsumable ? ProductType.Consumable : ProductType.NonConsumable);
                }
            }
            UnityPurchasing.Initialize(this, builder);
        }

        public override ProductStoreData GetProductStoreData(IProduct product)
        {
            var storeProduct = _controller == null ? null : _controller.products.WithID(product.sku);
            if (storeProduct == null || !storeProduct.availableToPurchase)
            {
                return null;
            }
            return new ProductStoreData
            {
                priceShort = storeProduct.metadata.localizedPrice.ToString(CultureInfo.InvariantCulture),
                currency = storeProduct.metadata.isoCurrencyCode
            };
        }

        /// <summary>
        /// Before the billing is ready, the purchase fails as the base store's does.
        /// </summary>
        public override void Purchase(IProduct product, string payload)
        {
            if (_controller == null)
            {
                base.Purchase(product, payload);
                return;
            }

            _payload = payload;
            _controller.InitiatePurchase(product.sku, payload);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _controller = controller;
        }

        /// <summary>
        /// The next query tries again.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            _initializing = false;
            Debug.LogWarning("Purchasing is not available: " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            var product = e.purchasedProduct;
            GameServer.instance.VerifyPurchase(product.definition.id, product.receipt, _payload, response => OnVerified(product, response));
            return PurchaseProcessingResult.Pending;
        }

        /// <summary>
        /// Only a verified purchase is confirmed to the billing; one the server did not take stays pending.
        /// </summary>
        private void OnVerified(Product product, GameServerResponse response)
        {
            if (response.isError)
            {
                PurchaseFailed(response.exception.text);
            }
            else if (response.isBusy)
            {
                PurchaseFailed("Busy");
            }
            else if (response.json.ContainsKey("error"))
            {
                PurchaseFailed(response.json.GetChild<IDictionary<string, object>>("error").GetString("msg"));
            }
            else
            {
                _controller.ConfirmPendingPurchase(product);
                OnProductPurchaseSucess.SafeInvoke(product, response.json);
                PurchaseSucceeded(response.json);
            }
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            PurchaseFailed(reason.ToString());
        }
    }
}
