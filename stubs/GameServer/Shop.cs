// Stand-in for the game's server: the shop routes, /shop/buy (a shop crate for keys) and /shop/verify (a store purchase).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn {
    public partial class Server {
        // ServerErrors.cs code table: 400 "Unknown SKU".
        const int UnknownSku = 400;

        // The order ids of the receipts verified so far: each receipt pays once.
        readonly HashSet<string> _orders = new HashSet<string>();

        // The catalogue's special crate when it is of that CrateInfo.
        JsonNode SpecialCrate(string info) {
            var special = _catalogue["specialCrate"];
            return special != null && (string)special["info"] == info ? special : null;
        }

        // GameServer.Buy: the shop crate named by "receipt", for its key price, as /crates/buy.
        JsonObject ShopBuy(Player player, JsonObject body) {
            return BuyCrate(player, new JsonObject { ["info"] = body["receipt"]?.DeepClone() });
        }

        // A store purchase of "sku". Its receipt (Unity IAP's Google Play form: "Payload" holds the purchase "json") must be
        // for that sku and not verified before; its signature is not checked, as the stand-in holds no key.
        // An in-app product brings its "amount" of keys as a Key reward; the special crate, its crate opened.
        JsonObject Verify(Player player, JsonObject body) {
            var sku = (string)body["sku"];
            var inapp = _catalogue["inapps"].AsArray().FirstOrDefault(i => (string)i["sku"] == sku);
            var special = _catalogue["specialCrate"];
            if (inapp == null && (special == null || (string)special["sku"] != sku)) return Error("Unknown SKU " + sku, UnknownSku);
            var payload = JsonNode.Parse((string)JsonNode.Parse((string)body["receipt"])["Payload"]);
            var purchase = JsonNode.Parse((string)payload["json"]);
            if ((string)purchase["productId"] != sku) return Error("The receipt is for another product");
            lock (_orders) {
                if (!_orders.Add((string)purchase["orderId"])) return Error("The receipt was verified already");
            }
            if (inapp == null) return Rolled(player, (string)special["info"], 0);

            var rewards = new JsonArray(new JsonObject { ["type"] = "Key", ["reward"] = inapp["amount"].DeepClone() });
            Claim(player, rewards);
            Regenerate(player);
            return new JsonObject { ["rewards"] = rewards, ["_u"] = Currencies(player) };
        }
    }
}
