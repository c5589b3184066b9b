using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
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
		private static Profile profile => App.instance.profile;
		private static int keys => GameDefaults.instance.keyCurrencyInfo.value;

		private static bool Showing(string popup) {
			return GUIPopups.instance.GetCurrentPopups().Any(p => p.formInfo.name == popup);
		}

		/// <summary>Logged in, with the billing's prices in and the shop open.</summary>
		private void OpenShop() {
			LogIn();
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
			Assert.False(Showing("LoadingOverlay"));
			Assert.Contains("errorText=PaymentDeclined", Program.Screen());
			Assert.Equal(3, keys);
		}

		[Fact]
		public void PaidSpecialCrateIsVerifiedAndOpened() {
			OpenShop();
			StandInBilling.paid = true;
			GameAnalytics.recorded.Clear();
			Facebook.Unity.FB.recorded.Clear();
			Kochava.Tracker.recorded.Clear();
			Program.Execute("call SpecialCrateReceiptGUIView Buy");
			Assert.True(WaitFor(() => profile.unclaimedCrate != null));

			Assert.Equal("Crate_Special", profile.unclaimedCrate.info.name);
			var part = ((CharacterPartReward)profile.unclaimedCrate.rewards.Single()).characterPart;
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
				GameOfWhales.Instance.SetSpecialOffer("Crate_Iron", null);
			}
			Assert.Contains("info=Crate_Iron, hasSpecialOffer=False", Program.Screen());
		}

		[Fact]
		public void ServerTakesEachReceiptOnceAndOnlyForItsSku() {
			var server = new GameServerStandIn.Server((JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "catalogue.json"))));
			var id = (string)server.Handle("POST", "/general/login", new JsonObject { ["ids"] = new JsonArray("device") })["profile"]["_id"];
			var purchase = new JsonObject { ["orderId"] = "GPA.1", ["productId"] = "keys_10" }.ToJsonString();
			var receipt = new JsonObject { ["Payload"] = new JsonObject { ["json"] = purchase }.ToJsonString() }.ToJsonString();
			JsonObject Verify(string sku) => server.Handle("POST", "/shop/verify", new JsonObject { ["id"] = id, ["sku"] = sku, ["receipt"] = receipt });

			Assert.Equal(400, (int)Verify("unknown")["error"]["code"]);
			Assert.Equal("The receipt is for another product", (string)Verify("special_crate")["error"]["msg"]);
			var reply = Verify("keys_10");
			Assert.Equal(13, (int)reply["_u"]["Key@Value"]);
			Assert.Equal("Key", (string)reply["rewards"][0]["type"]);
			Assert.Equal("The receipt was verified already", (string)Verify("keys_10")["error"]["msg"]);
		}
	}
}
