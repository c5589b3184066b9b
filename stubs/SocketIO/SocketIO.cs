// Stand-in for the Unity SocketIO package (SocketIOComponent, SocketIOEvent, JSONObject): the socket.io protocol is
// left to the NuGet package SocketIOClient; its events are handed to the handlers on the main thread, in Update.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using UnityEngine;

namespace SocketIO {
    /// <summary>A JSON value, kept as its text.</summary>
    public class JSONObject {
        readonly string _json;

        public JSONObject(Dictionary<string, string> dict) {
            _json = JsonSerializer.Serialize(dict);
        }

        internal JSONObject(string json) {
            _json = json;
        }

        public override string ToString() {
            return _json;
        }
    }

    /// <summary>An event by name; data is null for the component's own "open", "close" and "error".</summary>
    public class SocketIOEvent {
        public string name { get; }
        public JSONObject data { get; }

        internal SocketIOEvent(string name, JSONObject data = null) {
            this.name = name;
            this.data = data;
        }

        public override string ToString() {
            return $"[SocketIOEvent: name={name}, data={data}]";
        }
    }

    /// <summary>
    /// One socket.io connection to url ("ws://host:port/path/?EIO=4&amp;transport=websocket&amp;..."; the other query
    /// parameters are sent along). Raises "open" once connected, "close" when the connection drops and "error" when
    /// it fails, besides the server's events.
    /// </summary>
    public class SocketIOComponent : MonoBehaviour {
        public string url;

        readonly Dictionary<string, List<Action<SocketIOEvent>>> _handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
        readonly ConcurrentQueue<SocketIOEvent> _received = new ConcurrentQueue<SocketIOEvent>();
        SocketIOClient.SocketIO _client;

        public bool IsConnected => _client != null && _client.Connected;

        /// <summary>Sets up a new client for url, dropping the one before.</summary>
        public void Init() {
            Close();
            var uri = new Uri(url);
            var options = new SocketIOClient.SocketIOOptions { Path = uri.AbsolutePath.TrimEnd('/'), Query = new NameValueCollection() };
            foreach (var pair in uri.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries)) {
                var (key, value) = (Uri.UnescapeDataString(pair.Split('=')[0]), Uri.UnescapeDataString(pair.Substring(pair.IndexOf('=') + 1)));
                if (key == "EIO") {
                    options.EIO = value == "3" ? SocketIOClient.Common.EngineIO.V3 : SocketIOClient.Common.EngineIO.V4;
                } else if (key == "transport") {
                    options.Transport = value == "websocket" ? SocketIOClient.Common.TransportProtocol.WebSocket : SocketIOClient.Common.TransportProtocol.Polling;
                } else {
                    options.Query[key] = value;
                }
            }
            var scheme = uri.Scheme == "wss" || uri.Scheme == "https" ? "https" : "http";
            _client = new SocketIOClient.SocketIO(new Uri($"{scheme}://{uri.Host}:{uri.Port}"), options);
            _client.OnConnected += (s, e) => _received.Enqueue(new SocketIOEvent("open"));
            _client.OnDisconnected += (s, reason) => _received.Enqueue(new SocketIOEvent("close"));
            _client.OnError += (s, error) => _received.Enqueue(new SocketIOEvent("error", new JSONObject(JsonSerializer.Serialize(error))));
            _client.OnAny((name, context) => {
                var args = JsonNode.Parse(context.RawText).AsArray();
                _received.Enqueue(new SocketIOEvent(name, args.Count > 1 ? new JSONObject(args[1]?.ToJsonString() ?? "null") : null));
                return Task.CompletedTask;
            });
        }

        public void On(string name, Action<SocketIOEvent> handler) {
            if (!_handlers.TryGetValue(name, out var list)) _handlers[name] = list = new List<Action<SocketIOEvent>>();
            list.Add(handler);
        }

        public void Connect() {
            var client = _client;
            client.ConnectAsync().ContinueWith(t => {
                if (t.IsFaulted) _received.Enqueue(new SocketIOEvent("error", new JSONObject(JsonSerializer.Serialize(t.Exception.GetBaseException().Message))));
            });
        }

        public void Emit(string name, JSONObject data) {
            _client.EmitAsync(name, new object[] { JsonNode.Parse(data.ToString()) });
        }

        void Close() {
            _client?.Dispose();
            _client = null;
        }

        void Update() {
            while (_received.TryDequeue(out var ev)) {
                if (_handlers.TryGetValue(ev.name, out var list)) {
                    foreach (var handler in list.ToArray()) handler(ev);
                }
            }
        }

        void OnDestroy() {
            Close();
        }
    }
}
