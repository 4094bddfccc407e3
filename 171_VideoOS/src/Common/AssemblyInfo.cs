/////////////////////////////////////////////////////////////////////////
// This file is generated for each build.  
// Any changes in the file will be overwritten by the next build.
/////////////////////////////////////////////////////////////////////////

using System;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Common
{
    [ExcludeFromCodeCoverage]
    abstract class AssemblyInfo
    {
        internal const string Major = "21";
        internal const string Minor = "1";
        internal const string Build = "8742";
        internal const string Revision = "2";
        internal const string BuildDate = "6/30/2021 5:59:17 PM";

        /// <summary>
        /// Joins the four parts with dots, giving "21.1.8742.2".
        /// </summary>
        internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;
        internal const string FileVersion = Version;        // Note: Make sure FileVersion is identical with Version

        internal static string RevisionLetter
        {
            get
            {
                // Turns Revision into a lowercase letter: 2 + 96 = 98 gives 'b', and 1 gives 'a'.
                // If Revision is not a number, int.Parse throws.
                return new string(Convert.ToChar(int.Parse(Revision, CultureInfo.InvariantCulture) + 96), 1);
            }
        }
    }
}
