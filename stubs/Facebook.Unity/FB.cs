// Stand-in for the Facebook SDK for Unity (Facebook.Unity): FB.LogPurchase, the one call the game makes; each purchase
// logged is recorded and printed, and goes nowhere else.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity {
    public static class FB {
        /// <summary>Not part of the SDK: every event logged, in order.</summary>
        public static readonly List<string> recorded = new List<string>();

        public static void LogPurchase(float logPurchase, string currency = null) {
            var line = $"Purchase amount={logPurchase} currency={currency}";
            recorded.Add(line);
            Debug.Log("Facebook: " + line);
        }
    }
}
