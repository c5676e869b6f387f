/*
 * Tracks when cached data was last refreshed and decides whether it has expired, using a duration
 * in minutes where zero means refresh only on demand.
 */
using System;

namespace Common.Helper
{
    public class CacheManager
    {
        public DateTimeOffset LastRefresh { get; set; }
        public double CacheDuration { get; set; }

        public bool IsManualRefresh
        {
            get
            {
                return this.CacheDuration == 0;
            }
        }
        public bool IsExpired
        {
            get
            {
                if (this.IsManualRefresh)
                {
                    // In manual mode the cache counts as expired only until the first
                    // ResetLastRefresh stores a real timestamp.
                    return this.LastRefresh == DateTimeOffset.MinValue;
                }

                return DateTimeOffset.Now.Subtract(this.LastRefresh).TotalMinutes > this.CacheDuration;
            }
        }

        public void ResetLastRefresh()
        {
            this.LastRefresh = DateTimeOffset.Now;
        }
    }
}
