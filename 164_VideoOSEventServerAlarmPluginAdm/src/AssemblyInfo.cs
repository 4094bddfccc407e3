using System.Reflection;

[assembly: AssemblyTitle(VideoOS.EventServer.AlarmPlugin.Admin.AssemblyInfo.FullDescription)]
[assembly: AssemblyDescription(VideoOS.EventServer.AlarmPlugin.Admin.AssemblyInfo.FullDescription)]
[assembly: AssemblyConfiguration(VideoOS.EventServer.AlarmPlugin.Admin.AssemblyInfo.Configuration)]
[assembly: AssemblyCompany(VideoOS.EventServer.AlarmPlugin.Admin.AssemblyInfo.CompanyName)]
[assembly: AssemblyProduct(VideoOS.EventServer.AlarmPlugin.Admin.AssemblyInfo.ProductName)]
[assembly: AssemblyCopyright(VideoOS.EventServer.AlarmPlugin.Admin.AssemblyInfo.Copyright)]
[assembly: AssemblyTrademark(VideoOS.EventServer.AlarmPlugin.Admin.AssemblyInfo.Trademark)]
[assembly: AssemblyVersion(VideoOS.EventServer.AlarmPlugin.Admin.AssemblyInfo.AssemblyVersion)]
[assembly: AssemblyFileVersion(VideoOS.EventServer.AlarmPlugin.Admin.AssemblyInfo.FileVersion)]

namespace VideoOS.EventServer.AlarmPlugin.Admin
{
    internal abstract class AssemblyInfo
    {
        // Major version number
        internal const string Major = "21";

        // Minor version number
        internal const string Minor = "2";

        // Build number
        internal const string Build = "631";

        // Revision number
        internal const string Revision = "1";

        // File build date
        internal const string BuildDate = "9/3/2021 5:34:24 PM";

        // File version is {Major}.{Minor}.{Build}.{Revision}
        internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;

        // File version informatin
        internal const string FileVersion = Version;

        // Assembly version (must never change for strong naming)
        internal const string AssemblyVersion = "1.0.0.0";

        // Company name
        internal const string CompanyName = "";

        // Copyright
        internal const string Copyright = "Copyright © Northwind Video Ltd. All rights reserved";

        // Trademark
        internal const string Trademark = "";

        // Product name
        internal const string ProductName = "VideoOS";

        // Component name
        internal const string Description = "Administration plug-in for alarm management";

        // Component comments
        internal const string Comments = "";

        // Solution configuration description
        internal const string Configuration = "Release";

        // Full-qualified component name
        internal const string FullDescription = Description;
    }
}
