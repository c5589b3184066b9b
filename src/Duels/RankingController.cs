using System;
using Vellatix.Json;

namespace Vellatix.Duels
{
    /// <summary>
    /// Keeps the player's rank from the game server, asked for at every login.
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
        }

        private void OnDisable()
        {
            App.OnLoginSuccess -= Refresh;
        }

        public void Refresh()
        {
            GameServer.instance.RankBase(response =>
            {
                // Errors were shown by the server link; the rank stays as it was.
                if (!response.isError && !response.json.ContainsKey("error"))
                {
                    rankBase = response.json.ToDecoding<RankBase>();
                    OnRefresh.SafeInvoke();
                }
            });
        }

        /// <summary>
        /// Asks for the player's ranking group and shows it, whose players can be fought.
        /// </summary>
        public void ShowRankingGroup()
        {
            GameServer.instance.RankingGroup(response =>
            {
                if (!response.isError && !response.json.ContainsKey("error"))
                {
                    rankingGroup = response.json.GetDecoding<RankingGroup>("group");
                    GUIGame.instance.ShowRankingGroup(rankingGroup);
                }
            });
        }
    }
}
