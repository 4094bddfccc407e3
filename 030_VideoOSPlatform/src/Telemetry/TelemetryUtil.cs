/*
 * Holds telemetry format strings, each with one {0} placeholder, and the PropertyKeys enum.
 */
namespace VideoOS.Platform.Telemetry
{
    internal static class TelemetryConstants
    {
        internal const string Initalized = "{0} Initialized";
        internal const string EventHandled = "{0} Event handled";
    }

    internal enum PropertyKeys
    {
        Identifier,
        SubIdentifier,
        Deprecated
    }
}
