/*
 * Holds build identifiers as string constants; ProductVersion is Major, Minor, Build and Revision
 * joined with dots.
 */
namespace VideoOS.Failover.Service
{
    internal static class BuildInfo
    {
        public const string Major = "23";
        public const string Minor = "2";
        public const string Build = "163";
        public const string BuildDate = "3/11/2024 1:31:18 PM";
        public const string Revision = "1";
        public const string ProductVersion = "23.2.163.1";
    }
}
