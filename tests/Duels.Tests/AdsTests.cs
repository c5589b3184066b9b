using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using Vellatix;
using Vellatix.Duels;
using Xunit;

namespace Duels.Tests {
	public class AdsTests : Scene {
		[Fact]
		public void RerollVideoIsRefusedWhileLoadingAndRewardsOnlyWhenWatched() {
			Object.Instantiate(DB.GetItem<AppModuleInfo>("Ads").LoadPrefab());
			var ads = Singleton<Ads>.instance;
			var results = new List<Ads.RewardedResult>();
			EngineHost.RunFrame();
			// The video requested in Start arrives next frame: until then the reroll hears NotAvialable.
			ads.ShowRewarded(results.Add);
			EngineHost.RunFrame();
			// Shown but closed unwatched: nothing reaches the caller.
			RewardBasedVideoAd.Instance.watched = false;
			ads.ShowRewarded(results.Add);
			EngineHost.RunFrame();
			RewardBasedVideoAd.Instance.watched = true;
			ads.ShowRewarded(results.Add);

			Assert.Equal(new[] { Ads.RewardedResult.NotAvialable, Ads.RewardedResult.Showed }, results);
		}
	}
}
