/*
 * Shows server errors in the error overlay, taken either from a response's exception text or from
 * an "error" object in reply JSON, and returns whether anything was shown.
 */
using Vellatix.Json;

using System.Collections;
using System.Collections.Generic;

namespace Vellatix.Duels
{
    public static class ServerErrors
    {
        public static bool ShowError(GameServerResponse response)
        {
            if (response.exception != null)
            {
                GUIGame.instance.ShowErrorOverlay(response.exception.text);
                return true;
            }

            // Every error built by CreateError carries an exception, so json is read only for parsed
            // replies.
            return response.json.ContainsKey("error") && ShowError(response.json);
        }

        public static bool ShowError(IDictionary<string, object> json)
        {
            return ShowError(json, null);
        }

        /// <summary>
        /// Without an error the onOk callback runs at once and false is returned; otherwise onOk is
        /// handed to the overlay.
        /// </summary>
        public static bool ShowError(IDictionary<string, object> json, System.Action onOk)
        {
            if (!json.ContainsKey("error"))
            {
                onOk.SafeInvoke();
                return false;
            }

            IDictionary<string, object> error = json.GetChild<IDictionary<string, object>>("error");
            
            // A missing code reads as -1, which has no fixed text.
            int code = error.GetInt32("code", -1);

            // Fixed texts win over the server message, e.g. code 150 shows "Insufficient keys",
            // while code 700 shows the "msg" value.
            GUIGame.instance.ShowErrorOverlay(GetText(code) ?? error.GetString("msg"), onOk);

            return true;
        }

        private static string GetText(int code)
        {
            if (code == 100)
                return "General error";

            if (code == 150)
                return "Insufficient keys";

            if (code == 300)
                return "No active battle to complete";

            if (code == 500)
                return "No active crate to open";

            if (code == 400)
                return "Unknown SKU";

            if (code == 600)
                return "Unknown part";

            return null;
        }
    }    
}
