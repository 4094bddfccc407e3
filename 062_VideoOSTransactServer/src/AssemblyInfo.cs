using System;
using System.Reflection;

[assembly: AssemblyCompany(VideoOS.Transact.Server.AssemblyInfo.CompanyName)]
[assembly: AssemblyConfiguration(VideoOS.Transact.Server.AssemblyInfo.Configuration)]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("VideoOS.Tests")]

namespace VideoOS.Transact.Server
{
    abstract class AssemblyInfo
    {
        internal const string Major = "12";
        internal const string Minor = "3";
        internal const string Build = "9225";
        internal const string Revision = "1";
        internal const string BuildDate = "30-07-2019 21:58:34";

        internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;
        internal const string FileVersion = Version;
        internal const string AssemblyVersion = "1.0.0.0";
        internal const string VersionYear = "2016";

        internal const string CompanyName = "";
        internal const string Copyright = "Copyright © Example Systems. All rights reserved";
        internal const string Trademark = "";
        internal const string ProductName = "VideoOS";

        internal const string Description = "";
        internal const string Comments = "";

        internal const string Configuration = "Release";
        internal const string FullDescription = Description;

        internal static string DisplayVersion
        {
            get
            {
                string displayVersion = Major + "." + Minor;

                Int32 revision;
                if (Int32.TryParse(Revision, out  revision) && revision > 0 && revision <= 26)
                {
                    char c = (char)('a' + revision - 1);
                    displayVersion += c;
                }
                return displayVersion;
            }
        }
    }
}
