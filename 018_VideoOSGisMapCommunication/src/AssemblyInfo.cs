namespace VideoOS.GisMapCommunication
{
    internal abstract class AssemblyInfo
    {
        internal const string FullDescription = Description;
        internal const string Configuration = "Release";

        #region Version Information
        internal const string Description = "Internal component";
        internal const string Build = "4120";
        internal const string Revision = "1";
        internal const string Comments = "";
        internal const string Major = "12";
        internal const string Minor = "3";

        internal const string AssemblyVersion = "1.0.0.0";
        internal const string FileVersion = Major + "." + Minor + "." + Build + "." + Revision;
        internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;

        internal const string BuildDate = "07-09-2018 07:15:57";

        #endregion
    }
}
