// Stand-in for the game's server: the routes of the player's profile settings, the character's name and the Facebook
// account linked to the player.
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn {
    public partial class Server {
        // A code with no text in ServerErrors.cs, so the game shows the message.
        const int ProfileError = 900;

        // "name", trimmed, becomes the player's and the character's name; the reply holds the character.
        JsonObject Rename(Player player, JsonObject body) {
            var name = ((string)body["name"])?.Trim();
            if (string.IsNullOrEmpty(name)) return Error("A name cannot be empty", ProfileError);
            player.profile["name"] = name;
            player.profile["character"]["name"] = name;
            return new JsonObject { ["character"] = player.profile["character"].DeepClone() };
        }

        // Links the Facebook account "facebookId" (registered under "name") to the player; an account links to one player.
        JsonObject RegisterFacebook(Player player, JsonObject body) {
            var facebookId = (string)body["facebookId"];
            if (string.IsNullOrEmpty(facebookId)) return Error("Missing facebookId", ProfileError);
            lock (_players) {
                if (_players.Any(p => p != player && (string)p.profile["facebookId"] == facebookId)) return Error("This Facebook account belongs to another player", ProfileError);
                player.profile["facebookId"] = facebookId;
                player.profile["facebookName"] = body["name"]?.DeepClone();
            }
            return new JsonObject { ["facebookId"] = facebookId };
        }
    }
}
