using System;
using System.Reflection;

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
#if DEBUG
[assembly: AssemblyConfiguration("Debug")]
#else
[assembly: AssemblyConfiguration("Release")]
#endif
[assembly: AssemblyTitle("DRARIVEL Driver Framework Reference Component")]
[assembly: AssemblyDescription("DRARIVEL Driver Framework Reference Component")]
[assembly: AssemblyProduct("VideoOS")]
[assembly: AssemblyCopyright("Copyright © Northwind Video Ltd. All rights reserved")]
[assembly: AssemblyCompany("")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision
//
[assembly: AssemblyVersion("1.0.0.0")]

// The assembly version has the format "{Major}.{Minor}.{Build}.{Revision}".
[assembly: AssemblyFileVersion("23.2.10.1")]

[assembly: CLSCompliant(true)]

namespace VideoOS.Platform.DriverFramework.Properties
{
    /// <summary>
    /// Defines constants related to an assembly.
    /// </summary>
    internal abstract class AssemblyInfo
    {
        #region Private Constants

        internal const string Major = "23";
        internal const string Minor = "2";
        internal const string Build = "10";
        internal const string Revision = "1";

        internal const string BuildDate = "5/24/2023 10:05:24 AM";
        internal const string Version = "23.2.10.1";
        internal const string FileVersion = "23.2.10.1";
        internal const string AssemblyVersion = "1.0.0.0";
        internal const string CompanyName = "";
        internal const string Copyright = "Copyright © Northwind Video Ltd. All rights reserved";
        internal const string Trademark = "";
        internal const string ProductName = "VideoOS";
        internal const string Description = "DRARIVEL Driver Framework Reference Component";
        internal const string Comments = "";
#if DEBUG
        internal const string Configuration = "Debug";
#else
	    internal const string Configuration = "Release";
#endif

        internal const string FullDescription = Description;

        #endregion
    }
}
