// Stand-in for the game's server: the routes, players and currencies, computed from the requests and catalogue.json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServerStandIn {
    public class Player {
        public string id;
        public List<string> ids;
        public JsonObject profile;
        // Null once the player has left the tutorial.
        public JsonObject tutorial;
        public Dictionary<string, Currency> currencies = new Dictionary<string, Currency>();
    }

    public class Currency {
        public int value;
        // When the next unit arrives; null while the currency does not regenerate or is full.
        public DateTime? nextAt;
    }

    public partial class Server {
        // ServerErrors.cs code table: 100 "General error".
        const int GeneralError = 100;
        // 150 "Insufficient keys", 500 "No active crate to open", 600 "Unknown part".
        const int InsufficientKeys = 150;
        const int NoActiveCrate = 500;
        const int UnknownPart = 600;

        readonly JsonObject _catalogue;
        readonly List<Player> _players = new List<Player>();
        readonly Dictionary<string, Func<Player, JsonObject, JsonObject>> _routes;

        public Server(JsonObject catalogue) {
            _catalogue = catalogue;
            _routes = new Dictionary<string, Func<Player, JsonObject, JsonObject>> {
                { "/general/login", (p, _) => Login(p) },
                { "/general/tutorial/complete", CompleteTutorial },
                { "/ranking/info", (p, _) => RankInfo(p) },
                { "/ranking/group", (p, _) => RankingGroup(p) },
                { "/battle/opponent", BattleOpponent },
                { "/battle/random", (p, _) => StartLootBattle(p, false) },
                { "/battle/loot", (p, _) => StartLootBattle(p, true) },
                { "/battle/ranked", StartRankedBattle },
                { "/battle/random/complete", CompleteLootBattle },
                { "/battle/ranked/complete", (p, _) => CompleteRankedBattle(p) },
                { "/crates/open", (p, _) => OpenCrate(p) },
                { "/crates/cancel", (p, _) => CancelCrate(p) },
                { "/crates/apply", ApplyCrate },
                { "/crates/buy", BuyCrate },
                { "/actions/replace", ReplaceAction },
                { "/actions/levelup", LevelUpAction },
                { "/actions/rearrange", RearrangeActions },
                { "/masteries/change", ChangeMasteries },
                { "/inventory/equip", Equip },
                { "/inventory/disassemble", Disassemble },
                { "/shop/buy", ShopBuy },
                { "/shop/verify", Verify },
                { "/clan", (p, _) => PlayerClan(p) },
                { "/clan/info", ClanInfo },
                { "/clans/join", JoinClan },
                { "/clans/create", CreateClan },
                { "/clan/write", WriteToClan },
                { "/clan/brag", Brag },
                { "/clan/leave", LeaveClan },
                { "/clan/exchange", TakeFromStorage },
                { "/profiles/details", PlayerDetails },
                { "/profiles/rename", Rename },
                { "/profiles/registerFacebook", RegisterFacebook },
            };
            SeedClans();
        }

        public static JsonObject Error(string msg, int code = GeneralError) {
            return new JsonObject { ["error"] = new JsonObject { ["code"] = code, ["msg"] = msg } };
        }

        public JsonObject Handle(string method, string path, JsonObject body) {
            if (method != "POST" || body == null) return Error("Expected a POST with a JSON object body");
            if (!_routes.TryGetValue(path, out var route)) return Error("Unknown route " + path);

            // Requests carry "id" once a profile is loaded, otherwise "ids" (GameServerRequest).
            var id = (string)body["id"];
            var ids = (body["ids"] as JsonArray)?.Select(i => i.ToString()).ToList();
            if (id == null && (ids == null || ids.Count == 0)) return Error("Missing id or ids");
            Player player;
            var created = false;
            lock (_players) {
                player = id != null ? _players.FirstOrDefault(p => p.id == id) : _players.FirstOrDefault(p => p.ids.Intersect(ids).Any());
                if (player == null && id == null && path == "/general/login") {
                    _players.Add(player = Create(ids));
                    created = true;
                }
            }
            if (player == null) return Error("Unknown player " + (id ?? string.Join(",", ids)));

            if (!Monitor.TryEnter(player)) return new JsonObject { ["busy"] = true };
            try {
                var changed = Regenerate(player) | created;
                var reply = route(player, body);
                if (changed) reply["_u"] = Currencies(player);
                return reply;
            } finally {
                Monitor.Exit(player);
            }
        }

        Player Create(List<string> ids) {
            var name = "Player" + (_players.Count + 1);
            var character = new JsonObject { ["name"] = name, ["parts"] = Parts(_catalogue["startParts"]) };
            var player = new Player { id = Guid.NewGuid().ToString("N"), ids = ids };
            player.profile = new JsonObject {
                ["_id"] = player.id,
                ["name"] = name,
                ["character"] = character,
                ["inventory"] = new JsonObject { ["parts"] = Parts(_catalogue["startInventory"]), ["capacity"] = _catalogue["inventoryCapacity"].DeepClone() },
                ["actions"] = _catalogue["actions"].DeepClone(),
                ["masteries"] = new JsonArray(_catalogue["masteries"].AsArray().Select(m => (JsonNode)new JsonObject { ["info"] = m.DeepClone(), ["points"] = 0 }).ToArray()),
                ["location"] = _catalogue["location"].DeepClone(),
                ["division"] = _catalogue["division"].DeepClone(),
                ["mmr"] = _catalogue["mmr"].DeepClone(),
                ["lootBattles"] = 0,
                ["_reward"] = _catalogue["startReward"].DeepClone(),
            };
            foreach (var c in _catalogue["currencies"].AsObject()) player.currencies[c.Key] = new Currency { value = (int)c.Value["start"] };

            if (_catalogue["tutorial"] is JsonObject tutorial) {
                player.tutorial = new JsonObject { ["index"] = 0 };
                var opponents = tutorial["opponents"].AsArray();
                for (var i = 0; i < TutorialBattles; i++) {
                    player.tutorial["battle" + (i + 1)] = TutorialBattle(player, new JsonObject { ["name"] = opponents[i]["name"].DeepClone(), ["parts"] = Parts(opponents[i]["parts"]) });
                }
                player.tutorial["partCrate"] = new JsonObject {
                    ["info"] = tutorial["partCrate"].DeepClone(),
                    ["rewards"] = new JsonArray(tutorial["crateParts"].AsArray().Select(p => (JsonNode)new JsonObject { ["type"] = "CharacterPart", ["reward"] = Part((string)p) }).ToArray()),
                    ["price"] = 0,
                    ["isOpen"] = false,
                };
            }
            return player;
        }

        JsonArray Parts(JsonNode names) {
            return new JsonArray(names.AsArray().Select(n => (JsonNode)Part((string)n)).ToArray());
        }

        // A new part of the named CharacterPartInfo, from its template in catalogue.json "parts".
        JsonObject Part(string info) {
            var part = _catalogue["parts"][info].DeepClone().AsObject();
            part["__id"] = Guid.NewGuid().ToString("N");
            part["info"] = info;
            return part;
        }

        // Adds the units that came due since the last request; true when a value changed.
        bool Regenerate(Player player) {
            var changed = false;
            var now = DateTime.UtcNow;
            foreach (var (name, c) in player.currencies) {
                var info = _catalogue["currencies"][name];
                var period = (int?)info["regenSeconds"] ?? 0;
                if (period <= 0) continue;
                var max = (int)info["max"];
                for (; c.nextAt <= now && c.value < max; c.nextAt = c.nextAt.Value.AddSeconds(period)) {
                    c.value++;
                    changed = true;
                }
                c.nextAt = c.value >= max ? null : c.nextAt ?? now.AddSeconds(period);
            }
            return changed;
        }

        // Takes price keys; false when the player has fewer. Regenerate starts the timer of a currency no longer full.
        bool TakeKeys(Player player, int price) {
            var keys = player.currencies["Key"];
            if (keys.value < price) return false;
            keys.value -= price;
            Regenerate(player);
            return true;
        }

        // "<Currency>@Value" for every currency (SyncController / CurrencyInfo), plus the key timer data for regenerating ones.
        JsonObject Currencies(Player player) {
            var json = new JsonObject();
            var now = DateTime.UtcNow;
            foreach (var (name, c) in player.currencies) {
                json[name + "@Value"] = c.value;
                var info = _catalogue["currencies"][name];
                if (info["regenSeconds"] == null) continue;
                json[name + "@Max"] = info["max"].DeepClone();
                json[name + "@Period"] = info["regenSeconds"].DeepClone();
                json[name + "@Current"] = now.ToString("o");
                json[name + "@Expired"] = (c.nextAt ?? now).ToString("o");
            }
            return json;
        }

        // The profile Profile.cs decodes (currency keys at its top level), the shop catalogue for ShopController.Init,
        // and the Tutorial while the player is in it.
        JsonObject Login(Player player) {
            var profile = player.profile.DeepClone().AsObject();
            foreach (var (key, value) in Currencies(player)) profile[key] = value.DeepClone();
            var reply = new JsonObject {
                ["profile"] = profile,
                ["shop"] = new JsonObject {
                    ["crates"] = _catalogue["crates"].DeepClone(),
                    ["inapps"] = _catalogue["inapps"].DeepClone(),
                    ["specialCrate"] = _catalogue["specialCrate"].DeepClone(),
                },
            };
            if (player.tutorial != null) reply["tutorial"] = player.tutorial.DeepClone();
            return reply;
        }

        // What RankingController.rankBase holds: the place among the players out of the tutorial, by mmr (-1 while inactive).
        JsonObject RankInfo(Player player) {
            var isActive = player.tutorial == null;
            var place = -1;
            if (isActive) {
                lock (_players) place = _players.Where(p => p.tutorial == null).OrderByDescending(p => (int)p.profile["mmr"]).ToList().IndexOf(player) + 1;
            }
            return new JsonObject {
                ["isActive"] = isActive,
                ["place"] = place,
                ["mmr"] = player.profile["mmr"].DeepClone(),
                ["division"] = player.profile["division"].DeepClone(),
            };
        }

        // Pays the unclaimed reward's price and rolls its crate.
        JsonObject OpenCrate(Player player) {
            if (player.profile["_reward"] is not JsonObject reward) return Error("No active crate to open", NoActiveCrate);
            var price = (int)reward["price"];
            if (!TakeKeys(player, price)) return Error("Insufficient keys", InsufficientKeys);
            player.profile.Remove("_reward");
            return Rolled(player, (string)reward["info"], price);
        }

        // Drops the unclaimed reward unopened.
        JsonObject CancelCrate(Player player) {
            if (!player.profile.Remove("_reward")) return Error("No active crate to open", NoActiveCrate);
            return new JsonObject();
        }

        // Puts the inventory part "partId" on the character; the character's part of the same type goes into the inventory.
        JsonObject ApplyCrate(Player player, JsonObject body) {
            var id = (string)body["partId"];
            var inventory = player.profile["inventory"]["parts"].AsArray();
            var part = inventory.FirstOrDefault(p => (string)p["__id"] == id);
            if (part == null) return Error("Unknown part " + id, UnknownPart);
            var parts = player.profile["character"]["parts"].AsArray();
            var type = (string)_catalogue["partTypes"][(string)part["info"]];
            var worn = parts.FirstOrDefault(p => (string)_catalogue["partTypes"][(string)p["info"]] == type);
            inventory.Remove(part);
            if (worn != null) {
                parts.Remove(worn);
                inventory.Add(worn);
            }
            parts.Add(part);
            return new JsonObject { ["part"] = part.DeepClone() };
        }

        // A shop crate for its key price; a special offer's "payload" does not change the price here.
        JsonObject BuyCrate(Player player, JsonObject body) {
            var info = (string)body["info"];
            var entry = ShopCrate(info);
            if (entry == null) return Error("Unknown crate " + info);
            var price = (int)entry["price"];
            if (!TakeKeys(player, price)) return Error("Insufficient keys", InsufficientKeys);
            return Rolled(player, info, price);
        }

        JsonNode ShopCrate(string info) {
            return _catalogue["crates"].AsArray().FirstOrDefault(c => (string)c["info"] == info);
        }

        // An opened crate of "amount" new parts (1 when not a shop or special crate), which also go into the inventory, with the keys left.
        // Each part: a random template, a rarity of the crate's rollingRarities (else any), a random quality,
        // the stat value scaled by the rarity's factor.
        JsonObject Rolled(Player player, string info, int price) {
            var entry = ShopCrate(info) ?? SpecialCrate(info);
            var rarities = entry?["rollingRarities"].AsArray().Select(r => (string)r).ToList() ?? _catalogue["rarities"].AsObject().Select(r => r.Key).ToList();
            var names = _catalogue["parts"].AsObject().Select(p => p.Key).ToList();
            var qualities = _catalogue["qualities"].AsArray();
            var rewards = new JsonArray();
            for (var i = 0; i < ((int?)entry?["amount"] ?? 1); i++) {
                var part = Part(names[Random.Shared.Next(names.Count)]);
                var rarity = rarities[Random.Shared.Next(rarities.Count)];
                part["rarity"] = rarity;
                part["quality"] = qualities[Random.Shared.Next(qualities.Count)].DeepClone();
                part["stat"]["value"] = (int)Math.Round((int)part["stat"]["value"] * (double)_catalogue["rarities"][rarity]);
                rewards.Add(new JsonObject { ["type"] = "CharacterPart", ["reward"] = part });
            }
            Claim(player, rewards);
            return new JsonObject {
                ["crate"] = new JsonObject { ["info"] = info, ["rewards"] = rewards, ["price"] = price, ["isOpen"] = true },
                ["_u"] = Currencies(player),
            };
        }
    }
}
