#pragma warning disable
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;

[assembly: AssemblyDescription("Application Component")]
[assembly: AssemblyProduct("Common Components")]
[assembly: AssemblyCompany("Calbevia Systems A/S")]
[assembly: AssemblyCopyright("Copyright © Calbevia Systems A/S. All rights reserved")]
[assembly: AssemblyTrademark("")]
#if CoreBuild
[assembly: AssemblyConfiguration("CoreBuild")]
#else
[assembly: AssemblyConfiguration("Release")]
#endif
[assembly: AssemblyDelaySign(false)]
#pragma warning restore

namespace VideoOS.Configuration
{
    internal abstract class ProductInfo
    {
        public const string	Company         = "Calbevia Systems A/S"; 
        public const string	Product         = "Common Components"; 
        public const string	Copyright       = "Copyright © Calbevia Systems A/S. All rights reserved"; 
        public const string	Trademark       = ""; 
        public const string	Major           = "8"; 
        public const string	Minor           = "0"; 
        public const string	Build           = "1305"; 
        public const string	BuildDate       = "2013-05-13T16:44:07+02:00"; 
        public const string	Revision        = "1"; 
        public const string	ProductVersion  = "8.0.1305.1"; 
    }

    internal abstract class AssemblyInfo
    {
        public const string MajorVersion    = "1"; 
        public const string MinorVersion    = "0";
        public const string BuildNumber     = "0"; 
        public const string Revision        = "0"; 
        public const string Version         = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
        public const string FileVersion     = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
        public const string Description     = "Application Component"; 
        public const string Comments        = ""; 
        public const string Configuration   = "Release";
        public const string FullDescription = Description;
    }
}
