/*
 * Keeps the readable event names used for telemetry about incident projects.
 */
namespace VideoOS.IM.Plugin.Telemetry
{
    internal static class TelemetryStringConstants
    {
        public static string CreateEmptyIncidentProject = "Create empty incident project";
        public static string StartIncidentProject = "Start incident project";

    }
}
