using System;
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Duels
{
    /// <summary>
    /// Keeps the player's rank from the game server, asked for at every login, and the ranking group once shown,
    /// asked for again as the realtime server tells of its changes.
    /// </summary>
    public class RankingController : Singleton<RankingController>
    {
        public static event Action OnRefresh;

        /// <summary>
        /// Null until the first reply has come.
        /// </summary>
        public RankBase rankBase { get; private set; }

        /// <summary>
        /// The player's ranking group; null until it has been shown.
        /// </summary>
        public RankingGroup rankingGroup { get; private set; }

        protected override RankingController GetThis()
        {
            return this;
        }

        private void OnEnable()
        {
            App.OnLoginSuccess += Refresh;
            Realtime.OnGroupUpdated += RefreshGroup;
        }

        private void OnDisable()
        {
            App.OnLoginSuccess -= Refresh;
            Realtime.OnGroupUpdated -= RefreshGroup;
        }

        /// <summary>
        /// Errors were shown by the server link; what they were asked for stays as it was.
        /// </summary>
        private static bool IsReply(GameServerResponse response)
        {
            return !response.isError && !response.json.ContainsKey("error");
        }

        public void Refresh()
        {
            GameServer.instance.RankBase(response =>
            {
                if (IsReply(response))
                {
                    rankBase = response.json.ToDecoding<RankBase>();
                    OnRefresh.SafeInvoke();
                }
            });
        }

        /// <summary>
        /// Asks for the player's ranking group and shows it, whose players can be fought; its changes are subscribed to.
        /// </summary>
        public void ShowRankingGroup()
        {
            GameServer.instance.RankingGroup(response =>
            {
                if (IsReply(response))
                {
                    rankingGroup = response.json.GetDecoding<RankingGroup>("group");
                    Realtime.instance.SubscribeForGroupChanges(rankingGroup.id);
                    GUIGame.instance.ShowRankingGroup(rankingGroup);
                }
            });
        }

        /// <summary>
        /// The shown group has changed on the server: it is asked for again and taken in place, so that whatever
        /// shows it shows its new ranks.
        /// </summary>
        private void RefreshGroup()
        {
            GameServer.instance.RankingGroup(response =>
            {
                if (IsReply(response) && !response.isBusy)
                {
                    rankingGroup.Decode(response.json.GetChild<IDictionary<string, object>>("group"));
                    OnRefresh.SafeInvoke();
                }
            });
        }
    }
}
