/*
 * Throttles disk-full handling per bank id by remembering, for each bank, the UTC time of the last
 * run it allowed; a bank's first call always passes.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Created to limit how many times the DiskFullEvent will run
    /// </summary>
    internal static class DiskFullEventLimiter
    {
        private static Dictionary<string, DateTime> _lastBankRun = new Dictionary<string, DateTime>();

        internal static bool ShouldExecute(string bankId, IEventLimiterConfig eventLimiter)
        {
            DateTime now = DateTime.UtcNow;
            if (_lastBankRun.ContainsKey(bankId))
            {
                // Passes only when strictly past last run plus span, and only then moves the
                // stamp; with a five-minute span and a last run at 10:00, a call at 10:03 returns
                // false and 10:06 returns true.
                if (now > (_lastBankRun[bankId].Add(eventLimiter.DiskFullEventSpan)))
                {
                    _lastBankRun[bankId] = now;
                    return true;
                }
                return false;
            }
            else
            {
                _lastBankRun.Add(bankId, now);
                return true;
            }
        }
    }
}
