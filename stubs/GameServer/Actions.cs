// Stand-in for the game's server: the routes of the player's battle actions (hand slots and levels), from catalogue.json.
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn {
    public partial class Server {
        // A code with no text in ServerErrors.cs, so the game shows the message.
        const int ActionError = 700;

        // The player's action of that BattleActionInfo name; null when the player has none.
        static JsonObject Action(Player player, string info) {
            return player.profile["actions"].AsArray().FirstOrDefault(a => (string)a["info"] == info) as JsonObject;
        }

        static int HandIndex(JsonNode action) {
            return (int?)action["index"] ?? -1;
        }

        // The action "newId", out of hand, takes the hand slot of the action "oldId", which leaves the hand.
        JsonObject ReplaceAction(Player player, JsonObject body) {
            var old = Action(player, (string)body["oldId"]);
            var taken = Action(player, (string)body["newId"]);
            if (old == null || taken == null) return Error("Unknown action", ActionError);
            if (HandIndex(old) < 0) return Error("The replaced action is not in hand", ActionError);
            if (HandIndex(taken) >= 0) return Error("The action is in hand already", ActionError);
            taken["index"] = HandIndex(old);
            old["index"] = -1;
            return new JsonObject();
        }

        // catalogue.json "actionLevels"[n] is level n+1: the amount owned it needs and its factor on the action's level-1
        // multiplier. The next level needs the amount in "nextLvl"; the amount owned stays.
        JsonObject LevelUpAction(Player player, JsonObject body) {
            var action = Action(player, (string)body["info"]);
            if (action == null) return Error("Unknown action", ActionError);
            var levels = _catalogue["actionLevels"].AsArray();
            var lvl = (int)action["lvl"];
            if (lvl >= levels.Count) return Error("The action is at its top level", ActionError);
            if ((int)action["amount"] < (int)action["nextLvl"]) return Error("Not enough actions for the next level", ActionError);
            var start = _catalogue["actions"].AsArray().First(a => (string)a["info"] == (string)action["info"]);
            action["lvl"] = lvl + 1;
            action["multiplier"] = (double)start["multiplier"] * (double)levels[lvl]["multiplier"];
            if (lvl + 1 < levels.Count) action["nextLvl"] = levels[lvl + 1]["amount"].DeepClone();
            return new JsonObject { ["action"] = action.DeepClone() };
        }

        // "actions": [{info, index}] become the hand, each in its slot; the other actions leave it.
        JsonObject RearrangeActions(Player player, JsonObject body) {
            var order = body["actions"].AsArray();
            if (order.Any(o => Action(player, (string)o["info"]) == null)) return Error("Unknown action", ActionError);
            var slots = order.Select(o => (int)o["index"]).ToList();
            if (slots.Any(i => i < 0) || slots.Distinct().Count() != slots.Count) return Error("Hand slots must be distinct and not negative", ActionError);
            foreach (var action in player.profile["actions"].AsArray()) action["index"] = -1;
            foreach (var o in order) Action(player, (string)o["info"])["index"] = (int)o["index"];
            return new JsonObject();
        }
    }
}
