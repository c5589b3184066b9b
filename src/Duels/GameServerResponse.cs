/*
 * Wraps a server reply. Parsed replies carry their json and a busy flag and forward any "_u"
 * values to SyncController, while the static factories build replies that carry no json.
 */
using System.Collections;
using System.Collections.Generic;

using Vellatix.Json;

namespace Vellatix.Duels
{
    public class GameServerResponse
    {
        public bool isBusy;
        public bool isError;
        public bool isException;

        public GameServerException exception;

        public IDictionary<string, object> json;

        public GameServerResponse() 
        {
        }

        public GameServerResponse(IDictionary<string, object> json)
        {
            this.json = json;

            // Any "busy" key marks the reply busy, whatever its value.
            isBusy = json.ContainsKey("busy");
            
            // Updates under "_u" are applied only for non-busy replies and only when a
            // SyncController exists.
            if (!isBusy && !isError && !isException && json.ContainsKey("_u") && SyncController.instance != null)
                SyncController.instance.UpdateValues(JsonValuesUtils.GetChild<IDictionary<string, object>>(json, "_u"));
        }

        public static GameServerResponse CreateError(string error)
        {
            return new GameServerResponse() { isError = true, exception = new GameServerException(){ isError = true, text = error } };
        }

        public static GameServerResponse CreateException(IDictionary<string, object> json)
        {
            return new GameServerResponse() { isException = true, exception = new GameServerException() };
        }
    }
}
