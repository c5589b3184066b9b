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
        /// Runs one route and hands its reply on. A "busy" reply (the server was still on another request of the
        /// player, so it ran nothing) asks again a moment later; errors were shown by the server link, and what they
        /// were asked for stays as it was.
        /// </summary>
        private void Ask(Action<Action<GameServerResponse>> route, Action<GameServerResponse> apply)
        {
            route(response =>
            {
                if (response.isBusy)
                {
                    MonoBehaviourUtils.WaitTime(this, App.BusyRetryDelay, () => Ask(route, apply));
                }
                else if (!response.isError && !response.json.ContainsKey("error"))
                {
                    apply(response);
                }
            });
        }

        public void Refresh()
        {
            Ask(GameServer.instance.RankBase, response =>
            {
                rankBase = response.json.ToDecoding<RankBase>();
                OnRefresh.SafeInvoke();
            });
        }

        /// <summary>
        /// Asks for the player's ranking group and shows it, whose players can be fought; its changes are subscribed to.
        /// </summary>
        public void ShowRankingGroup()
        {
            Ask(GameServer.instance.RankingGroup, response =>
            {
                rankingGroup = response.json.GetDecoding<RankingGroup>("group");
                Realtime.instance.SubscribeForGroupChanges(rankingGroup.id);
                GUIGame.instance.ShowRankingGroup(rankingGroup);
            });
        }

        /// <summary>
        /// The shown group has changed on the server: it is asked for again and taken in place, so that whatever
        /// shows it shows its new ranks.
        /// </summary>
        private void RefreshGroup()
        {
            Ask(GameServer.instance.RankingGroup, response =>
            {
                rankingGroup.Decode(response.json.GetChild<IDictionary<string, object>>("group"));
                OnRefresh.SafeInvoke();
            });
        }
    }
}
