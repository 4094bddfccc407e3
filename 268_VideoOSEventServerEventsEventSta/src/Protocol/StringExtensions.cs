/*
 * True for null, empty, or any text Guid.TryParse accepts; these are the inputs SessionMapper can
 * parse.
 */
using System;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public static class StringExtensions
    {
        public static bool IsGuidOrEmpty(this string idString)
        {
            return string.IsNullOrEmpty(idString) || Guid.TryParse(idString, out _);
        }
    }
}
