using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Permissions;
using System;

namespace VideoOS.LogServer
{
    abstract class AssemblyInfo
    {
        internal const string Major = "23";
        internal const string Minor = "2";
        internal const string Build = "26";
        internal const string Revision = "1";

        internal const string BuildDate = "6/1/2023 11:24:13 PM";

        internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;
        internal const string FileVersion = Major + "." + Minor + "." + Build + "." + Revision;
        internal const string AssemblyVersion = "1.0.0.0";

        internal const string CompanyName = "";
        internal const string Copyright = "Copyright © Example Systems. All rights reserved";
        internal const string Trademark = "";
        internal const string ProductName = "VideoOS";

        internal const string Description = "Log server Utilities";
        internal const string Comments = "";
        internal const string Configuration = "Release";
        internal const string FullDescription = "Log server Utilities";
    }
}
