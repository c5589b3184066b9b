// Stand-in for the game's server: listens on http://127.0.0.1:<port>/ (first argument, default 8080) and answers POSTs with JSON.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServerStandIn {
    public static class Program {
        public static void Main(string[] args) {
            var port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            Listen(port);
            Console.WriteLine($"listening on http://127.0.0.1:{port}/");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Serves a new server's routes on the port until the listener is stopped.</summary>
        public static HttpListener Listen(int port) {
            var server = new Server((JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "catalogue.json"))));
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            new Thread(() => {
                while (listener.IsListening) {
                    HttpListenerContext context;
                    try {
                        context = listener.GetContext();
                    } catch (HttpListenerException) {
                        return;
                    }
                    // Requests run side by side, so a player's second request can meet the first one still running ("busy").
                    Task.Run(() => Reply(server, context));
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        static async Task Reply(Server server, HttpListenerContext context) {
            if (context.Request.IsWebSocketRequest) {
                await server.Accept(context);
                return;
            }
            JsonObject reply;
            try {
                var body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                reply = server.Handle(context.Request.HttpMethod, context.Request.Url.AbsolutePath, JsonNode.Parse(body) as JsonObject);
            } catch (Exception e) {
                // Unreadable bodies and wrongly shaped fields are invalid requests.
                reply = Server.Error(e.Message);
            }
            var bytes = Encoding.UTF8.GetBytes(reply.ToJsonString());
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
