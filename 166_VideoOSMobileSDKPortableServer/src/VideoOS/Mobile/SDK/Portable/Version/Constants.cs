using System;

namespace VideoOS.Mobile.SDK.Portable.Version
{
    public class Constants
    {
        public const string ServerMajor = "22";
        public const string ServerMinor = "3";
        public const string ServerBuild = "0";
        public const string ServerRevision = "1";
        public const string ServerProductCode = "1";

        /// <summary>
        /// With the constants above and the default start number this evaluates to "22.3a (0)".
        /// </summary>
        public static readonly string ServerVersion = GetVersionString(ServerMajor, ServerMinor, ServerBuild, ServerRevision);

        /// <summary>
        /// Get version string based on major/minor/build/revision.
        /// The revision number is turned into a letter, so revision equal to <paramref name="revisionStartNumber"/> gives 'a'.
        /// Example version 2.1.0.3 is converted to '2.1c (0)'
        /// </summary>
        /// <param name="major">major version number as text</param>
        /// <param name="minor">minor version number as text</param>
        /// <param name="build">build number as text</param>
        /// <param name="revision">revision number as text</param>
        /// <param name="revisionStartNumber">revision number that maps to the letter 'a'</param>
        /// <returns>version string in the format 'major.minor&lt;letter&gt; (build)'</returns>
        public static string GetVersionString(string major, string minor, string build, string revision, int revisionStartNumber = 1)
        {
            char revisionLetter = 'a';
            // A non-numeric or out-of-range revision makes Convert throw; the catch keeps the 'a'
            // default so the version string is still produced.
            try
            {
                // Offset from 'a' by the revision count past revisionStartNumber; with the default
                // 1, revision "1" gives 'a' and "3" gives 'c'. No range check is done.
                revisionLetter = (char)((int)'a' - revisionStartNumber + Convert.ToInt32(revision));
            }
            catch (Exception)
            {
            }
            return $"{major}.{minor}{revisionLetter} ({build})";
        }
    }
}
