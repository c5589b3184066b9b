// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): an ad loads on the next frame and, when shown, opens and closes
// at once, as no one is there to see it; a rewarded video plays to its end and earns its reward, unless a test sets
// RewardBasedVideoAd.Instance.watched to false, which closes it unwatched.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api {
    public static class MobileAds {
        /// <summary>Nothing to set up: there is no ad network.</summary>
        public static void Initialize(string appId) { }
    }

    public class AdRequest {
        public class Builder {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs {
        public string Message { get; set; }
    }

    /// <summary>What a watched rewarded video earns.</summary>
    public class Reward : EventArgs { }

    public class InterstitialAd {
        readonly string _adUnitId;
        bool _loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        /// <summary>Never raised here: every load succeeds.</summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { _adUnitId = adUnitId; }

        public bool IsLoaded() { return _loaded; }

        /// <summary>The ad arrives on the next frame.</summary>
        public void LoadAd(AdRequest request) {
            AdsExecutor.current.NextFrame(() => {
                _loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        /// <summary>Shows the loaded ad, which is used up: it opens and is closed at once. Nothing happens when none is loaded.</summary>
        public void Show() {
            if (!_loaded) return;
            _loaded = false;
            Debug.Log("Interstitial ad shown: " + _adUnitId);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The one rewarded video of the app.</summary>
    public class RewardBasedVideoAd {
        string _adUnitId;
        bool _loaded;

        /// <summary>One per engine run: a reset engine (a new launch of the app) gets a new one.</summary>
        public static RewardBasedVideoAd Instance { get { return AdsExecutor.current.rewardBasedVideo; } }

        /// <summary>Whether a shown video is watched to the end and earns its reward: so it is, unless a test sets false.</summary>
        public bool watched { get; set; } = true;

        public event EventHandler<EventArgs> OnAdLoaded;
        /// <summary>Never raised here: every load succeeds.</summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        internal RewardBasedVideoAd() { }

        public bool IsLoaded() { return _loaded; }

        /// <summary>The video arrives on the next frame.</summary>
        public void LoadAd(AdRequest request, string adUnitId) {
            AdsExecutor.current.NextFrame(() => {
                _adUnitId = adUnitId;
                _loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        /// <summary>Shows the loaded video, which is used up: rewarded if watched, then closed. Nothing happens when none is loaded.</summary>
        public void Show() {
            if (!_loaded) return;
            _loaded = false;
            Debug.Log("Rewarded video shown: " + _adUnitId + (watched ? ", watched" : ", closed unwatched"));
            if (watched) OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The SDK's hidden scene object: it hands finished loads to the game on the engine's frame loop.</summary>
    sealed class AdsExecutor : MonoBehaviour {
        static AdsExecutor _current;

        readonly List<(int frame, Action done)> _pending = new List<(int, Action)>();
        internal readonly RewardBasedVideoAd rewardBasedVideo = new RewardBasedVideoAd();

        internal static AdsExecutor current {
            get {
                if (!_current) {
                    var go = new GameObject("MobileAds");
                    go.hideFlags = HideFlags.HideAndDontSave;
                    _current = go.AddComponent<AdsExecutor>();
                }
                return _current;
            }
        }

        internal void NextFrame(Action done) { _pending.Add((Time.frameCount, done)); }

        void Update() {
            var due = _pending.FindAll(p => p.frame < Time.frameCount);
            _pending.RemoveAll(p => p.frame < Time.frameCount);
            foreach (var p in due) p.done();
        }
    }
}
