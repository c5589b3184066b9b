/*
 * Sends each game request as a JSON POST and routes the reply back. Post builds the web request
 * and starts the C_Post coroutine, which waits for it and turns transport and HTTP failures into
 * error responses. For other replies it parses the body, shows any server error, then calls the
 * caller's callback and the static OnResponse event.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using UnityEngine.Networking;

using Vellatix.Json;

namespace Vellatix.Duels
{
    public abstract class GameServerBase : MonoBehaviour, IDebuggable
    {
        public DebugSettings debugSettings;
        public GameServerHostInfo serverInfo;

        public static event System.Action<GameServerResponse> OnResponse;

        DebugSettings IDebuggable.debugSettings { get { return debugSettings; } }

        protected virtual void Post(GameServerRequest request, System.Action<GameServerResponse> response)
        {
            // The URL is the host plus the command, e.g. host "h:8080" and command "/crates/buy"
            // give "h:8080/crates/buy".
            var webRequest  = new UnityWebRequest(serverInfo.host + request.command, "POST");

            byte[] postBytes = System.Text.Encoding.UTF8.GetBytes(MiniJSON.jsonEncode(request.json));
            webRequest.uploadHandler = new UploadHandlerRaw(postBytes);
            webRequest.downloadHandler = new DownloadHandlerBuffer();
            webRequest.SetRequestHeader("Content-Type", "application/json");

            // The coroutine runs on this component, so deactivating or destroying its GameObject
            // stops it before any callback fires.
            StartCoroutine(C_Post(webRequest, response));
        }

        protected virtual IEnumerator C_Post(UnityWebRequest uwr, System.Action<GameServerResponse> response)
        {
            yield return uwr.Send();
            
            if (uwr.isNetworkError)
            {
                response.SafeInvoke(GameServerResponse.CreateError(uwr.error));
            }
            else if (uwr.responseCode >= 400)
            {
                // Any status of 400 or more, e.g. 404, passes the raw body text as the error,
                // unparsed.
                response.SafeInvoke(GameServerResponse.CreateError(uwr.downloadHandler.text));
            }
            else
            {
                Debug.Log(string.Format("request: {0}\r\nresponse: {1}", uwr.url, uwr.downloadHandler.Json()));
                // A body with an "error" key shows the error overlay here, yet still reaches the
                // callback below as a normal response.
                HandleError(uwr.downloadHandler.Json());

                var r = new GameServerResponse(uwr.downloadHandler.Json());
                response.SafeInvoke(r);

                // Only replies that get this far raise OnResponse; network and HTTP errors reach
                // just the caller's callback.
                OnResponse.SafeInvoke(r);
            }
        }

        private bool HandleError(IDictionary<string, object> response)
        {
            if (response.ContainsKey("error"))
            {             
                ServerErrors.ShowError(response);
                return true;
            }

            return false;
        }
    }
}
