/*
 * Forwards profile data, key spending and purchases to GameOfWhales on top of the base
 * controller's event handling. After login it sends the player id with key count, level, exp and
 * division. Whenever a server response carries Key@Value under _u, it sends the updated key count.
 * Key spending goes out as Consume calls, tagged shop for claimed crates and battle for opened
 * crates. Store purchases go out as InAppPurchased plus one Acquire per crate or key reward.
 */
using System.Collections.Generic;
using Vellatix.Json;
using UnityEngine.Purchasing;

namespace Vellatix.Duels {
	public class GOWAnalyticsController : BaseAnalyticsController {
		/// <summary>
		/// GameOfWhales.Init runs from Awake through the base, before OnEnable subscribes the
		/// handlers that use GameOfWhales.Instance.
		/// </summary>
		protected override void Init() {
			base.Init();
			GameOfWhales.Init(GameOfWhales.GetCurrentStore());
		}
		
		/// <summary>
		/// These subscriptions sit beside the base ones; the base class's private crate-claim
		/// handler still fires alongside the one here.
		/// </summary>
		protected override void OnEnable() {
			base.OnEnable();
			
			GameServerBase.OnResponse += GameServerBaseOnOnResponse;
			
			App.OnLoginSuccess += AppOnLoginSuccess;
			App.OnCrateOpened += AppOnOnCrateOpened;
			Profile.OnCrateClaim += Profile_OnCrateClaim;
		}

		protected override void OnDisable() {
			base.OnDisable();
			
			GameServerBase.OnResponse -= GameServerBaseOnOnResponse;
			
			App.OnLoginSuccess -= AppOnLoginSuccess;
			App.OnCrateOpened -= AppOnOnCrateOpened;
			Profile.OnCrateClaim -= Profile_OnCrateClaim;
		}

		private void AppOnLoginSuccess() {
			Profile profile = App.instance.profile;

			var data = new Dictionary<string, object> {
				{"gow@id", App.instance.profile.id},
				{"Key", profile.GetInt32("Key@Value")},
				{"level", profile.GetInt32("level")},
				{"exp", profile.GetInt32("exp")},
				{"division", profile.GetString("division", string.Empty)},
			};
			
			GameOfWhales.Instance.Profile(data);
		}
		
		/// <summary>
		/// Uses the same guard as the base handler: with no profile or no unclaimed crate, nothing
		/// is sent.
		/// </summary>
		private void Profile_OnCrateClaim() {
			if (App.instance.profile == null
				|| App.instance.profile.unclaimedCrate == null) return;

			GameOfWhales.Instance.Consume("Key", App.instance.profile.unclaimedCrate.price,
				App.instance.profile.unclaimedCrate.info.name, 1, "shop");
		}

		private void AppOnOnCrateOpened(Crate crate) {
			GameOfWhales.Instance.Consume("Key", crate.price, crate.info.name, 1, "battle");
		}
		
		/// <summary>
		/// Only responses that have a _u child holding Key@Value send an update; other responses
		/// are ignored.
		/// </summary>
		private void GameServerBaseOnOnResponse(GameServerResponse response) {
			if (response.json.ContainsKey("_u")) {
				IDictionary<string, object> u = response.json.GetChild<IDictionary<string, object>>("_u");

				if (u.ContainsKey("Key@Value")) {
					var data = new Dictionary<string, object> {
						{"gow@id", App.instance.profile.id},
						{"Key", u.GetInt32("Key@Value")},
					};
			
					GameOfWhales.Instance.Profile(data);
				}
			}
		}

		protected override void OnCratePurchased(Product product, Crate crate) {
			ReportPurchase(product);

			GameOfWhales.Instance.Acquire(crate.info.name, 1, product.definition.id, 1, "shop");
		}

		protected override void OnRewardsPurchased(Product product, Reward[] rewards) {
			ReportPurchase(product);
			
			foreach (var reward in rewards) {
				if (reward is KeyReward) {
					KeyReward keyReward = reward as KeyReward;
					
					GameOfWhales.Instance.Acquire("Key", keyReward.amount, product.definition.id, 1, "shop");
				}
			}
		}
		
		private void ReportPurchase(Product product) {
			GameOfWhales.Instance.InAppPurchased(product.definition.id, (float) product.metadata.localizedPrice,
				product.metadata.isoCurrencyCode, product.transactionID, product.receipt);
		}
	}
}
