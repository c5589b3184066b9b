/*
 * Turns game, store and profile events into analytics calls that subclasses forward to one
 * service. OnEnable subscribes handlers to static events and OnDisable removes the same set, so a
 * subscription added to one must also be added to the other. Each handler filters and translates
 * its event, such as a purchase payload or a mastery change, into a protected virtual hook that
 * takes an amount, a category enum and an id; the hooks here do nothing. Mastery spending is found
 * by comparing current points with a snapshot taken at login.
 */
using Vellatix.Json;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Vellatix.Duels {
	public class BaseAnalyticsController : MonoBehaviour {
		public enum KeySinkTypes {
			ShopCrate,
			RewardCrate
		}

		public enum KeySourceTypes {
			Shop,
			WinStreak,
			Ranked
		}

		public enum MasterySinkTypes {
			MasteryChanged
		}
		
		public enum MasterySourceTypes {
			PartDisassemble
		}
		
		/// <summary>
		/// Serialized assets whose names label currency events: keyCurrencyInfo is passed to the
		/// currency hooks, and masteryPointsCurrencyInfo names the source of mastery acquisitions.
		/// </summary>
		[SerializeField]
		protected CurrencyInfo keyCurrencyInfo;
		[SerializeField]
		protected CurrencyInfo masteryPointsCurrencyInfo;
		
		/// <summary>
		/// Points per mastery as of login or the last verification, built fresh on each login.
		/// </summary>
		private Dictionary<MasteryInfo, int> _masteries;

		/// <summary>
		/// Awake runs before OnEnable, so a subclass's Init sets up its service before any handler
		/// can fire.
		/// </summary>
		private void Awake() {
			Init();
		}

		protected virtual void OnEnable() {
			UnityIAPStore.OnProductPurchaseSucess += UnityIAPStore_OnProductPurchaseSucess;
            App.OnLoginSuccess += App_OnLoginSuccess;
			Profile.OnRewardClaim += Profile_OnRewardClaim;
			Profile.OnCrateClaim += Profile_OnCrateClaim;
			Profile.OnKeyChanged += Profile_OnKeyChanged;
			Profile.OnMasteriesVerified += Profile_OnMasteriesVerified;
			Profile.OnMasteryAcquired += Profile_OnMasteryAcquired;
			Profile.OnDivisionChanged += Profile_OnDivisionChanged;
			Inventory.CompletelyNewItemAdded += Inventory_CompletelyNewItemAdded;
		}

        protected virtual void OnDisable(){
			UnityIAPStore.OnProductPurchaseSucess -= UnityIAPStore_OnProductPurchaseSucess;
            App.OnLoginSuccess -= App_OnLoginSuccess;
			Profile.OnRewardClaim -= Profile_OnRewardClaim;
			Profile.OnCrateClaim -= Profile_OnCrateClaim;
			Profile.OnKeyChanged -= Profile_OnKeyChanged;
			Profile.OnMasteriesVerified -= Profile_OnMasteriesVerified;
			Profile.OnMasteryAcquired -= Profile_OnMasteryAcquired;
			Profile.OnDivisionChanged -= Profile_OnDivisionChanged;
			Inventory.CompletelyNewItemAdded -= Inventory_CompletelyNewItemAdded;
		}

		private void App_OnLoginSuccess() {
			_masteries = new Dictionary<MasteryInfo, int>();
			App.instance.profile.masteries.ForEach(m => _masteries.AddOrSet(m.info, m.points));
		}
		
		private void Profile_OnKeyChanged(string key, object value) {
			
		}

		/// <summary>
		/// Reports only rises in points, the mastery points spent on them. _masteries[m.info] throws for a
		/// mastery that was not in the login snapshot.
		/// </summary>
		private void Profile_OnMasteriesVerified() {
			App.instance.profile.masteries
				.ForEach(m => {
					if (m.points < _masteries[m.info]) {
					} else if (m.points > _masteries[m.info]) {
						// Current minus snapshot: 15 after 10 reports a sink of 5.
						OnMasterySinked(m.points - _masteries[m.info], MasterySinkTypes.MasteryChanged, m.info.name);
					}
				});

			// The snapshot is refreshed only after the comparison, so each rise is counted once.
			App.instance.profile.masteries
				.ForEach(m => _masteries.AddOrSet(m.info, m.points));
		}

		/// <summary>
		/// Zero and negative amounts produce no event.
		/// </summary>
		private void Profile_OnMasteryAcquired(int amount) {
			if (amount > 0) {
				OnMasterySourced(amount, MasterySourceTypes.PartDisassemble, masteryPointsCurrencyInfo.name);
			}
		}

		/// <summary>
		/// Reports the key price of a claimed reward crate as a RewardCrate sink, named after the
		/// crate's info.
		/// </summary>
		private void Profile_OnRewardClaim(CrateReward crateReward) {
			if (App.instance.profile == null
				|| crateReward == null) return;

			OnCurrencySinked(keyCurrencyInfo, crateReward.price, KeySinkTypes.RewardCrate, crateReward.info.name);
		}

		/// <summary>
		/// Reads the crate from profile.unclaimedCrate when the event fires, so the crate must
		/// still be set at that point.
		/// </summary>
		private void Profile_OnCrateClaim() {
			if (App.instance.profile == null
				|| App.instance.profile.unclaimedCrate == null) return;

			OnCurrencySinked(keyCurrencyInfo, App.instance.profile.unclaimedCrate.price, KeySinkTypes.ShopCrate, App.instance.profile.unclaimedCrate.info.name);
		}

		private void UnityIAPStore_OnProductPurchaseSucess(Product product, IDictionary<string, object> json) {
			// A payload with both keys is treated as a crate purchase, and one with neither
			// reports nothing.
			if (json.ContainsKey("crate")) {
				OnCratePurchased(product, json.GetDecoding<Crate>("crate"));
			} else if (json.ContainsKey("rewards")) {
				Reward[] rewards = Reward.GetRewardDecodings(json, "rewards");

				OnRewardsPurchased(product, rewards);

				// Only KeyReward entries count: each adds a Shop source of its amount, tagged with
				// the product id.
				rewards
					.SelectNotNull(r => r as KeyReward)
					.ForEach(r => {
						OnCurrencySourced(keyCurrencyInfo, r.amount, KeySourceTypes.Shop, product.definition.id);
					});
			}
		}

		private void Inventory_CompletelyNewItemAdded(CharacterPart part) {
			OnNewItemRolled(part);
		}

		private void Profile_OnDivisionChanged(DivisionInfo newDivision) {
			OnDivisionChanged(newDivision);
		}

		/// <summary>
		/// Hook called once from Awake for subclasses to initialize their service.
		/// </summary>
		protected virtual void Init() {
			
		}

		protected virtual void OnCratePurchased(Product product, Crate crate) {

		}

		protected virtual void OnRewardsPurchased(Product product, Reward[] rewards) {
			
		}
		
		/// <summary>
		/// The hooks from here down are empty, so a subclass overrides only the ones its service
		/// tracks.
		/// </summary>
		protected virtual void OnCurrencySinked(CurrencyInfo currency, int amount, KeySinkTypes keySinkType, string id) {
			
		}
		
		protected virtual void OnCurrencySourced(CurrencyInfo currency, int amount, KeySourceTypes keySourceType, string id) {
			
		}
		
		protected virtual void OnMasterySinked(int amount, MasterySinkTypes type, string id) {
			
		}
		
		protected virtual void OnMasterySourced(int amount, MasterySourceTypes type, string id) {
			
		}

		protected virtual void OnNewItemRolled(CharacterPart part) {
			
		}

		protected virtual void OnDivisionChanged(DivisionInfo newDivision) {
			
		}
	}
}
