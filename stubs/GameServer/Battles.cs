// Stand-in for the game's server: the battle and ranking routes. A battle is played out here, from the two characters'
// stats and the actions in their hands; the client only replays it. Rewards and MMR come with the battle and are the
// player's once it is completed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;

namespace GameServerStandIn {
    public partial class Server {
        // ServerErrors.cs: 300 "No active battle to complete".
        const int NoActiveBattle = 300;

        // What a player's battles keep between requests.
        class BattleState {
            // The loot opponent, until a battle against it is made.
            public JsonObject opponent;
            // The battle waiting for its completion: "loot" or "ranked".
            public JsonObject battle;
            public string kind;
            public string enemyId;
            public int winStreak;
            public int played;
            // The player's ranking group: {"_id", "bots": [{"id", "name", "mmr", "character"}]}.
            public JsonObject group;
        }

        readonly ConditionalWeakTable<Player, BattleState> _battleStates = new ConditionalWeakTable<Player, BattleState>();

        JsonNode Battles => _catalogue["battles"];

        // {"opponent": Character}: the opponent kept for the player, a new one when there is none or on reroll, named
        // otherwise than the one it replaces.
        JsonObject BattleOpponent(Player player, JsonObject body) {
            var state = _battleStates.GetOrCreateValue(player);
            var current = (string)state.opponent?["name"];
            if (state.opponent == null || (bool?)body["reroll"] == true) {
                do state.opponent = NewOpponent(player.profile["character"]); while ((string)state.opponent["name"] == current);
            }
            return new JsonObject { ["opponent"] = state.opponent.DeepClone() };
        }

        // A character of one random part of each part type, with a random name. Matched to a character, a part is no
        // stronger than that character's part of its type (when there is such a part).
        JsonObject NewOpponent(JsonNode match) {
            var random = Random.Shared;
            var names = Battles["opponentNames"].AsArray();
            var worn = match?["parts"].AsArray().ToDictionary(p => (string)_catalogue["partTypes"][(string)p["info"]], p => (int)p["stat"]["value"]);
            var parts = _catalogue["partTypes"].AsObject().GroupBy(p => (string)p.Value).Select(type => {
                var infos = type.Select(p => p.Key).ToList();
                if (worn != null && worn.TryGetValue(type.Key, out var max)) {
                    infos = infos.Where(i => (int)_catalogue["parts"][i]["stat"]["value"] <= max).DefaultIfEmpty(infos[0]).ToList();
                }
                return Part(infos[random.Next(infos.Count)]);
            }).ToArray();
            return new JsonObject { ["name"] = names[random.Next(names.Count)].DeepClone(), ["parts"] = new JsonArray(parts) };
        }

        // {"battle"} against the loot opponent; with loot, a won battle brings a part and, every few wins in a row, keys.
        JsonObject StartLootBattle(Player player, bool loot) {
            var state = _battleStates.GetOrCreateValue(player);
            var opponent = state.opponent ?? NewOpponent(player.profile["character"]);
            state.opponent = null;
            var battle = PlayBattle(player, state, opponent);
            var rewards = new JsonArray();
            if (loot && (int)battle["winner"] == 1) {
                var names = _catalogue["parts"].AsObject().Select(p => p.Key).ToList();
                rewards.Add(new JsonObject { ["type"] = "CharacterPart", ["reward"] = Part(names[Random.Shared.Next(names.Count)]) });
                var streak = Battles["winStreakKeys"];
                if ((state.winStreak + 1) % (int)streak["every"] == 0) rewards.Add(new JsonObject { ["type"] = "Key", ["reward"] = streak["amount"].DeepClone() });
            }
            battle["rewards"] = rewards;
            Pending(state, battle, "loot", null);
            return new JsonObject { ["battle"] = battle.DeepClone() };
        }

        // {"battle"} against a player of the ranking group, with the MMR it wins or loses.
        JsonObject StartRankedBattle(Player player, JsonObject body) {
            var state = _battleStates.GetOrCreateValue(player);
            var enemyId = (string)body["enemyId"];
            if (state.group == null || (string)state.group["_id"] != (string)body["groupId"]) return Error("Unknown ranking group " + body["groupId"]);
            var enemy = state.group["bots"].AsArray().FirstOrDefault(b => (string)b["id"] == enemyId);
            if (enemy == null) return Error("Unknown enemy " + enemyId);
            var battle = PlayBattle(player, state, enemy["character"].AsObject());
            var mmr = (int)player.profile["mmr"];
            var delta = (int)battle["winner"] == 1 ? (int)Battles["mmrWin"] : -Math.Min((int)Battles["mmrLoss"], mmr);
            battle["mmrDelta"] = delta;
            battle["mmrTotal"] = mmr + delta;
            Pending(state, battle, "ranked", enemyId);
            return new JsonObject { ["battle"] = battle.DeepClone() };
        }

        void Pending(BattleState state, JsonObject battle, string kind, string enemyId) {
            state.battle = battle;
            state.kind = kind;
            state.enemyId = enemyId;
            state.played++;
        }

        // The loot battle's rewards go to the player; a won one gives the loot crate, when asked for, as the unclaimed reward.
        // With none waiting, in the tutorial, its next battle is completed.
        JsonObject CompleteLootBattle(Player player, JsonObject body) {
            var state = _battleStates.GetOrCreateValue(player);
            if (state.kind != "loot") return player.tutorial != null ? CompleteTutorialBattle(player) : Error("No active battle to complete", NoActiveBattle);
            var battle = state.battle;
            state.battle = null;
            state.kind = null;
            var won = (int)battle["winner"] == 1;
            state.winStreak = won ? state.winStreak + 1 : 0;
            Claim(player, battle["rewards"].AsArray());
            var lootBattles = ((int?)player.profile["lootBattles"] ?? 0) + 1;
            player.profile["lootBattles"] = lootBattles;
            var reply = new JsonObject { ["profile"] = new JsonObject { ["lootBattles"] = lootBattles } };
            if (won && (bool?)body["lootCrate"] == true && player.profile["_reward"] == null) {
                player.profile["_reward"] = Battles["lootCrate"].DeepClone();
                reply["reward"] = Battles["lootCrate"].DeepClone();
            }
            reply["_u"] = Currencies(player);
            return reply;
        }

        // The MMR change is the player's; a win gives keys, and a new division its Relegation reward. The group's
        // realtime subscribers hear of the change.
        JsonObject CompleteRankedBattle(Player player) {
            var state = _battleStates.GetOrCreateValue(player);
            if (state.kind != "ranked") return Error("No active battle to complete", NoActiveBattle);
            var battle = state.battle;
            state.battle = null;
            state.kind = null;
            var total = (int)battle["mmrTotal"];
            player.profile["mmr"] = total;
            var enemy = state.group["bots"].AsArray().First(b => (string)b["id"] == state.enemyId);
            enemy["mmr"] = Math.Max(0, (int)enemy["mmr"] - (int)battle["mmrDelta"]);
            var rewards = new JsonArray();
            if ((int)battle["winner"] == 1) rewards.Add(new JsonObject { ["type"] = "Key", ["reward"] = Battles["rankedWinKeys"].DeepClone() });
            var division = (string)Battles["divisions"].AsArray().Last(d => (int)d["mmr"] <= total)["info"];
            if (division != (string)player.profile["division"]) {
                player.profile["division"] = division;
                rewards.Add(new JsonObject { ["type"] = "Relegation", ["reward"] = division });
            }
            Claim(player, rewards);
            GroupUpdated((string)state.group["_id"]);
            return new JsonObject { ["rewards"] = rewards, ["_u"] = Currencies(player) };
        }

        // Parts go into the inventory, keys onto the player's keys.
        void Claim(Player player, JsonArray rewards) {
            foreach (var reward in rewards) {
                if ((string)reward["type"] == "CharacterPart") player.profile["inventory"]["parts"].AsArray().Add(reward["reward"].DeepClone());
                if ((string)reward["type"] == "Key") player.currencies["Key"].value += (int)reward["reward"];
            }
        }

        // {"group": {"_id", "ranks": [{"id", "name", "mmr", "place", "character"}]}}: the player and the group's other
        // players (made once, around the player's MMR), the best first.
        JsonObject RankingGroup(Player player) {
            var state = _battleStates.GetOrCreateValue(player);
            if (state.group == null) {
                var bots = new JsonArray();
                var mmr = (int)player.profile["mmr"];
                var count = (int)Battles["rankedBots"];
                for (var i = 0; i < count; i++) {
                    var bot = NewOpponent(null);
                    bots.Add(new JsonObject { ["id"] = Guid.NewGuid().ToString("N"), ["name"] = bot["name"].DeepClone(), ["mmr"] = mmr + (i - count / 2) * 20, ["character"] = bot });
                }
                state.group = new JsonObject { ["_id"] = Guid.NewGuid().ToString("N"), ["bots"] = bots };
            }
            var ranks = state.group["bots"].AsArray().Select(b => b.DeepClone().AsObject())
                .Append(new JsonObject { ["id"] = player.id, ["name"] = player.profile["name"].DeepClone(), ["mmr"] = player.profile["mmr"].DeepClone(), ["character"] = player.profile["character"].DeepClone() })
                .OrderByDescending(r => (int)r["mmr"]).ToList();
            for (var i = 0; i < ranks.Count; i++) ranks[i]["place"] = i + 1;
            return new JsonObject { ["group"] = new JsonObject { ["_id"] = state.group["_id"].DeepClone(), ["ranks"] = new JsonArray(ranks.ToArray()) } };
        }

        // One side of a battle: its health and the actions of its hand, taken in turn.
        class Fighter {
            public Dictionary<string, int> stats;
            public int health, maxHealth;
            public List<JsonNode> hand;
            public int next;
            // The defensive actions taken: each only once a battle.
            public HashSet<JsonNode> used = new HashSet<JsonNode>();
        }

        Fighter NewFighter(JsonNode character, JsonNode actions) {
            var stats = character["parts"].AsArray().GroupBy(p => (string)p["stat"]["info"]).ToDictionary(g => g.Key, g => g.Sum(p => (int)p["stat"]["value"]));
            var health = (int)Battles["baseHealth"] + stats.GetValueOrDefault((string)Battles["healthStat"]);
            var hand = actions.AsArray().Where(a => ((int?)a["index"] ?? -1) >= 0).OrderBy(a => (int)a["index"]).ToList();
            return new Fighter { stats = stats, health = health, maxHealth = health, hand = hand };
        }

        // The player (1) and the opponent (2) take turns, the player first, until one has no health left or the turn
        // limit is reached (then the healthier one wins). An offensive action takes its stat times its multiplier of the
        // target's health: twice on a critical, half on a block, nothing on a dodge. A defensive one gives it back to its
        // user, up to full health, once a battle and only below half health; until then it is passed over.
        JsonObject PlayBattle(Player player, BattleState state, JsonObject opponent) {
            var random = new Random(Seed(player.id, state.played));
            var fighters = new[] { NewFighter(player.profile["character"], player.profile["actions"]), NewFighter(opponent, _catalogue["actions"]) };
            var rolls = Battles["rolls"].AsObject();
            var actions = new JsonArray();
            for (var turn = 0; fighters.All(f => f.health > 0) && turn < (int)Battles["maxTurns"]; turn++) {
                var actor = fighters[turn % 2];
                var target = fighters[1 - turn % 2];
                JsonNode action = null;
                for (var tries = 0; tries < actor.hand.Count && action == null; tries++) {
                    var next = actor.hand[actor.next++ % actor.hand.Count];
                    if (!IsDefensive(next) || actor.health * 2 < actor.maxHealth && actor.used.Add(next)) action = next;
                }
                if (action == null) continue;
                var defensive = IsDefensive(action);
                var value = (int)Math.Round(actor.stats.GetValueOrDefault((string)action["statInfo"]) * (double)action["multiplier"]);
                var result = "Success";
                if (defensive) {
                    value = Math.Min(value, actor.maxHealth - actor.health);
                    actor.health += value;
                } else {
                    var roll = random.Next(100);
                    foreach (var (name, chance) in rolls) {
                        if (roll < (int)chance) {
                            result = name;
                            break;
                        }
                        roll -= (int)chance;
                    }
                    value = result == "Dodge" ? 0 : result == "Block" ? value / 2 : result == "Critical" ? value * 2 : value;
                    value = Math.Min(value, target.health);
                    target.health -= value;
                }
                actions.Add(new JsonObject { ["info"] = action["info"].DeepClone(), ["player"] = turn % 2 + 1, ["result"] = result, ["hitCount"] = 0, ["value"] = value });
            }
            var winner = fighters[1].health <= 0 ? 1 : fighters[0].health <= 0 ? 2 : fighters[0].health >= fighters[1].health ? 1 : 2;
            return new JsonObject {
                ["location"] = player.profile["location"].DeepClone(),
                ["player1Character"] = player.profile["character"].DeepClone(),
                ["player2Character"] = opponent.DeepClone(),
                ["player1Health"] = fighters[0].maxHealth,
                ["player2Health"] = fighters[1].maxHealth,
                ["actions"] = actions,
                ["winner"] = winner,
            };
        }

        bool IsDefensive(JsonNode action) {
            return (string)Battles["actionTypes"][(string)action["info"]] == "Defensive";
        }

        // A seed that is the same in every run (string.GetHashCode is not).
        static int Seed(string text, int n) {
            unchecked {
                var hash = n;
                foreach (var c in text) hash = hash * 31 + c;
                return hash;
            }
        }
    }
}
