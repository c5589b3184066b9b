/*
 * Wraps Google Mobile Ads for one interstitial and one rewarded video, reached through a Singleton
 * instance. Start initializes the SDK, creates the interstitial, hooks every ad event and asks for
 * the first rewarded video; the interstitial is only requested by LoadInterstitial, which
 * ShowInterstitial also calls when nothing is ready. Two loading flags are set when a request
 * starts and cleared by the loaded or failed handlers, which keeps a second request from going out
 * while one is pending. Callers get results through the callback passed to ShowInterstitial or
 * ShowRewarded, which is stored and later invoked from the ad events.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;
using Random = UnityEngine.Random;

namespace Vellatix.Duels {
    public class Ads : Singleton<Ads> {
        /// <summary>
        /// ShowInterstitial reports NotLoaded itself; Opened and Closed come from the
        /// interstitial's events.
        /// </summary>
        public enum InterstitialResult {
            NotLoaded,
            ShowSucceeded,
            ShowFailed,
            Clicked,
            Opened,
            Closed
        }

        public enum RewardedResult {
            NotAvialable,
            Showed
        }

        /// <summary>
        /// Each id getter returns the Android serialized value.
        /// </summary>
        private string appId {
            get { return appIdAndroid; }
        }

        private string interstitialId {
            get { return interstitialIdAndroid; }
        }

        private string rewardedId {
            get { return rewardedIdAndroid; }
        }

        [SerializeField]
        private string appIdAndroid = "ca-app-pub-0000000000000000~0000000000";
        [SerializeField]
        private string appIdApple = "ca-app-pub-0000000000000000~0000000000";

        [SerializeField]
        private string interstitialIdAndroid = "ca-app-pub-0000000000000000/0000000000";
        [SerializeField]
        private string interstitialIdApple = "ca-app-pub-0000000000000000/0000000000";

        [SerializeField]
        private string rewardedIdAndroid = "ca-app-pub-0000000000000000/1111111111";
        [SerializeField]
        private string rewardedIdApple = "ca-app-pub-0000000000000000/1111111111";

        /// <summary>
        /// Replaced on every successful ShowInterstitial, so Opened and Closed reach the most
        /// recent caller.
        /// </summary>
        private Action<InterstitialResult> onInterstitial;
        private Action<RewardedResult> _onRewarded;

        private InterstitialAd interstitial;
        private RewardBasedVideoAd rewardBasedVideo;

        private bool _interstitialLoading = false;
        private bool _rewardLoading = false;

        protected override Ads GetThis() {
            return this;
        }

        protected override void Awake() {
            base.Awake();
        }

        // Use this for initialization
        void Start() {
            // Start must run before LoadInterstitial or either Show method, because interstitial
            // and rewardBasedVideo are assigned only here.
            MobileAds.Initialize(appId);

            interstitial = new InterstitialAd(interstitialId);
            interstitial.OnAdLoaded += HandleOnAdLoaded;
            interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
            interstitial.OnAdOpening += HandleOnAdOpened;
            interstitial.OnAdClosed += HandleOnAdClosed;

            rewardBasedVideo = RewardBasedVideoAd.Instance;
            rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
            rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            RequestRewardBasedVideo();
        }

        public void HandleOnAdLoaded(object sender, EventArgs args) {
            _interstitialLoading = false;
        }

        public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
            MonoBehaviour.print(
                "HandleFailedToReceiveAd event received with message: "
                                + args.Message);
            // The flag is cleared before the retry is scheduled; otherwise LoadInterstitial would
            // skip the new request.
            _interstitialLoading = false;
            
            // Retries after 1f seconds through MonoBehaviourUtils.WaitTime, and each further
            // failure schedules another retry.
            MonoBehaviourUtils.WaitTime(this, 1f, LoadInterstitial);
        }

        public void HandleOnAdOpened(object sender, EventArgs args) {
            onInterstitial.SafeInvoke(InterstitialResult.Opened);
        }

        public void HandleOnAdClosed(object sender, EventArgs args) {
            onInterstitial.SafeInvoke(InterstitialResult.Closed);
        }

        public void HandleRewardBasedVideoLoaded(object sender, EventArgs args) {
            _rewardLoading = false;
        }

        public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
            MonoBehaviour.print(
                "HandleRewardBasedVideoFailedToLoad event received with message: "
                                + args.Message);
            // There is no retry here: the next rewarded request comes when ShowRewarded finds
            // nothing loaded, or when a shown video closes.
            _rewardLoading = false;
        }

        public void HandleRewardBasedVideoClosed(object sender, EventArgs args) {
            // Requests the next rewarded video; the loaded handler has already cleared
            // _rewardLoading, so the request goes out.
            RequestRewardBasedVideo();
        }

        public void HandleRewardBasedVideoRewarded(object sender, GoogleMobileAds.Api.Reward args) {
            _onRewarded.SafeInvoke(RewardedResult.Showed);
        }

        private void RequestRewardBasedVideo() {
            if (!_rewardLoading) {
                _rewardLoading = true;
                AdRequest request = new AdRequest.Builder().Build();
                rewardBasedVideo.LoadAd(request, rewardedId);
            }
        }

        public void LoadInterstitial() {
            // Skips when an ad is already loaded or a request is pending, so repeated calls send
            // at most one request.
            if (!interstitial.IsLoaded() && !_interstitialLoading) {
                _interstitialLoading = true;
                AdRequest request = new AdRequest.Builder().Build();
                interstitial.LoadAd(request);
            }
        }

        public void ShowInterstitial(Action<InterstitialResult> onInterstitial) {
            if (interstitial.IsLoaded()) {
                this.onInterstitial = onInterstitial;
                interstitial.Show();
            } else {
                // Reports through the argument and leaves the callback stored by an earlier show
                // in place.
                onInterstitial.SafeInvoke(InterstitialResult.NotLoaded);
                LoadInterstitial();
            }
        }

        public void ShowRewarded(Action<RewardedResult> onRewarded) {
            if (rewardBasedVideo.IsLoaded()) {
                _onRewarded = onRewarded;
                rewardBasedVideo.Show();
            } else {
                RequestRewardBasedVideo();

                // A fresh request starts before NotAvialable is reported, so the caller can try
                // again once it loads.
                onRewarded.SafeInvoke(RewardedResult.NotAvialable);
            }
        }
        
    }
}
