using System.Globalization;

namespace VideoOS.Common
{
    internal abstract class AssemblyInfo
    {
        internal const string Major = "13";
        internal const string Minor = "1";
        internal const string Build = "141";
        internal const string Revision = "1";
        internal const string BuildDate = "17-01-2019 14:09:45";
        internal const string Version = "13.1.141.1";
        internal const string FileVersion = "13.1.141.1";
        internal static string RevisionLetter
        {
            get
            {
                return new string((char)(int.Parse(Revision, CultureInfo.InvariantCulture) + 96), 1);
            }
        }
    }
}
