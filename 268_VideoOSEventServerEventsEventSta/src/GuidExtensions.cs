/*
 * Treats a nullable Guid as empty when it is null or equal to Guid.Empty, so both cases read the
 * same to callers.
 */
using System;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    public static class GuidExtensions
    {
        public static bool IsNullOrEmpty(this Guid? id)
        {
            return (id?.Equals(Guid.Empty) ?? true);
        }
    }
}
