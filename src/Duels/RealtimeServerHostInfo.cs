namespace Vellatix.Duels
{
    using UnityEngine;

    public class RealtimeServerHostInfo : ScriptableObject
    {
        [SerializeField] string _host = default;

        [SerializeField] string _protocoll = "ws";

        [SerializeField] int _port = 8080;

        /// <summary>
        /// Must keep a '?' query, since Realtime appends "&amp;pid=".
        /// </summary>
        [SerializeField] string _params = "socket.io/?EIO=4&transport=websocket";

        public string connectionString
        {
            get
            {
                return string.Format("{0}://{1}:{2}/{3}", _protocoll, _host, _port, _params);
            }
        }
    }
}
