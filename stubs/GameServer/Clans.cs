// Stand-in for the game's server: the clan routes and player details, with the clans, their members, chat and storage
// in memory; chat lines, joins, leaves and brags are pushed to the clan's connected members over the realtime link.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn {
    public class Clan {
        public string id = Guid.NewGuid().ToString("N");
        public string name, badgeInfo, countryInfo;
        public List<(Player player, string role)> members = new List<(Player, string)>();
        // The chat lines ("msgs"), joins and leaves ("sysmsgs"), brags and stored parts, as the client reads them.
        public JsonArray msgs = new JsonArray(), sysmsgs = new JsonArray(), brags = new JsonArray(), storage = new JsonArray();
    }

    public partial class Server {
        // A code the client's table (ServerErrors.cs) lacks, so the client shows the message itself.
        const int ClanError = 700;

        readonly List<Clan> _clans = new List<Clan>();

        JsonNode ClanSettings(string key) {
            return _catalogue["clans"][key];
        }

        /// <summary>The catalogue's clans, each led by a player of its own and holding its stored parts.</summary>
        void SeedClans() {
            foreach (var seed in ClanSettings("seeds").AsArray()) {
                var leader = Create(new List<string> { "clan:" + seed["name"] });
                leader.profile["name"] = seed["leader"].DeepClone();
                leader.profile["character"]["name"] = seed["leader"].DeepClone();
                _players.Add(leader);
                var clan = new Clan { name = (string)seed["name"], badgeInfo = (string)seed["badgeInfo"], countryInfo = (string)seed["countryInfo"] };
                _clans.Add(clan);
                Join(clan, leader, "leader");
                foreach (var part in seed["storage"].AsArray()) {
                    clan.storage.Add(new JsonObject { ["author"] = seed["leader"].DeepClone(), ["date"] = Now(), ["part"] = Part((string)part) });
                }
            }
        }

        static string Now() {
            return DateTime.UtcNow.ToString("o");
        }

        Clan ClanOf(Player player) {
            lock (_clans) return _clans.FirstOrDefault(c => c.members.Any(m => m.player == player));
        }

        Clan ClanById(JsonObject body) {
            lock (_clans) return _clans.FirstOrDefault(c => c.id == (string)body["clanId"]);
        }

        JsonObject BaseClan(Clan clan) {
            return new JsonObject {
                ["_id"] = clan.id,
                ["name"] = clan.name,
                ["badgeInfo"] = clan.badgeInfo,
                ["countryInfo"] = clan.countryInfo,
                ["currentMembers"] = clan.members.Count,
                ["maxMembers"] = ClanSettings("maxMembers").DeepClone(),
                ["exp"] = 0,
                ["lvl"] = 1,
                ["expToNextLvl"] = ClanSettings("expToNextLvl").DeepClone(),
            };
        }

        JsonObject ClanJson(Clan clan) {
            lock (_clans) {
                var json = BaseClan(clan);
                json["members"] = new JsonArray(clan.members.Select(m => (JsonNode)new JsonObject { ["id"] = m.player.id, ["name"] = m.player.profile["name"].DeepClone(), ["role"] = m.role }).ToArray());
                json["msgs"] = clan.msgs.DeepClone();
                json["sysmsgs"] = clan.sysmsgs.DeepClone();
                json["brags"] = clan.brags.DeepClone();
                json["storage"] = clan.storage.DeepClone();
                json["membersOnline"] = clan.members.Count(m => IsOnline(m.player));
                return new JsonObject { ["clan"] = json };
            }
        }

        /// <summary>The player's clan, or while in none the clans with room to join.</summary>
        JsonObject PlayerClan(Player player) {
            var clan = ClanOf(player);
            if (clan != null) return ClanJson(clan);
            lock (_clans) {
                var open = _clans.Where(c => c.members.Count < (int)ClanSettings("maxMembers"));
                return new JsonObject { ["clans"] = new JsonArray(open.Select(c => (JsonNode)BaseClan(c)).ToArray()) };
            }
        }

        JsonObject ClanInfo(Player player, JsonObject body) {
            var clan = ClanById(body);
            return clan == null ? Error("Unknown clan", ClanError) : ClanJson(clan);
        }

        JsonObject JoinClan(Player player, JsonObject body) {
            var clan = ClanById(body);
            if (clan == null) return Error("Unknown clan", ClanError);
            lock (_clans) {
                if (ClanOf(player) != null) return Error("Already in a clan", ClanError);
                if (clan.members.Count >= (int)ClanSettings("maxMembers")) return Error("The clan is full", ClanError);
                Join(clan, player, "member");
            }
            return ClanJson(clan);
        }

        JsonObject CreateClan(Player player, JsonObject body) {
            var name = ((string)body["name"])?.Trim();
            if (string.IsNullOrEmpty(name)) return Error("A clan needs a name", ClanError);
            var clan = new Clan { name = name, badgeInfo = (string)body["badgeInfo"], countryInfo = (string)body["countryInfo"] };
            lock (_clans) {
                if (ClanOf(player) != null) return Error("Already in a clan", ClanError);
                if (_clans.Any(c => c.name.Equals(name, StringComparison.OrdinalIgnoreCase))) return Error("The clan name " + name + " is taken", ClanError);
                _clans.Add(clan);
                Join(clan, player, "leader");
            }
            return ClanJson(clan);
        }

        /// <summary>The other members hear the join, and "online" when the player is connected.</summary>
        void Join(Clan clan, Player player, string role) {
            lock (_clans) clan.members.Add((player, role));
            Said(clan, clan.sysmsgs, "sysmsg", new JsonObject { ["date"] = Now(), ["id"] = player.id, ["name"] = player.profile["name"].DeepClone(), ["join"] = true }, player);
            if (IsOnline(player)) Push(clan, "online", null, player);
        }

        /// <summary>The last member to leave ends the clan.</summary>
        JsonObject LeaveClan(Player player, JsonObject body) {
            var clan = ClanOf(player);
            if (clan == null || clan.id != (string)body["clanId"]) return Error("Not in this clan", ClanError);
            lock (_clans) {
                clan.members.RemoveAll(m => m.player == player);
                if (clan.members.Count == 0) _clans.Remove(clan);
            }
            Said(clan, clan.sysmsgs, "sysmsg", new JsonObject { ["date"] = Now(), ["id"] = player.id, ["name"] = player.profile["name"].DeepClone(), ["join"] = false });
            if (IsOnline(player)) Push(clan, "offline", null);
            return new JsonObject();
        }

        /// <summary>A chat line; it reaches the writer too only over the realtime link.</summary>
        JsonObject WriteToClan(Player player, JsonObject body) {
            var clan = ClanOf(player);
            if (clan == null) return Error("Not in a clan", ClanError);
            var text = (string)body["msg"];
            if (string.IsNullOrWhiteSpace(text)) return Error("An empty message is not sent", ClanError);
            var message = Said(player, clan);
            message["msg"] = text;
            Said(clan, clan.msgs, "msg", message);
            return new JsonObject();
        }

        /// <summary>Shows the clan a part of the player's character or inventory.</summary>
        JsonObject Brag(Player player, JsonObject body) {
            var clan = ClanOf(player);
            if (clan == null) return Error("Not in a clan", ClanError);
            var id = (string)body["partId"];
            var part = player.profile["character"]["parts"].AsArray().Concat(player.profile["inventory"]["parts"].AsArray()).FirstOrDefault(p => (string)p["__id"] == id);
            if (part == null) return Error("Unknown part " + id, UnknownPart);
            var message = Said(player, clan);
            message["part"] = part.DeepClone();
            Said(clan, clan.brags, "brag", message);
            return new JsonObject();
        }

        /// <summary>A chat entry by the player: date, author's id, name and role.</summary>
        JsonObject Said(Player player, Clan clan) {
            lock (_clans) return new JsonObject { ["date"] = Now(), ["id"] = player.id, ["author"] = player.profile["name"].DeepClone(), ["role"] = clan.members.First(m => m.player == player).role };
        }

        /// <summary>Keeps the entry in the clan's stream and pushes it to the connected members (but the one left out).</summary>
        void Said(Clan clan, JsonArray stream, string name, JsonObject entry, Player except = null) {
            lock (_clans) stream.Add(entry);
            Push(clan, name, entry, except);
        }

        /// <summary>Takes a stored part into the player's inventory.</summary>
        JsonObject TakeFromStorage(Player player, JsonObject body) {
            var clan = ClanOf(player);
            if (clan == null) return Error("Not in a clan", ClanError);
            var id = (string)body["partId"];
            JsonNode part;
            lock (_clans) {
                var stored = clan.storage.FirstOrDefault(s => (string)s["part"]["__id"] == id);
                if (stored == null) return Error("Unknown part " + id, UnknownPart);
                clan.storage.Remove(stored);
                part = stored["part"].DeepClone();
            }
            player.profile["inventory"]["parts"].AsArray().Add(part.DeepClone());
            var reply = ClanJson(clan);
            reply["part"] = part;
            return reply;
        }

        JsonObject PlayerDetails(Player player, JsonObject body) {
            var id = (string)body["playerId"];
            Player other;
            lock (_players) other = _players.FirstOrDefault(p => p.id == id);
            if (other == null) return Error("Unknown player " + id, ClanError);
            return new JsonObject { ["player"] = new JsonObject { ["_id"] = other.id, ["name"] = other.profile["name"].DeepClone(), ["character"] = other.profile["character"].DeepClone() } };
        }
    }
}
