/*
 * Maps the base controller's hooks onto GameAnalytics events. Init clones the serialized
 * GameAnalytics object, gives the clone the source's name, marks it DontDestroyOnLoad and then
 * calls GameAnalytics.Initialize. Currency and mastery hooks become resource events with the
 * hook's category as the item type. Newly rolled parts become design events valued by their stat,
 * and a division change reports the previous division as a completed progression. Purchases become
 * Google Play business events built from the store receipt.
 */
using GameAnalyticsSDK;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Duels {
	public class GameAnalyticsController : BaseAnalyticsController {
		[SerializeField]
		private GameAnalytics _gameAnalyticsSrc;
		
		protected override void Init() {
			base.Init();

			// The clone, not the serialized source, is the object kept across scene loads.
			GameAnalytics copyOfGameAnalytics = _gameAnalyticsSrc.Clone();
			copyOfGameAnalytics.name = _gameAnalyticsSrc.name;
			DontDestroyOnLoad(copyOfGameAnalytics);
			GameAnalytics.Initialize();
		}

		protected override void OnCratePurchased(UnityEngine.Purchasing.Product product, Crate crate) {
			NewBusinessEvent(product, 1, "Crate", "PurchaseCrate");
		}

		protected override void OnRewardsPurchased(UnityEngine.Purchasing.Product product, Reward[] rewards) {
			// Only the first reward decides the event: a KeyReward first yields a Keys business
			// event, and anything else yields none.
			Reward reward = rewards
				.First();
			if (reward is KeyReward) {
				NewBusinessEvent(product, 1, "Keys", "PurchaseKeys");
			}
		}
		
		protected override void OnCurrencySinked(CurrencyInfo currency, int amount, KeySinkTypes keySinkType, string id) {
			GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, currency.name, amount, keySinkType.ToString(), id);
		}
		
		protected override void OnCurrencySourced(CurrencyInfo currency, int amount, KeySourceTypes keySourceType, string id) {
			GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency.name, amount, keySourceType.ToString(), id);
		}
		
		protected override void OnMasterySinked(int amount, MasterySinkTypes type, string id) {
			GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, masteryPointsCurrencyInfo.name, amount, type.ToString(), id);
		}
		
		protected override void OnMasterySourced(int amount, MasterySourceTypes type, string id) {
			GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, masteryPointsCurrencyInfo.name, amount, type.ToString(), id);
		}

		protected override void OnNewItemRolled(CharacterPart part) {
			GameAnalytics.NewDesignEvent(string.Format("NewPartRolled:{0}:{1}", part.info.name, part.statInfo.name), part.statValue);
		}

		protected override void OnDivisionChanged(DivisionInfo newDivision) {
			// Example: a new division with index 3 reports the division with index 2 as complete;
			// when no division has an index one below, no event is sent.
			DivisionInfo previousDivision = DB.GetItems<DivisionInfo>()
				.Where(d => d.index == newDivision.index - 1)
				.FirstOrDefault();
			if (previousDivision != null) {
				GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, previousDivision.league.name, previousDivision.name);
			}
		}

		private void NewBusinessEvent(UnityEngine.Purchasing.Product product, int amount, string itemType, string cartType) {
			// The receipt's Payload string is parsed as a second Hash, and its json and signature
			// fields go into the event.
			Hash receipt = Hash.FromString(product.receipt);
			Hash payload = Hash.FromString(receipt.GetString("Payload", string.Empty));
			string signature = payload.GetString("signature", string.Empty);
			string json = payload.GetString("json", string.Empty);
			// The amount passed is amount * 100; both callers pass 1, which gives 100.
			GameAnalytics.NewBusinessEventGooglePlay(product.metadata.isoCurrencyCode, amount * 100, itemType, product.definition.id, cartType, json, signature);
		}
	}
}
