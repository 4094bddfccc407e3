namespace VideoOS.Common
{
    internal abstract class AssemblyInfo
    {
        internal const string Major = "13";
        internal const string Minor = "1";
        internal const string Build = "141";
        internal const string Revision = "1";
        internal const string BuildDate = "17-01-2019 14:09:45";
        internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;
        internal const string FileVersion = Major + "." + Minor + "." + Build + "." + Revision;
        internal static string RevisionLetter => (new string(System.Convert.ToChar(int.Parse(Revision
            , System.Globalization.CultureInfo.InvariantCulture) + 96), 1));
    }
}
