using System.Globalization;

namespace VideoOS.Common
{
    internal abstract class AssemblyInfo
    {
        internal const string Major = "12";
        internal const string Minor = "3";
        internal const string Build = "12100";
        internal const string Revision = "1";
        internal const string BuildDate = "07-09-2018 08:28:15";

        internal static string RevisionLetter
        {
            get
            {
                return new string( System.Convert.ToChar(int.Parse(Revision, CultureInfo.InvariantCulture) + 'a' - 1), 1);
            }
        }
      internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;
      internal const string FileVersion = Major + "." + Minor + "." + Build + "." + Revision;
    }
}
