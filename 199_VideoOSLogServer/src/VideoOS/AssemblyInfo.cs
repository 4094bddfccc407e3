using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Configuration;

[assembly: InternalsVisibleTo("VideoOS.Tests")]

namespace VideoOS
{
    abstract class AssemblyInfo
    {
        // Version information for an assembly consists of the following four values:
        //
        //      Major Version
        //      Minor Version 
        //      Build Number
        //      Revision
        //
        internal const string Major = "22";
        internal const string Minor = "3";
        internal const string Build = "61";
        internal const string Revision = "3";
        internal const string BuildDate = "7/24/2023 6:42:30 PM";

        // Version information for automatic version numbering
        internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;
        // Version information for Windows file version
        internal const string FileVersion = Major + "." + Minor + "." + Build + "." + Revision;
        // Assembly version
        internal const string AssemblyVersion = "1.0.0.0";


        //
        // Copyright and trademark information are displayed in file properties.
        // 
        internal const string CompanyName = "";
        internal const string Copyright = "Copyright © Contoso Ltd. All rights reserved";
        internal const string Trademark = "";
        internal const string ProductName = "VideoOS";

        // The description is displayed in interface or in file properties
        internal const string Description = "Log server component";
        internal const string Comments = "";
        internal const string Configuration = "Release";
        internal const string FullDescription = Description;
    }
}
