/*
 * Exposes the static MessagesPerSec counter through IMessagePerformanceCounter, reading the field
 * on every access so any replacement is seen.
 */
using VideoOS.EventServer.MessagesV2.Domain;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Communication.Rest;

namespace VideoOS.Event.Server.Diagnostics
{
    public class PerformanceCountersWrapper : IMessagePerformanceCounter
    {
        public IPerformanceCounter MessagesPerSec => PerformanceCounters.MessagesPerSec;
    }
}
