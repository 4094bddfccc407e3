/*
 * Exposes the version parts from build metadata as strings and derives a short display version of
 * the form major.minor, with an optional letter taken from the revision.
 */
using System;

using Calbevia.Build.Info;

namespace VideoOS.LPR.Plugin.Properties
{
    internal abstract class AssemblyInfo
    {
        static readonly Version _version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

        internal static string Major { get { return BuildMetadata.VersionMajorString; } }
        internal static string Minor { get { return BuildMetadata.VersionMinorString; } }
        internal static string Build { get { return BuildMetadata.VersionBuildNumberString; } }
        internal static string Revision { get { return BuildMetadata.VersionRevisionString; } }
        internal static string Version { get { return BuildMetadata.Version.ToString(); } }
        internal static string DisplayVersion
        {
            get
            {
                var result = Major + "." + Minor;
                int revision;
                var success = int.TryParse(Revision, out revision);
                // For example, Major "2", Minor "1" and Revision "3" give "2.1c". A revision of 0,
                // above 26 or not an integer leaves "2.1" with no suffix.
                if (success && revision > 0 && revision <= 26) // 1-26 corresponds to 'a'-'z' suffix
                {
                    result += ((char)('a' + revision - 1)).ToString();
                }
                return result;
            }
        }
    }
}
