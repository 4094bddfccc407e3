using System;

namespace VideoOS.EventServer.GisMap
{
    abstract class AssemblyInfo
    {
        internal const string Major = "12";
        internal const string Minor = "3";
        internal const string Build = "6737";
        internal const string Revision = "1";
        internal const string BuildDate = "26-05-2021 22:53:03";
        internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;
        internal const string FileVersion = Major + "." + Minor + "." + Build + "." + Revision;
        internal const string AssemblyVersion = "1.0.0.0";
        internal const string CompanyName = "";
        internal const string Copyright = "Copyright © Calbevia Systems A/S. All rights reserved";
        internal const string Trademark = "";
        internal const string ProductName = "VideoOS";
        internal const string Description = "Internal component";
        internal const string Comments = "";
        internal const string Configuration = "Release";
        internal const string FullDescription = "Internal component";
    }
}
