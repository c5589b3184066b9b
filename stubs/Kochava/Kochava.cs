// Stand-in for the Kochava SDK for Unity (Kochava): tracker set-up and events. Events sent after Initialize are recorded
// and printed, and go nowhere else.
using System.Collections.Generic;
using UnityEngine;

namespace Kochava {
    public enum DebugLogLevel { Info }
    public enum EventType { Purchase }

    public class Event {
        public readonly EventType type;
        public float price;
        public string currency;
        public string name;

        public Event(EventType type) { this.type = type; }
    }

    public static class Tracker {
        static bool _initialized;

        /// <summary>Not part of the SDK: every event sent, in order.</summary>
        public static readonly List<string> recorded = new List<string>();

        public static class Config {
            internal static string appGuid;
            internal static DebugLogLevel logLevel;
            public static void SetAppGuid(string appGuid) { Config.appGuid = appGuid; }
            public static void SetLogLevel(DebugLogLevel logLevel) { Config.logLevel = logLevel; }
        }

        public static void Initialize() {
            _initialized = true;
            Debug.Log($"Kochava: initialized app guid={Config.appGuid} log level={Config.logLevel}");
        }

        public static void SendEvent(Event evt) {
            var line = $"{evt.type} name={evt.name} price={evt.price} currency={evt.currency}";
            if (!_initialized) {
                Debug.LogWarning("Kochava: not initialized, event dropped: " + line);
                return;
            }
            recorded.Add(line);
            Debug.Log("Kochava: " + line);
        }
    }
}
