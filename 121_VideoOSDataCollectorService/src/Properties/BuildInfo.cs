/*
 * Holds Major as a string constant, compiled into every referencing assembly.
 */
namespace VideoOS.DataCollector.Service.Properties;

internal static class BuildInfo
{
    public const string Major = "25";
}
