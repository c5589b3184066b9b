/*
 * Reports crate and reward purchases to Facebook the same way, passing the product's localized
 * price as a float and its ISO currency code to FB.LogPurchase.
 */
using UnityEngine.Purchasing;

namespace Vellatix.Duels {
	public class FacebookAnalyticsController : BaseAnalyticsController {
		protected override void OnCratePurchased(Product product, Crate crate) {
			ReportPurchase(product);
		}

		protected override void OnRewardsPurchased(Product product, Reward[] rewards) {
			ReportPurchase(product);
		}

		private void ReportPurchase(Product product) {
			string currency = product.metadata.isoCurrencyCode;
			float price = (float) product.metadata.localizedPrice;
			
			Facebook.Unity.FB.LogPurchase(price, currency);
		}
	}
}
