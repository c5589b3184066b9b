using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Purchasing
{
    /// <summary>
    /// The store module: sells products for real money through the platform's billing. This one has no
    /// billing, so it knows no prices and every purchase fails; platform stores derive from it.
    /// </summary>
    public class Store : MonoBehaviour
    {
        /// <summary>
        /// The game server's reply to the verified purchase.
        /// </summary>
        public static event Action<IDictionary<string, object>> OnPurchaseSuccess;

        /// <summary>
        /// The reason; "UserCancelled" when the player cancelled.
        /// </summary>
        public static event Action<string> OnPurchaseFail;

        public static Store implementation { get; private set; }

        protected virtual void Awake()
        {
            implementation = this;
        }

        /// <summary>
        /// Asks the billing for the products' prices; the list may hold nulls.
        /// </summary>
        public virtual void QueryProducts(List<IProduct> products)
        {
        }

        /// <summary>
        /// Null while the billing has told no price for the product.
        /// </summary>
        public virtual ProductStoreData GetProductStoreData(IProduct product)
        {
            return null;
        }

        /// <summary>
        /// The answer comes in a later frame through OnPurchaseSuccess or OnPurchaseFail.
        /// </summary>
        public virtual void Purchase(IProduct product, string payload)
        {
            StartCoroutine(C_Fail("PurchasingUnavailable"));
        }

        private IEnumerator C_Fail(string reason)
        {
            yield return null;
            PurchaseFailed(reason);
        }

        protected static void PurchaseSucceeded(IDictionary<string, object> json)
        {
            OnPurchaseSuccess.SafeInvoke(json);
        }

        protected static void PurchaseFailed(string reason)
        {
            OnPurchaseFail.SafeInvoke(reason);
        }
    }
}
