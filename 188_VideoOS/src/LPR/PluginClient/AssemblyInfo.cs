using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace VideoOS.LPR.PluginClient
{
    internal abstract class AssemblyInfo
    {
        internal const string Major = "23";
        internal const string Minor = "2";
        internal const string Build = "27";
        internal const string Revision = "1";
        internal const string BuildDate = "6/1/2023 11:25:13 PM";

        internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;
        internal const string FileVersion = Version;
        internal const string AssemblyVersion = "1.0.0.0";

        internal const string CompanyName = "";
        internal const string Copyright = "Copyright © Northwind Labs. All rights reserved";
        internal const string Trademark = "";
        internal const string ProductName = "VideoOS";
        internal const string Description = "Client plug-in for license plate recognition";
        internal const string Comments = "";
        internal const string Configuration = "Release";
        internal const string FullDescription = "Client plug-in for license plate recognition";

        internal static string DisplayVersion
        {
            get
            {
                var version = Major + "." + Minor;
                if (int.TryParse(Revision, out var mm) && mm > 0 && mm <= 26)
                {
                    version = version + ((char)('a' + mm - 1)).ToString();
                }

                return version;
            }
        }
    }
}
