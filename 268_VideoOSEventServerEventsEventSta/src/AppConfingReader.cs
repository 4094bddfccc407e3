/*
 * Reads two timeout settings, in seconds, from a name-value configuration collection and replaces
 * missing, unparsable or out-of-range values with fixed fallbacks. The resume timeout is clamped
 * at its upper end, while the connect-authorization timeout reverts to its default when out of
 * range.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    public class AppConfingReader
    {
        private NameValueCollection _appConfig;

        const int defaultInactiveSessionTimeoutSeconds = 30;
        const int maxInactiveSessionTimeoutSeconds = 600;
        const int defaultConnectAuthorizationTimeoutSecondes = 5;

        public AppConfingReader(NameValueCollection appConfig)
        {
            // A null collection is rejected here, so the getters never need a null check on
            // _appConfig.
            _appConfig = appConfig ?? throw new ArgumentNullException(nameof(appConfig));
        }

        /// <summary>
        /// Missing or non-integer text and negatives give 30, and values above 600 are capped
        /// rather than reset: "900" gives 600, "-5" gives 30, and "0" passes through as 0.
        /// </summary>
        public int GetEssResumeSessionTimeoutSeconds()
        {
            var essResumeSessionTimeout = _appConfig.Get("EssResumeSessionTimeout");
            if (!int.TryParse(essResumeSessionTimeout, out var essResumeSessionTimeoutInt))
            {
                return defaultInactiveSessionTimeoutSeconds;
            }

            if (essResumeSessionTimeoutInt < 0)
            {
                return defaultInactiveSessionTimeoutSeconds;
            }

            if (essResumeSessionTimeoutInt > maxInactiveSessionTimeoutSeconds)
            {
                return maxInactiveSessionTimeoutSeconds;
            }
            
            return essResumeSessionTimeoutInt;
        }

        public int GetEssConnectAuthorizationTimeoutSeconds()
        {
            var essConnectAuthorizationTimeout = _appConfig.Get("EssConnectAuthorizationTimeout");
            if (!int.TryParse(essConnectAuthorizationTimeout, out var essConnectAuthorizationTimeoutInt))
            {
                return defaultConnectAuthorizationTimeoutSecondes;
            }

            // Unlike the resume timeout, an out-of-range value is not clamped: "90" gives the
            // default 5, while "0" and "60" pass because both bounds are inclusive.
            return ValidatedValue(essConnectAuthorizationTimeoutInt, 0, 60, defaultConnectAuthorizationTimeoutSecondes);
        }

        private static T ValidatedValue<T>(T value, T minValue, T maxValue, T defaultValue)
            where T : struct
        {
            var comparer = Comparer<T>.Default;
            return comparer.Compare(value, minValue) >= 0 && comparer.Compare(value, maxValue) <= 0
                ? value
                : defaultValue;
        }
    }
}
