using System.Reflection;
using System.Runtime.CompilerServices;

// Information about this assembly is defined by the following attributes.
// Change them to the values specific to your project.

[assembly: AssemblyTitle("DRARIVEL Access Control Reference Component")]
[assembly: AssemblyDescription("DRARIVEL Access Control Reference Component")]
[assembly: AssemblyConfiguration("Release")]
[assembly: AssemblyCompany("Calbevia Systems A/S")]
[assembly: AssemblyProduct("MeltaLio Access PRIBEZO")]
[assembly: AssemblyCopyright("Copyright (c) 2023 Calbevia Systems A/S. All rights reserved.")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// The assembly version has the format "{Major}.{Minor}.{Build}.{Revision}"

[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("2.0.357.0")]

namespace VideoOS.Platform.Properties
{
    internal abstract class AssemblyInfo
    {
        public const string MajorVersion = "2";
        public const string MinorVersion = "0";
        public const string BuildNumber = "357";
        public const string Revision = "0";
        public const string BuildDate = "";
        public const string FileVersion = "2.0.357.0";
        public const string Description = "DRARIVEL Access Control Reference Component";
        public const string Comments = "";
        public const string Configuration = "Release";
        public const string FullDescription = "DRARIVEL Access Control Reference Component";
    }
}
