using UnityEngine;

using Vellatix.Json;

namespace Vellatix.Duels
{
    public class GameServerHostInfo : DBItem
    {
        [SerializeField] string _host;
        [SerializeField] int _port = 80;
        [SerializeField] int _managementPort = 8008;
        
        /// <summary>
        /// Port 80 is left out of the URL; e.g. host "h", port 8080 gives "h:8080", port 80 gives "h".
        /// </summary>
        public string host { get { return _host + (_port != 80 ? ":" + _port : ""); } }
        public string managementHost { get { return _host + ":" + _managementPort; } }
    }
}
