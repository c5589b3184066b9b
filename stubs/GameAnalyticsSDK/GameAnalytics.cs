// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): the GameAnalytics object and its event calls. Initialize needs a
// GameAnalytics object in the scene; each event after it is recorded and printed, and goes nowhere else.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK {
    public enum GAResourceFlowType { Source = 1, Sink = 2 }
    public enum GAProgressionStatus { Complete = 2 }

    public class GameAnalytics : MonoBehaviour {
        static GameAnalytics _instance;
        static bool _initialized;

        /// <summary>Not part of the SDK: every event sent, in order.</summary>
        public static readonly List<string> recorded = new List<string>();

        void Awake() {
            _instance = this;
        }

        public static void Initialize() {
            _initialized = _instance != null;
            if (!_initialized) Debug.LogError("GameAnalytics: no GameAnalytics object in the scene");
        }

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature) {
            Send($"Business currency={currency} amount={amount} itemType={itemType} itemId={itemId} cartType={cartType} receipt={(string.IsNullOrEmpty(receipt) ? "none" : "given")}");
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId) {
            Send($"Resource {flowType} currency={currency} amount={amount} itemType={itemType} itemId={itemId}");
        }

        public static void NewDesignEvent(string eventName, float eventValue) {
            Send($"Design {eventName} value={eventValue}");
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02) {
            Send($"Progression {progressionStatus} {progression01}:{progression02}");
        }

        /// <summary>Like the SDK, drops events sent before Initialize (or after its object is gone).</summary>
        static void Send(string line) {
            if (!_initialized || _instance == null) {
                Debug.LogWarning("GameAnalytics: not initialized, event dropped: " + line);
                return;
            }
            recorded.Add(line);
            Debug.Log("GameAnalytics: " + line);
        }
    }
}
