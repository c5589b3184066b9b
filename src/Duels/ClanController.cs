/*
 * Keeps the player's clan data current. Each login restarts a polling loop that requests the clan
 * from App and stores the answer. SetClan is the request callback: it clears the in-flight flag,
 * stores the clan and raises OnRefresh so listeners can read the new clan.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Vellatix.Duels
{
    public class ClanController : Singleton<ClanController>
    {
        private Clan _clan;

        /// <summary>
        /// Set from the request until SetClan runs. The loop skips a pass while it is set, so
        /// requests do not overlap.
        /// </summary>
        private bool _isRefreshing;
        private float _lastRefresh;

        /// <summary>
        /// Seconds between loop passes, set in the inspector.
        /// </summary>
        [SerializeField] private float _refreshRate = 999;

        public Clan clan => _clan;

        private void OnEnable()
        {
            App.OnLoginSuccess += OnLogin;
        }

        private void OnDisable()
        {
            App.OnLoginSuccess -= OnLogin;
        }

        private void OnLogin()
        {
            // Stops any loop left from an earlier login so that only one loop runs.
            StopAllCoroutines();
            Refresh();
            // The loop's first pass is skipped while that request is out.
            StartCoroutine(nameof(C_Refresh));
        }

        public static event Action OnRefresh;

        private void Refresh()
        {
            _isRefreshing = true;
            App.instance.GetClan(SetClan);
        }

        private void SetClan(Clan clan)
        {
            _isRefreshing = false;
            _clan = clan;
            _lastRefresh = Time.time;
            OnRefresh.SafeInvoke();
        }

        private IEnumerator C_Refresh()
        {
            while (true)
            {
                if (!_isRefreshing)
                {
                    Refresh();
                }
                yield return new WaitForSeconds(_refreshRate);
            }
        }

        protected override ClanController GetThis()
        {
            return this;
        }
    }
}
