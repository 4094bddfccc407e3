namespace VideoOS.LPR.ClientResources {
    abstract class AssemblyInfo {
        internal const string Major = "23";
        internal const string Minor = "2";
        internal const string Build = "104";
        internal const string Revision = "1";
        internal const string BuildDate = "5/14/2024 12:37:52 PM";
        internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;
        internal const string FileVersion = Major + "." + Minor + "." + Build + "." + Revision;
        internal const string AssemblyVersion = "1.0.0.0";
        internal const string CompanyName = "";
        internal const string Copyright = "Copyright © Calbevia Systems A/S. All rights reserved";
        internal const string Trademark = "";
        internal const string ProductName = "VideoOS";
        internal const string Description = "Internal component";
        internal const string Comments = "";
#if DEBUG
        internal const string Configuration = "Debug";
#else
        internal const string Configuration = "Release";
#endif
        internal const string FullDescription = Description;
    }
}
