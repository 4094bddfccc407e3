using System;
using System.Threading.Tasks;
using VideoOS.Platform.Telemetry;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    internal static class TelemetryClientExtensions
    {
        static public void FlushWithMaximumWait(this TelemetryClient telemetryClient, int maximumWaitMilliseconds)
        {
            // Use an outer task so that even if telemetryClient.Flush is still awaiting maximumWaitMilliseconds
            // later, its continuation will run on the thread-pool thread and not inside the synchronizing context
            // (preventing the deadlock)
            Task.Run(async () => await Task.WhenAny(
                Task.Run(() => telemetryClient.Flush()),
                Task.Delay(TimeSpan.FromMilliseconds(maximumWaitMilliseconds)))
            ).GetAwaiter().GetResult();
        }
    }
}
