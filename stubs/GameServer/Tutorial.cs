// Stand-in for the game's server: the tutorial. A new player's tutorial holds three battles against the catalogue's
// tutorial opponents, played out at once like the other battles, and the tutorial's part crate; each battle, as it
// is completed, brings a crate; the part the player keeps from the part crate and the name the player takes end it.
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn {
    public partial class Server {
        const int TutorialBattles = 3;

        // A battle of the tutorial against the opponent {"name", "parts"}: its own seed, as if played.
        JsonObject TutorialBattle(Player player, JsonObject opponent) {
            var state = _battleStates.GetOrCreateValue(player);
            var battle = PlayBattle(player, state, opponent);
            state.played++;
            return battle;
        }

        // /battle/random/complete with no loot battle waiting: the tutorial's next battle, won or lost, is done (its
        // "index" counts them) and its crate is the unclaimed reward, unless one is unclaimed already.
        JsonObject CompleteTutorialBattle(Player player) {
            var index = (int)player.tutorial["index"];
            if (index >= TutorialBattles) return Error("No active battle to complete", NoActiveBattle);
            player.tutorial["index"] = index + 1;
            var reply = new JsonObject { ["profile"] = new JsonObject() };
            if (player.profile["_reward"] == null) {
                player.profile["_reward"] = _catalogue["tutorial"]["battleReward"].DeepClone();
                reply["reward"] = _catalogue["tutorial"]["battleReward"].DeepClone();
            }
            return reply;
        }

        // {"name", "partId"}: once the tutorial's battles are done, the part of the tutorial's crate goes on the character
        // in place of the part of its type, the player and the character take the name, and the tutorial is over.
        // {"character"}.
        JsonObject CompleteTutorial(Player player, JsonObject body) {
            if (player.tutorial == null) return Error("The tutorial is over");
            if ((int)player.tutorial["index"] < TutorialBattles) return Error("The tutorial's battles are not done");
            var name = ((string)body["name"])?.Trim();
            if (string.IsNullOrEmpty(name)) return Error("Empty name");
            var id = (string)body["partId"];
            var part = player.tutorial["partCrate"]["rewards"].AsArray().Select(r => r["reward"]).FirstOrDefault(p => (string)p["__id"] == id);
            if (part == null) return Error("Unknown part " + id, UnknownPart);
            var character = player.profile["character"];
            var parts = character["parts"].AsArray();
            var type = (string)_catalogue["partTypes"][(string)part["info"]];
            parts.Remove(parts.FirstOrDefault(p => (string)_catalogue["partTypes"][(string)p["info"]] == type));
            parts.Add(part.DeepClone());
            player.profile["name"] = name;
            character["name"] = name;
            player.tutorial = null;
            return new JsonObject { ["character"] = character.DeepClone() };
        }
    }
}
