using System;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Common
{
    /// <summary>
    /// Assembly info
    /// </summary>
    internal abstract class AssemblyInfo
    {
        /// <summary>
        /// Major version
        /// </summary>
        internal const string Major = "13";
        /// <summary>
        /// Minor version
        /// </summary>
        internal const string Minor = "1";
        /// <summary>
        /// Build version
        /// </summary>
        internal const string Build = "141";
        /// <summary>
        /// Revision
        /// </summary>
        internal const string Revision = "1";
        /// <summary>
        /// Build Date and Time in Universal Coordinated Time (UTC) (dd-MM-yyyy hh:mm:ss).
        /// </summary>
        internal const string BuildDate = "17-01-2019 14:09:45";
        /// <summary>
        /// Version (same as <see cref="FileVersion"/> unless there's a revision letter suffix)
        /// </summary>
        internal const string Version = FileVersion;
        /// <summary>
        /// File version
        /// </summary>
        internal const string FileVersion = "13.1.141.1";

        /// <summary>
        /// The revision letter is taken from the revision number
        /// so revision 1 is 'A', revision 2 is 'B' etc.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Int32.Parse(System.String,System.IFormatProvider)")]
        internal static string RevisionLetter
        {
            get
            {
                // Convert to char in letter range 'a' - 'z'
                return new String(System.Convert.ToChar((int.Parse(Revision, System.Globalization.CultureInfo.InvariantCulture) - 1) + 'a'), 1);
            }
        }
    }
}
