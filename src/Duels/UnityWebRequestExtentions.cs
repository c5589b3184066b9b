/*
 * Parses a download body as JSON; the body must be a JSON object, as the result is cast to a
 * dictionary.
 */
using System.Collections;
using System.Collections.Generic;

using Vellatix.Json;

using UnityEngine.Networking;

namespace Vellatix.Duels
{
    public static class UnityWebRequestExtentions
    {
        public static IDictionary<string, object> Json(this DownloadHandler downloadHandler)
        {
            return (IDictionary<string, object>)MiniJSON.Deserialize(downloadHandler.text);
        }
    }
}
