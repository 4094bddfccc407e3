using System;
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

        internal const string Version = Major + ".1." + Build + ".2";
        internal const string FileVersion = Major + ".1." + Build + ".2";

        internal static string RevisionLetter
        {
            get
            {
                return new string(Convert.ToChar(int.Parse(Revision, System.Globalization.CultureInfo.InvariantCulture) + 96), 1);
            }
        }
    }
}
