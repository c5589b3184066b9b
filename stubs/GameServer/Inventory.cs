// Stand-in for the game's server: the routes of the player's masteries and inventory parts, with the mastery points
// they cost or give.
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn {
    public partial class Server {
        // A code with no text in ServerErrors.cs, so the game shows the message.
        const int MasteryError = 800;

        // "masteries": [{info, points}] as the player set them; the points added over all masteries come out of the
        // free mastery points (points taken off go back to them).
        JsonObject ChangeMasteries(Player player, JsonObject body) {
            var masteries = player.profile["masteries"].AsArray();
            var sent = body["masteries"].AsArray();
            if (sent.Any(m => !masteries.Any(o => (string)o["info"] == (string)m["info"]) || (int)m["points"] < 0)) return Error("Unknown mastery or negative points", MasteryError);
            var points = masteries.ToDictionary(m => (string)m["info"], m => (int)m["points"]);
            foreach (var m in sent) points[(string)m["info"]] = (int)m["points"];
            var free = player.currencies["MasteryPoint"];
            var spent = points.Values.Sum() - masteries.Sum(m => (int)m["points"]);
            if (spent > free.value) return Error("Not enough mastery points", MasteryError);
            free.value -= spent;
            foreach (var m in masteries) m["points"] = points[(string)m["info"]];
            return new JsonObject { ["masteries"] = masteries.DeepClone(), ["_u"] = Currencies(player) };
        }

        // The inventory part "partId" goes on the character, as a kept crate part does.
        JsonObject Equip(Player player, JsonObject body) {
            return ApplyCrate(player, body);
        }

        // The inventory part "partId" is taken apart for its "mpdpoints" mastery points, one MasteryPoint reward each.
        JsonObject Disassemble(Player player, JsonObject body) {
            var id = (string)body["partId"];
            var inventory = player.profile["inventory"]["parts"].AsArray();
            var part = inventory.FirstOrDefault(p => (string)p["__id"] == id);
            if (part == null) return Error("Unknown part " + id, UnknownPart);
            inventory.Remove(part);
            var points = (int?)part["mpdpoints"] ?? 0;
            player.currencies["MasteryPoint"].value += points;
            return new JsonObject {
                ["rewards"] = new JsonArray(Enumerable.Range(0, points).Select(_ => (JsonNode)new JsonObject { ["type"] = "MasteryPoint" }).ToArray()),
                ["_u"] = Currencies(player),
            };
        }
    }
}
