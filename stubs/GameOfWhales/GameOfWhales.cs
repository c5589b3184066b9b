// Stand-in for the GameOfWhales SDK (special offers and analytics): no special offers unless a test sets one
// (SetSpecialOffer); each report is recorded and printed, and goes nowhere else.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpecialOffer {
    public string payload;
    public float priceFactor = 1f;
}

public class GameOfWhales {
    public static GameOfWhales Instance { get; } = new GameOfWhales();

    /// <summary>Not part of the SDK: every report made, in order.</summary>
    public static readonly List<string> recorded = new List<string>();

    readonly Dictionary<string, SpecialOffer> _offers = new Dictionary<string, SpecialOffer>();

    public static void Init(string store) { Report("Init store=" + store); }

    /// <summary>The platform's store name; null where the SDK knows none.</summary>
    public static string GetCurrentStore() {
        return Application.platform == RuntimePlatform.Android ? "GooglePlay" : Application.platform == RuntimePlatform.IPhonePlayer ? "AppleAppStore" : null;
    }

    /// <summary>Null unless an offer was set for the product.</summary>
    public SpecialOffer GetSpecialOffer(string productId) {
        return productId != null && _offers.TryGetValue(productId, out var offer) ? offer : null;
    }

    /// <summary>Not part of the SDK: stands for an offer the SDK's server made, for tests only; null removes it.</summary>
    public void SetSpecialOffer(string productId, SpecialOffer offer) {
        if (offer == null) _offers.Remove(productId); else _offers[productId] = offer;
    }

    public void Profile(Dictionary<string, object> parameters) {
        Report("Profile " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
    }

    public void Consume(string currency, int number, string sink, int amount, string place) {
        Report($"Consume currency={currency} number={number} sink={sink} amount={amount} place={place}");
    }

    public void Acquire(string currency, int amount, string source, int number, string place) {
        Report($"Acquire currency={currency} amount={amount} source={source} number={number} place={place}");
    }

    public void InAppPurchased(string sku, float price, string currency, string transactionId, string receipt) {
        Report($"InAppPurchased sku={sku} price={price} currency={currency} transactionId={transactionId}");
    }

    static void Report(string line) {
        recorded.Add(line);
        Debug.Log("GameOfWhales: " + line);
    }
}
