/*
 * Keeps a string dictionary that expires all at once: Clear empties it and sets ResetTime 30
 * minutes ahead, and Refresh calls Clear only once UtcNow reaches ResetTime.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Proxy.RestApi
{
    internal class RestResourceCache
    {
        public DateTime ResetTime { get; set; }
        public const int MinutesRetention = 30;

        public void Clear()
        {
            Cache.Clear();
            ResetTime = DateTime.UtcNow + TimeSpan.FromMinutes(MinutesRetention);
        }

        internal void Refresh()
        {
            // Unless ResetTime has been set, a new instance holds DateTime.MinValue, so its first
            // Refresh clears.
            if (DateTime.UtcNow >= ResetTime)
            {
                Clear();
            }
        }

        public Dictionary<string, string> Cache { get; set; } = new Dictionary<string, string>();
    }
}
