/*
 * Exposes fixed build identification strings as static read-only properties, with the
 * missing-XML-documentation warning switched off around the class and restored after it.
 */
#pragma warning disable 1591

namespace VideoOS.Recorder
{

    /// <summary>
    /// Build Info
    /// </summary>
    static class BuildInfo
    {
        /// <summary>
        /// ProductVersion is a literal in its own right and is not assembled from the Major, Minor,
        /// Revision and Build properties below.
        /// </summary>
        public static string ProductVersion { get { return "26.1.20471.1"; } }
        public static string Revision { get { return "1"; } }
        public static string Major { get { return "26"; } }
        public static string Minor { get { return "1"; } }
        public static string Build { get { return ""; } }
        public static string BuildDate { get { return "2026.10.12 05:46:53"; } }
    }

}
#pragma warning restore 1591
