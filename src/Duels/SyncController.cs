/*
 * Singleton that passes server JSON to every currency in the DB. Init sets the currencies up
 * without raising any event, UpdateValues refreshes them and then raises Syncronized, and FireSync
 * raises the event alone.
 */
using System;
using System.Collections.Generic;

namespace Vellatix.Duels
{
    public class SyncController : Singleton<SyncController>
    {
        public static event Action Syncronized;

        protected override SyncController GetThis()
        {
            return this;
        }

        public void Init(IDictionary<string, object> json)
        {
            DB.GetItems<CurrencyInfo>().ForEach(i => i.Init(json));
        }

        public void UpdateValues(IDictionary<string, object> json)
        {
            DB.GetItems<CurrencyInfo>().ForEach(i => i.UpdateValues(json));
            // The event fires only after every currency has been updated.
            CommonUtils.SafeInvoke(Syncronized);
        }

        public void FireSync()
        {
            CommonUtils.SafeInvoke(Syncronized);
        }
    }
}
