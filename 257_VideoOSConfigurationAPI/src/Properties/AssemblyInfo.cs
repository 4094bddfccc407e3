using System;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

// General Information about an assembly is controlled through the following
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle(VideoOS.ConfigurationAPI.Properties.AssemblyInfo.Description)]
[assembly: AssemblyDescription(VideoOS.ConfigurationAPI.Properties.AssemblyInfo.FullDescription)]
[assembly: AssemblyProduct("ConfigurationAPI")]
[assembly: AssemblyCompany("Northwind Vision Ltd")]
[assembly: AssemblyCopyright("Copyright © 2018-2023 Northwind Vision Ltd")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: AssemblyVersion(VideoOS.ConfigurationAPI.Properties.AssemblyInfo.Major + "." + VideoOS.ConfigurationAPI.Properties.AssemblyInfo.Minor + "." + VideoOS.ConfigurationAPI.Properties.AssemblyInfo.Revision + "." + VideoOS.ConfigurationAPI.Properties.AssemblyInfo.Build)]
[assembly: AssemblyFileVersion(VideoOS.ConfigurationAPI.Properties.AssemblyInfo.FileVersion)]
[assembly: AssemblyConfiguration(VideoOS.ConfigurationAPI.Properties.AssemblyInfo.Configuration)]

namespace VideoOS.ConfigurationAPI.Properties
{
    abstract class AssemblyInfo
    {
        public const String Major = "23";
        public const String Minor = "2";
        public const String Revision = "1";
        public const String Build = "11";

        public const String BuildDate = "5/24/2023 10:04:38 AM";
        public const String FileVersion = "23.2.1.11";

        public const String Description = "ConfigurationAPI Reference Component";
        public const String Comments = "";

        public const String Configuration = "Release";

        public const String FullDescription =
            Description;
    }
}
