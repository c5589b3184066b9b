/*
 * Runs a callback once a time provider's countdown reaches zero. The constructor subscribes to the
 * provider's updateTime event and starts waiting immediately. Each update stops the pending wait
 * on the App singleton and starts a new one for the current time left, so only the latest wait can
 * fire.
 */
using System;
using System.Collections;

using UnityEngine;

namespace Vellatix.Duels
{
    public class TimerSync
    {
        private ITimeProvider _timeProvider;
        private Action _syncCallback;
        private IEnumerator _waitCoroutine;

        public TimerSync(ITimeProvider timeProvider, Action syncCallback)
        {
            _timeProvider = timeProvider;
            _syncCallback = syncCallback;

            timeProvider.updateTime += UpdateTime;

            UpdateTime(timeProvider);
        }

        public int secondsLeft
        {
            get
            {
                // Negative time left is clamped to 0.
                return _timeProvider.timeLeft >= 0 ? _timeProvider.timeLeft : 0;
            }
        }

        private void UpdateTime(ITimeProvider timeProvider)
        {
            if (_waitCoroutine != null)
                Singleton<App>.instance.StopCoroutine(_waitCoroutine);

            Singleton<App>.instance.StartCoroutine(_waitCoroutine = C_WaitSyncTimer());
        }

        private IEnumerator C_WaitSyncTimer()
        {
            // No wait is scheduled when no time is left, so an expired countdown never triggers
            // the callback on its own.
            if (secondsLeft > 0)
            {
                // WaitForSeconds uses scaled game time.
                yield return new WaitForSeconds(secondsLeft);
                _syncCallback();
            }
        }
    }
}
