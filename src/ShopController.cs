/*
 * Keeps the shop's catalogue and drives store purchases. Init decodes the crate, in-app and
 * special crate entries from server JSON, hands the in-app products and special crate to the
 * store, and raises OnRefresh. Purchase starts a store purchase with any special offer payload.
 * The store's success and fail events, subscribed while enabled, close the loading overlay and
 * show a crate, rewards or an error.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Vellatix.Json;
using Vellatix.Purchasing;

namespace Vellatix
{
    public class ShopController : Singleton<ShopController>
    {
        protected override ShopController GetThis() { return this; }

        public bool isReady { get; private set; }
        
        private Store store;

        public SpecialCrateReceipt specialCrateReceipt { get; private set; }
        public List<CrateReceipt> crateReceipts { get; private set; }
        public List<InAppReceipt> inAppReceipts { get; private set; }

        public static event System.Action OnRefresh;

        private void Start()
        {
            store = AppModules.GetInstance<Store>();
        }

        private void OnEnable()
        {
            Store.OnPurchaseSuccess += OnPurchaseSuccess;
            Store.OnPurchaseFail += OnPurchaseFail;
        }

        private void OnDisable()
        {
            Store.OnPurchaseSuccess -= OnPurchaseSuccess;
            Store.OnPurchaseFail -= OnPurchaseFail;
        }
        
        public void Init(IDictionary<string, object> json)
        {
            crateReceipts = JsonCodingUtils.GetDecodings<CrateReceipt>(json, "crates").ToList();
            inAppReceipts = JsonCodingUtils.GetDecodings<InAppReceipt>(json, "inapps").ToList();
            specialCrateReceipt = JsonCodingUtils.GetDecoding<SpecialCrateReceipt>(json, "specialCrate");

            var products = new List<IProduct>();

            // Crate receipts are not queried with the store; only in-app receipts and the special
            // crate are.
            products.AddRange(inAppReceipts.Cast<IProduct>());

            products.Add(specialCrateReceipt);

            InitPurchases(products);

            OnRefresh.SafeInvoke();
        }

        private void InitPurchases(List<IProduct> products)
        {
            // If Init runs before Start, store is still null and the product query is skipped.
            if (store != null && products != null)
            {
                store.QueryProducts(products);
            }
        }

        private void OnPurchasesStateChanged()
        {
        }
        
        public void Purchase(IProduct product)
        {
            // The offer is looked up by the product's sku, and its payload, or null without an
            // offer, goes to the store.
            var offer = GameOfWhales.Instance.GetSpecialOffer(product.sku);

            store.Purchase(product, offer == null ? null : offer.payload);
            
            GUIGame.instance.ShowLoadingOverlay();
        }

        private void OnPurchaseSuccess(IDictionary<string, object> json)
        {
            GUIGame.instance.HideLoadingOverlay();

            if (json.ContainsKey("crate"))
            {
                // A purchased crate is stored as the profile's unclaimed crate and opened at once;
                // closing the crate frame clears it and reopens the shop.
                App.instance.profile.unclaimedCrate = JsonCodingUtils.GetDecoding<Crate>(json, "crate");
                MenuPlacement.instance.Check(null);
                GUIPopups.instance.HideAll();

                App.instance.profile.OpenCrate();
                GUIGame.instance.ShowCrateFrame(() => 
                {
                    App.instance.profile.unclaimedCrate = null;

                    MenuPlacement.instance.Check(null);
                    GUIGame.instance.ShowShopPopup();
                });
            }            
            else if (json.ContainsKey("rewards"))
            {
                RewardsController.instance.ShowRewardsList(Reward.GetRewardDecodings(json, "rewards"));
            }
        }

        private void OnPurchaseFail(string reason)
        {
            GUIGame.instance.HideLoadingOverlay();

            // A user cancel only closes the overlay; any other reason is shown as an error.
            if (reason != "UserCancelled")
                GUIGame.instance.ShowErrorOverlay(reason);
        }
    }
}
