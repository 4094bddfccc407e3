/*
 * Exposes fixed build details as static strings; Configuration is a writable public field, while
 * the others are read-only properties returning literals.
 */
namespace VideoOS.Vms.Utilities.Properties
{
  internal static class BuildInfo
  {
    public static string Configuration = @"Release";
    public static string Build { get { return @""; } }
    public static string BuildDate { get { return @"2026.10.12 05:46:53"; } }
    public static string Major { get { return @"26"; } }
    public static string Minor { get { return @"1"; } }
    public static string ProductVersion { get { return @"26.1.20471.1"; } }
    public static string Revision { get { return @"1"; } }
  }
}
