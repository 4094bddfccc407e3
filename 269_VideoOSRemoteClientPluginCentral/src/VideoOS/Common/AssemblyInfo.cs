namespace VideoOS.Common
{
    /// <summary>
    /// Version information
    /// </summary>
    internal abstract class AssemblyInfo
    {
        internal const string Major = "13";
        internal const string Minor = "3";
        internal const string Build = "267";
        internal const string Revision = "1";
        internal const string BuildDate = "17-03-2021 19:58:26";
        internal const string Version = "13.3.267" + "." + Revision;
        internal const string FileVersion = "13.3.267" + "." + Revision;

        internal static string RevisionLetter => new string(System.Convert.ToChar(int.Parse(Revision, System.Globalization.CultureInfo.InvariantCulture) + 96), 1);

        protected AssemblyInfo() { }

    }
}
