/*
 * Base realtime message that decodes its timestamp from the "date" key; Decode is virtual so
 * subclasses can read more fields.
 */
namespace Vellatix.Duels
{
    using Json;
    using System;
    using System.Collections.Generic;

    // Data Transfer Object
    public class RealtimeEvent : IRealtimeEvent, IJsonDecoding
    {
        public DateTime date { get; private set; }

        public virtual void Decode(IDictionary<string, object> data)
        {
            date = data.GetDateTime("date");
        }
    }
}
