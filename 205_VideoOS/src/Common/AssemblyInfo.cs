using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace VideoOS.Common
{
    [ExcludeFromCodeCoverage]
    abstract class AssemblyInfo
    {
        internal const string Major = "12";                     // do not change
        internal const string Minor = "3";                     // do not change
        internal const string Build = "476";
        internal const string Revision = "1";
        internal const string BuildDate = "07-09-2018 08:28:30"; // each version use DateTime.Now 

        internal static string RevisionLetter
        {
            get
            {
                return new string(Convert.ToChar(Int32.Parse(Revision, CultureInfo.InvariantCulture) + 96),1);
            }
        }

        internal const string Version = Major + "."
                                          + Minor + "."
                                          + Build + "."
                                          + Revision;                 // do no change

        internal const string FileVersion = Version;
    }
}
