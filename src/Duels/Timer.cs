/*
 * Counts down to an expiry time. It corrects for the offset between the given current time and the
 * local UTC clock, which is measured once at construction.
 */
using System;

namespace Vellatix.Duels
{
    public class Timer
    {
        private DateTime current;
        private DateTime expired;
        private int deltaSeconds;

        public Timer(DateTime current, DateTime expired)
        {
            this.current = current;
            this.expired = expired;
            // The offset is the given current time minus local UTC now, in whole seconds. For
            // example, a current time 10 s ahead of local now gives 10.
            deltaSeconds = (int) (current - DateTime.UtcNow).TotalSeconds;
        }

        public int secondsLeft
        {
            get
            {
                // Example: expired 60 s after local now with skew 10 gives 50 s; negatives clamp
                // to 0.
                int res = (int) (expired - DateTime.UtcNow).TotalSeconds - deltaSeconds;
                return res < 0 ? 0 : res;
            }
        }
    }
}
