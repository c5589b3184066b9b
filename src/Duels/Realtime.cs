/*
 * Keeps a Socket.IO connection to the realtime server for the logged-in player and turns its
 * events into static C# events. Connect runs on each login success while the object is enabled. It
 * builds the URL from the server host info plus the profile id, registers the handlers and opens
 * the socket. Outgoing messages go through Emit, which queues them until the connection is both
 * connected and opened, and OnConnectionOpen flushes that queue in order. Chat, join/leave and
 * brag payloads are decoded into message objects and raised on their own event and on OnMsg, while
 * online and offline events report a change of +1 or -1.
 */
namespace Vellatix.Duels
{
    using System;
    using System.Collections.Generic;
    using Json;
    using SocketIO;
    using UnityEngine;

    public class Realtime : Singleton<Realtime>
    {
        [SerializeField]
        private RealtimeServerHostInfo serverInfo;

        public static event Action<RealtimeEvent> OnMsg;

        public static event Action<ChatPlayerMessage> OnClanMsg;

        public static event Action<ChatJoinLeaveMessage> OnClanJoinLeave;

        public static event Action<ChatPartMessage> OnClanBrag;

        public static event Action<int> OnOnlineAmountChanged;

        public static event Action OnGroupUpdated;

        public static event Action OnConnectionStateChanged;

        /// <summary>
        /// Re-fetches the component on every read, and adds one if it is missing, but only when
        /// serverInfo is set; without serverInfo it returns the current _sio, which may be null.
        /// </summary>
        public SocketIOComponent sio
        {
            get
            {
                if (serverInfo != null)
                {
                    _sio =
                    GetComponent<SocketIOComponent>();
                    if (_sio == null)
                    {
                        _sio = gameObject.AddComponent<SocketIOComponent>();
                    }
                }
                
                return _sio;
            }
        }

        void Start()
        {
            // Reading sio here creates the socket component at startup when serverInfo is set.
            Debug.Log("Socked io init: " + sio);
        }

        void OnEnable()
        {
            App.OnLoginSuccess += Connect;
        }

        void OnDisable()
        {
            App.OnLoginSuccess -= Connect;
        }

        /// <summary>
        /// Set by the open event and cleared by the close event; isConnected needs both this flag
        /// and the socket's own connected flag.
        /// </summary>
        private bool isOpen = false;

        private struct EmitCommand
        {
            public string name;                                          
            public JSONObject data;
        }

        private void Emit(EmitCommand command)
        {
            Emit(command.name, command.data);
        }

        /// <summary>
        /// A queued command keeps its name and data and is sent later in enqueue order; nothing is
        /// dropped while waiting.
        /// </summary>
        private void Emit(string name, JSONObject data)
        {
            if (isConnected)
            {
                _sio.Emit(name, data);
            }
            else
            {
                Debug.Log("SIO:Deffered:" + name);
                _deferredEmits.Enqueue(new EmitCommand() {name = name, data = data});
            }
        }

        Queue<EmitCommand> _deferredEmits = new Queue<EmitCommand>();
        SocketIOComponent _sio;

        public void Connect()
        {
            sio.url = serverInfo.connectionString + "&pid=" + Singleton<App>.instance.profile.id;
            sio.Init();

            sio.On("open", OnConnectionOpen);
            sio.On("close", OnConnectionClose);
            // Errors leave isOpen unchanged; they only tell listeners to read the state again.
            sio.On("error", OnConnectionStateChange);
            sio.On("msg", OnClanMsgHandler);
            sio.On("sysmsg", OnClanJoinLeaveHandler);
            sio.On("brag", OnClanBragHandler);
            sio.On("online", OnClanMemberOnline);
            sio.On("offline", OnClanMemberOffline);
            sio.On("gupdate", OnGroupUpdate);

            sio.Connect();
        }

        public bool isConnected
        {
            get
            {
                if (_sio != null)
                {
                    return _sio.IsConnected && isOpen;
                }
                else
                {
                    return false;
                }
            }
        }

        protected override Realtime GetThis()
        {
            return this;
        }

        public void SubscribeForGroupChanges(string gid)
        {
            var dict = new Dictionary<string, string>();
            dict["gid"] = gid;
            Debug.Log("SIO:Subscribe for group : " + gid);
            Emit("joinGroup", new JSONObject(dict));
        }

        void OnConnectionOpen(SocketIOEvent ev)
        {
            Debug.Log("SIO:" + ev.ToString());
            isOpen = true;
            if (_deferredEmits.Count > 0)
            {
                // The count is taken before the loop. If the socket still reports not connected,
                // re-queued commands are not dequeued again in this pass, and the loop still ends.
                for (var count = _deferredEmits.Count; count != 0; count--)
                {
                    Emit(_deferredEmits.Dequeue());
                }
            }

            CommonUtils.SafeInvoke(OnConnectionStateChanged);
        }

        void OnConnectionClose(SocketIOEvent ev)
        {
            Debug.Log("SIO:" + ev.ToString());
            isOpen = false;
            CommonUtils.SafeInvoke(OnConnectionStateChanged);
        }

        void OnConnectionStateChange(SocketIOEvent ev)
        {
            Debug.Log("SIO:" + ev.ToString()); 
            CommonUtils.SafeInvoke(OnConnectionStateChanged);
        }

        void OnClanMsgHandler(SocketIOEvent ev)
        {
            var node = MiniJSON.jsonDecode(ev.data.ToString());
            // The cast yields null when the payload is not a JSON object.
            var e = WheelchairUtils.CreateDecoding<ChatPlayerMessage>(node as IDictionary<string, object>);
            CommonUtils.SafeInvoke(OnClanMsg, e); 
            CommonUtils.SafeInvoke(OnMsg, e);
        }

        void OnClanJoinLeaveHandler(SocketIOEvent ev)
        {
            var node = MiniJSON.jsonDecode(ev.data.ToString());
            var e = WheelchairUtils.CreateDecoding<ChatJoinLeaveMessage>(node as IDictionary<string, object>);
            CommonUtils.SafeInvoke(OnClanJoinLeave, e);
            CommonUtils.SafeInvoke(OnMsg, e);
        }

        void OnClanBragHandler(SocketIOEvent ev)
        {
            var node = MiniJSON.jsonDecode(ev.data.ToString());
            var e = WheelchairUtils.CreateDecoding<ChatPartMessage>(node as IDictionary<string, object>);
            CommonUtils.SafeInvoke(OnClanBrag, e);
            CommonUtils.SafeInvoke(OnMsg, e);
        }

        void OnClanMemberOnline(SocketIOEvent ev)
        {
            // Sends a change of +1 rather than a total, so any running count is up to the
            // listeners.
            CommonUtils.SafeInvoke(OnOnlineAmountChanged, 1);
        }

        void OnClanMemberOffline(SocketIOEvent ev)
        {
            CommonUtils.SafeInvoke(OnOnlineAmountChanged, -1);
        }

        void OnGroupUpdate(SocketIOEvent ev)
        {
            Debug.Log("SIO:" + ev.ToString());
            CommonUtils.SafeInvoke(OnGroupUpdated);
        }
    }
}
