using System.Reflection;

//Auto Generated File, Do Not Change!

namespace VideoOS.LogServer.Communication
{
    internal abstract class AssemblyInfo
    {
        internal const string Major = "23";
        internal const string Minor = "2";
        internal const string Build = "39";
        internal const string Revision = "1";

        internal const string BuildDate = "1/29/2024 8:58:15 AM";

        internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;
        internal const string FileVersion = Version;
        internal const string AssemblyVersion = "1.0.0.0";
        internal const string CompanyName = "";
        internal const string Copyright = "Copyright © Northwind Vision. All rights reserved";
        internal const string Trademark = "";
        internal const string ProductName = "VideoOS";

        internal const string Description = "Log Server Communication";
        internal const string Comments = "";
        internal const string Configuration = "Release";
        
        internal const string FullDescription = Description;
    }
}
