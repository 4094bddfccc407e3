using System;
using System.Globalization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The build stamp of the management server, as the other parts of this build carry theirs (276's values).
    /// </summary>
    internal static class BuildInfo
    {
        public static string ProductVersion { get { return "26.1.20482.1"; } }
        public static string Revision { get { return "1"; } }
        public static string Major { get { return "26"; } }
        public static string Minor { get { return "1"; } }
        public static string Build { get { return ""; } }
        public static string Configuration = "Release";
        public static string BuildDate { get { return "2026.10.13 01:42:59"; } }

        /// <summary>
        /// The revision as a letter (0 = a, 1 = b ...), or " (Rev n)" beyond z.
        /// </summary>
        public static string GetRevisionLetter()
        {
            int revision = Convert.ToInt32(Revision, CultureInfo.InvariantCulture);
            if (revision >= 0 && revision <= ('z' - 'a'))
                return "" + Convert.ToChar('a' + revision);
            return String.Format(CultureInfo.InvariantCulture, " (Rev {0})", revision);
        }
    }
}
