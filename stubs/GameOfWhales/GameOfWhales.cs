// Stand-in for the GameOfWhales SDK (special offers and analytics): there are no offers and the reports go nowhere.
using System.Collections.Generic;

public class SpecialOffer {
    public string payload;
    public float priceFactor = 1f;
}

public class GameOfWhales {
    public static GameOfWhales Instance { get; } = new GameOfWhales();
    public static void Init(string store) { }
    /// <summary>No store is available.</summary>
    public static string GetCurrentStore() { return null; }

    /// <summary>No offer: null.</summary>
    public SpecialOffer GetSpecialOffer(string productId) { return null; }
    public void Profile(Dictionary<string, object> parameters) { }
    public void Consume(string currency, int number, string sink, int amount, string place) { }
    public void Acquire(string currency, int amount, string source, int number, string place) { }
    public void InAppPurchased(string sku, float price, string currency, string transactionId, string receipt) { }
}
