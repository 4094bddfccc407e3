/*
 * Holds process-wide static settings shared across the application.
 */
namespace Calbevia.Patch.Bootstrapper.ManagedApplication.Services
{
    public static class Variables
    {
        public static bool IsSupersede { get; set; }
        public static string ProductFullName { get; set; }
        /// <summary>
        /// Version, brand name and color can be set only from inside this assembly.
        /// </summary>
        public static string ProductRtmBuildVersion { get; internal set; }
        public static string RunningApplication { get; set; }
        public static string WixLogFilePath { get; set; }
        /// <summary>
        /// Brand and color keep these defaults until code inside the assembly sets them.
        /// </summary>
        public static string BrandName { get; internal set; } = "Calbevia";
        public static string ColorCode { get; internal set; } = "#FF329AE4";
    }
}
