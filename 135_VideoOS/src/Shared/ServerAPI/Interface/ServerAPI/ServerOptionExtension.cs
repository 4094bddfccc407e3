/*
 * Checks that a server option and both its Key and Value are non-null, and logs a warning for any
 * entry that fails the check.
 */
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;

namespace VideoOS.Shared.ServerAPI.Interface.ServerAPI
{
    public static class ServerOptionExtension
    {
        public static bool IsValid(this IServerOption @this)
        {
            var result = @this != null && @this.Key != null && @this.Value != null;
            // On failure the warning is written through a logger named "Client", with the literal
            // text "null" standing in for a missing option, key or value.
            if (!result)
                VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client").LogWarning("Invalid IServerOption entry ignored: key: '{EntryKey}', value: '{EntryValue}'.", @this?.Key ?? "null", @this?.Value ?? "null");
            return result;
        }
    }
}
