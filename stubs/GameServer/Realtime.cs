// Stand-in for the game's realtime (socket.io) server: the engine.io v4 / socket.io v5 packets a socket.io client needs
// over a WebSocket on the game server's own port (open, connect, events both ways, ping/pong, disconnect); a ranking group's
// changes ("gupdate") go to the links that joined it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace GameServerStandIn {
    /// <summary>One client's socket.io link, of the player named by the "pid" query parameter.</summary>
    public class Connection {
        public Player player;
        public WebSocket socket;
        public readonly SemaphoreSlim sending = new SemaphoreSlim(1);
        public bool ponged = true;
        // The ranking groups the client has joined ("joinGroup" {gid}), whose changes it hears ("gupdate").
        public readonly HashSet<string> groups = new HashSet<string>();
    }

    public partial class Server {
        const int PingInterval = 25000, PingTimeout = 20000;

        // Clients joined to the default namespace.
        readonly List<Connection> _connections = new List<Connection>();

        /// <summary>Runs a WebSocket request on /socket.io/ until the link closes.</summary>
        public async Task Accept(HttpListenerContext context) {
            var query = context.Request.QueryString;
            if (context.Request.Url.AbsolutePath.TrimEnd('/') != "/socket.io" || query["EIO"] != "4") {
                context.Response.StatusCode = 400;
                context.Response.Close();
                return;
            }
            Player player;
            lock (_players) player = _players.FirstOrDefault(p => p.id == query["pid"]);
            var connection = new Connection { player = player, socket = (await context.AcceptWebSocketAsync(null)).WebSocket };
            var sid = Guid.NewGuid().ToString("N");
            await Send(connection, "0" + new JsonObject { ["sid"] = sid, ["upgrades"] = new JsonArray(), ["pingInterval"] = PingInterval, ["pingTimeout"] = PingTimeout, ["maxPayload"] = 1000000 }.ToJsonString());
            using var stop = new CancellationTokenSource();
            _ = Ping(connection, stop.Token);
            try {
                string packet;
                while ((packet = await Receive(connection.socket)) != null) {
                    if (packet == "3") {
                        connection.ponged = true;
                    } else if (packet.StartsWith("40")) {
                        if (player == null) {
                            await Send(connection, "44" + new JsonObject { ["message"] = "Unknown player " + query["pid"] }.ToJsonString());
                            continue;
                        }
                        await Send(connection, "40" + new JsonObject { ["sid"] = sid }.ToJsonString());
                        Online(connection, true);
                    } else if (packet == "41") {
                        // The client leaves the namespace, then closes the WebSocket itself.
                        Online(connection, false);
                    } else if (packet == "1") {
                        break;
                    } else if (packet.StartsWith("42")) {
                        var args = JsonNode.Parse(packet.Substring(packet.IndexOf('['))).AsArray();
                        Console.WriteLine($"realtime: {player?.id} sent {args[0]}");
                        if ((string)args[0] == "joinGroup" && (string)args[1]?["gid"] is string gid) {
                            lock (connection.groups) connection.groups.Add(gid);
                        }
                    }
                }
            } catch (WebSocketException) {
            } finally {
                stop.Cancel();
                Online(connection, false);
                connection.socket.Dispose();
            }
        }

        /// <summary>Adds or drops a connected link; the player's clan hears "online" as the player's first link opens
        /// and "offline" as the last one goes.</summary>
        void Online(Connection connection, bool online) {
            bool first;
            lock (_connections) {
                if (online == _connections.Contains(connection)) return;
                if (online) _connections.Add(connection); else _connections.Remove(connection);
                first = _connections.Count(c => c.player == connection.player) == (online ? 1 : 0);
            }
            var clan = ClanOf(connection.player);
            if (first && clan != null) Push(clan, online ? "online" : "offline", null, connection.player);
        }

        bool IsOnline(Player player) {
            lock (_connections) return _connections.Any(c => c.player == player);
        }

        /// <summary>Sends the event to the connected links of the clan's members, but the one left out.</summary>
        void Push(Clan clan, string name, JsonNode data, Player except = null) {
            Player[] players;
            lock (_clans) players = clan.members.Select(m => m.player).ToArray();
            Connection[] targets;
            lock (_connections) targets = _connections.Where(c => c.player != except && players.Contains(c.player)).ToArray();
            var packet = "42" + (data == null ? new JsonArray(name) : new JsonArray(name, data.DeepClone())).ToJsonString();
            foreach (var connection in targets) _ = Send(connection, packet);
        }

        /// <summary>Tells the links that joined the ranking group that it has changed ("gupdate" {gid}).</summary>
        void GroupUpdated(string gid) {
            Connection[] targets;
            lock (_connections) targets = _connections.Where(c => { lock (c.groups) return c.groups.Contains(gid); }).ToArray();
            var packet = "42" + new JsonArray("gupdate", new JsonObject { ["gid"] = gid }).ToJsonString();
            foreach (var connection in targets) _ = Send(connection, packet);
        }

        static async Task Send(Connection connection, string packet) {
            await connection.sending.WaitAsync();
            try {
                await connection.socket.SendAsync(Encoding.UTF8.GetBytes(packet), WebSocketMessageType.Text, true, CancellationToken.None);
            } catch (Exception e) when (e is WebSocketException || e is ObjectDisposedException) {
            } finally {
                connection.sending.Release();
            }
        }

        /// <summary>The next text packet; null once the link closes.</summary>
        static async Task<string> Receive(WebSocket socket) {
            var buffer = new byte[4096];
            var message = new MemoryStream();
            while (true) {
                var result = await socket.ReceiveAsync(buffer, CancellationToken.None);
                if (result.MessageType == WebSocketMessageType.Close) {
                    await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
                    return null;
                }
                message.Write(buffer, 0, result.Count);
                if (result.EndOfMessage) return Encoding.UTF8.GetString(message.ToArray());
            }
        }

        /// <summary>Pings every PingInterval; a link that has not answered the last ping within PingTimeout is closed.</summary>
        static async Task Ping(Connection connection, CancellationToken stop) {
            try {
                while (true) {
                    await Task.Delay(PingInterval, stop);
                    connection.ponged = false;
                    await Send(connection, "2");
                    await Task.Delay(PingTimeout, stop);
                    if (!connection.ponged) {
                        connection.socket.Abort();
                        return;
                    }
                }
            } catch (TaskCanceledException) {
            }
        }
    }
}
