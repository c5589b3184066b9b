// Stand-in for the Unity engine (UnityEngine.Networking): UnityWebRequest doing real HTTP with HttpClient, its upload and download handlers.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
namespace UnityEngine.Networking {
    public class UploadHandler {
        internal byte[] _data;
        public byte[] data => _data;
    }
    public sealed class UploadHandlerRaw : UploadHandler {
        public UploadHandlerRaw(byte[] data) { _data = data; }
    }
    public class DownloadHandler {
        internal byte[] _data;
        public byte[] data => _data;
        public string text => _data == null ? null : Encoding.UTF8.GetString(_data);
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation {
        public UnityWebRequest webRequest { get; internal set; }
    }

    /// <summary>Send() starts the request on HttpClient; its operation is done (polled from the main thread) once the
    /// reply has come. A transport failure sets isNetworkError and error (the exception's message). No proxy: the
    /// game server is on this machine.</summary>
    public class UnityWebRequest {
        /// <summary>
        /// HttpClient's default timeout of 100 seconds applies to every request and ends it as a
        /// network error, while a Unity request has no timeout until one is set.
        /// </summary>
        static readonly HttpClient _client = new HttpClient(new HttpClientHandler { UseProxy = false });
        readonly List<KeyValuePair<string, string>> _headers = new List<KeyValuePair<string, string>>();
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;
        public string error { get; private set; }

        public void SetRequestHeader(string name, string value) { _headers.Add(new KeyValuePair<string, string>(name, value)); }

        public UnityWebRequestAsyncOperation SendWebRequest() {
            var task = Run();
            return new UnityWebRequestAsyncOperation { webRequest = this, isDoneCheck = () => task.IsCompleted };
        }
        public UnityWebRequestAsyncOperation Send() { return SendWebRequest(); }

        async Task Run() {
            try {
                using var request = new HttpRequestMessage(new HttpMethod(method), url);
                if (uploadHandler != null) request.Content = new ByteArrayContent(uploadHandler.data);
                foreach (var h in _headers)
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using var reply = await _client.SendAsync(request);
                var body = await reply.Content.ReadAsByteArrayAsync();
                if (downloadHandler != null) downloadHandler._data = body;
                responseCode = (long)reply.StatusCode;
                if (isHttpError) error = "HTTP/1.1 " + responseCode + " " + reply.ReasonPhrase;
            } catch (Exception e) {
                isNetworkError = true;
                error = e.Message;
            }
        }
    }
}
