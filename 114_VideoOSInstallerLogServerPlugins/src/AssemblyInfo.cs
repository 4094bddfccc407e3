namespace VideoOS.Installer.LogServerPlugins
{
    /// <summary>
    /// Abstract assembly information class
    /// </summary>
    abstract class AssemblyInfo
    {
        internal const string Major = "23";
        internal const string Minor = "2";
        internal const string Build = "26";
        internal const string Revision = "1";
        internal const string BuildDate = "6/1/2023 11:24:17 PM";
        internal const string Version = "23.2.26.1";
        internal const string FileVersion = "23.2.26.1";
        internal const string AssemblyVersion = "1.0.0.0";
        internal const string CompanyName = "";
        internal const string Copyright = "Copyright © Example Corp. All rights reserved";
        internal const string Trademark = "";
        internal const string ProductName = "VideoOS";
        internal const string Description = "Log installer plugin";
        internal const string Comments = "";
        internal const string Configuration = "Release";
        internal const string FullDescription = "Log installer plugin";
    }
}
