/*
 * Builds the route and JSON body for one call to the game server, always stamping who is calling.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Vellatix.Duels
{
    public class GameServerRequest
    {
        public string command;
        public IDictionary<string, object> json;

        public GameServerRequest(string command) 
        {
            this.command = command; 

            json = new Dictionary<string, object>();

            // With a loaded profile only its id is sent; before that, the device identifiers and
            // app details are sent instead.
            if (App.instance.profile != null)
            {
                json.Add("id", App.instance.profile.id);
            }
            else
            {
                json.Add("ids", new string[]{ App.instance.profileIdentifier });
                json.Add("appBundle", Application.identifier);
                json.Add("appVersion", Application.version);
                json.Add("platform", Application.platform);
            }
        }

        public GameServerRequest(string command, IDictionary<string, object> json) 
        { 
            this.command = command;

            // AddOrSet replaces any id already in the caller's dictionary, which then becomes the
            // request body itself; App.instance.profile must be loaded here.
            json.AddOrSet("id", App.instance.profile.id);
            this.json = json;
        }
    }
}
