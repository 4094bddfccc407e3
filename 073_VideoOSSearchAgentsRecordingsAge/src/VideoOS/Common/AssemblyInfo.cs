using System;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Common
{
    [ExcludeFromCodeCoverage]
    internal abstract class AssemblyInfo
    {
        internal const string Major = "21";
        internal const string Minor = "1";
        internal const string Build = "8742";
        internal const string Revision = "2";
        internal static string RevisionLetter
        {
            get
            {
                return new string(Convert.ToChar(int.Parse(Revision, CultureInfo.InvariantCulture) + 96), 1);
            }
        }
        internal const string BuildDate = "6/30/2021 5:59:17 PM";
        internal const string Version = "21.1.8742.2";
        internal const string FileVersion = "21.1.8742.2";
    }
}
