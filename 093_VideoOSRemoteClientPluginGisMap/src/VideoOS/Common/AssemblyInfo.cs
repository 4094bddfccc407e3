using System;
using System.Globalization;
// ReSharper disable once CheckNamespace
using VideoOS.Platform;

namespace VideoOS.Common
{
    /// <summary>
    /// This class holds information about current assembly.
    /// </summary>
    internal abstract class AssemblyInfo
    {
        internal const string Major = "20";
        internal const string Minor = "3";
        internal const string Build = "206";
        internal const string Revision = "1";
        internal const string BuildDate = "5/26/2022 8:57:18 AM";

        internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;
        internal const string FileVersion = Version;

        // Convert the revision to a letter by adding it to the character just before 'a' (96),
        // so revision 1 becomes 'a', revision 2 becomes 'b', and so on.
        internal static string RevisionLetter => new string(Convert.ToChar(int.Parse(Revision, CultureInfo.InvariantCulture) + 96), 1);

    }

}
