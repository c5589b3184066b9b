/*
 * Exercises the real-money shop: product listing with billing prices, declined and paid purchases
 * verified by the test server, and the events each analytics recorder receives. OpenShop logs in,
 * waits for billing data and opens the popup. Tests then set StandInBilling.paid as needed and
 * press Buy through Program.Execute. A purchase ends either on the error overlay with the keys
 * unchanged, or with its rewards applied to the profile.
 */
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Purchasing;
using Vellatix;
using Vellatix.Duels;
using Vellatix.Purchasing;
using Xunit;

namespace Duels.Tests {
	/// <summary>The real-money shop over the billing stand-in, the purchase verification and the analytics stand-ins.</summary>
	public class ShopTests : ServerScene {
		/// <summary>
		/// Login leaves this at 3.
		/// </summary>
		private static int keys => GameDefaults.instance.keyCurrencyInfo.value;

		/// <summary>Logged in, with the billing's prices in and the shop open.</summary>
		private void OpenShop() {
			LogIn();
			// Waits for the first in-app receipt's store data so the popup opens with prices the
			// listing assertions depend on.
			Assert.True(WaitFor(() => Store.implementation.GetProductStoreData(ShopController.instance.inAppReceipts[0]) != null));
			Program.Execute("call GUIGame ShowShopPopup");
		}

		[Fact]
		public void ShopListsTheProductsWithTheBillingsPrices() {
			OpenShop();
			var screen = Program.Screen();
			Assert.Contains("ProductGUIView receipt=Vellatix.InAppReceipt, info=InApp_Keys10, amount=10, priceUSD=0.99, price=0.99, currency=USD, productTitle=10 keys", screen);
			Assert.Contains("SpecialCrateReceiptGUIView receipt=Vellatix.Duels.SpecialCrateReceipt, info=Crate_Special, spriteInfo=null, rollingRarities=[Rarity_Rare, Rarity_Epic], price=4.99, currency=USD", screen);
			Assert.Contains("RarityInfoGUIView info=Rarity_Epic", screen);
		}

		[Fact]
		public void UnpaidPurchaseShowsTheLoadingOverlayThenTheError() {
			OpenShop();
			Program.Execute("call ProductGUIView Buy");
			Assert.True(Showing("LoadingOverlay"));
			Assert.True(WaitFor(() => Showing("ErrorOverlay")));
			// The loading overlay is gone once the error shows, and the declined payment keeps the
			// keys at 3.
			Assert.False(Showing("LoadingOverlay"));
			Assert.Contains("errorText=PaymentDeclined", Program.Screen());
			Assert.Equal(3, keys);
		}

		[Fact]
		public void PaidSpecialCrateIsVerifiedAndOpened() {
			OpenShop();
			StandInBilling.paid = true;
			// Cleared first so the assertions below see only this purchase's events.
			GameAnalytics.recorded.Clear();
			Facebook.Unity.FB.recorded.Clear();
			Kochava.Tracker.recorded.Clear();
			Program.Execute("call SpecialCrateReceiptGUIView Buy");
			Assert.True(WaitFor(() => profile.unclaimedCrate != null));

			Assert.Equal("Crate_Special", profile.unclaimedCrate.info.name);
			var part = ((CharacterPartReward)profile.unclaimedCrate.rewards.Single()).characterPart;
			// The part is rolled, so only its rarity is checked against the crate's rolling
			// rarities.
			Assert.Contains(part.rarity.name, new[] { "Rarity_Rare", "Rarity_Epic" });
			Assert.Equal("MainMenuCrate", GUIFrames.instance.GetCurrentFrameInfo().name);
			Assert.False(Showing("Shop"));
			Assert.False(Showing("LoadingOverlay"));
			Assert.Contains("Business currency=USD amount=100 itemType=Crate itemId=special_crate cartType=PurchaseCrate receipt=given", GameAnalytics.recorded);
			Assert.Contains("Purchase amount=4.99 currency=USD", Facebook.Unity.FB.recorded);
			Assert.Contains("Purchase name=special_crate price=4.99 currency=USD", Kochava.Tracker.recorded);
			Assert.Contains(GameOfWhales.recorded, r => r.StartsWith("InAppPurchased sku=special_crate price=4.99 currency=USD"));
		}

		[Fact]
		public void PaidKeysAreVerifiedAndShownAsRewards() {
			OpenShop();
			StandInBilling.paid = true;
			Program.Execute("call ProductGUIView Buy");
			// 3 keys from login plus the 10 bought make 13.
			Assert.True(WaitFor(() => keys == 13));
			Assert.True(WaitFor(() => Program.Screen().Contains("isKeys=True")));
			Assert.False(Showing("ErrorOverlay"));
		}

		[Fact]
		public void AnalyticsHearTheLogin() {
			LogIn();
			Assert.Contains("Profile gow@id=" + profile.id + ", Key=3, level=0, exp=0, division=Division_Bronze", GameOfWhales.recorded);
		}

		[Fact]
		public void SpecialOfferDiscountsItsCrateOnlyWhileSet() {
			OpenShop();
			GameOfWhales.Instance.SetSpecialOffer("Crate_Iron", new SpecialOffer { payload = "offer", priceFactor = 0.5f });
			try {
				Assert.Contains("info=Crate_Iron, hasSpecialOffer=True", Program.Screen());
				Assert.Contains("priceKeys=7,", Program.Screen());
			} finally {
				// Cleared in finally so a failed assertion cannot leave the offer set for later
				// tests.
				GameOfWhales.Instance.SetSpecialOffer("Crate_Iron", null);
			}
			Assert.Contains("info=Crate_Iron, hasSpecialOffer=False", Program.Screen());
		}
	}
}
