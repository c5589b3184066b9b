/*
 * Initializes the Kochava tracker from Awake with the Google app GUID and Info log level. It then
 * reports each crate or reward purchase as a Purchase event that carries the localized price, the
 * ISO currency code and the product id as its name.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace Vellatix.Duels {
	public class KochavaAnalyticsController : BaseAnalyticsController {
		[SerializeField]
		private string googleAppGUID;
		[SerializeField]
		private string appleAppGUID;

		/// <summary>
		/// Returns the Google GUID on every platform.
		/// </summary>
		private string appGUID {
			get { return googleAppGUID; }
		}
		
		protected override void Init(){
			base.Init();
			
			Kochava.Tracker.Config.SetAppGuid(appGUID);
			Kochava.Tracker.Config.SetLogLevel(Kochava.DebugLogLevel.Info);
			Kochava.Tracker.Initialize();
		}

		protected override void OnCratePurchased(Product product, Crate crate) {
			ReportPurchase(product);
		}

		protected override void OnRewardsPurchased(Product product, Reward[] rewards) {
			ReportPurchase(product);
		}

		private void ReportPurchase(Product product) {
			Kochava.Event evt = new Kochava.Event(Kochava.EventType.Purchase);
			evt.price = (float) product.metadata.localizedPrice;
			evt.currency = product.metadata.isoCurrencyCode;
			evt.name = product.definition.id;
			
			Kochava.Tracker.SendEvent(evt);
		}
	}
}
