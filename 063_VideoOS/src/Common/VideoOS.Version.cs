using System;
using System.Globalization;

using VideoOS.Common;

namespace VideoOS.Common
{
    /// <summary>
    /// Version information about the VideoOS Product
    /// </summary>
    abstract class AssemblyInfo
    {
        /// <summary>
        /// Major released version.  Will change on major releases.
        /// </summary>
        internal const string Major = "12";
        /// <summary>
        /// Minor released version. Might change on minor releases
        /// </summary>
        internal const string Minor = "3";
        /// <summary>
        /// Build number or bug fix release.  Changes on each release.
        /// </summary>
        internal const string Build = "12100";
        /// <summary>
        /// Revision number, just for signaling if required.  Has to be one digit - one-to-nine (1..9).
        /// </summary>
        internal const string Revision = "1";
        /// <summary>
        /// Build date, shows build date and time
        /// </summary>
        internal const string BuildDate = "07-09-2018 08:28:15";

        /// <summary>
        /// String representation (without Build Date) of Current Version
        /// </summary>
        internal const string Version = AssemblyInfo.Major + "." + AssemblyInfo.Minor + "." + AssemblyInfo.Build + "." + AssemblyInfo.Revision;
        /// <summary>
        /// String representation (without Build Date) of Current File Version
        /// </summary>
        internal const string FileVersion = AssemblyInfo.Major + "." + AssemblyInfo.Minor + "." + AssemblyInfo.Build + "." + AssemblyInfo.Revision;

        /// <summary>
        /// Letter equivalent to the Revision number.  E.g. for revision 1 => "a".
        /// </summary>
        internal static string RevisionLetter { get { return new string(Convert.ToChar(int.Parse(Revision, CultureInfo.InvariantCulture) + 96), 1); } }
    }
}
