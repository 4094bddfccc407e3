using System;
using System.Reflection;

#pragma warning disable 1591

namespace VideoOS.Generic.Events
{
    abstract class AssemblyInfo
    {
        internal const string Major = "12";
        internal const string Minor = "3";
        internal const string Build = "4363";
        internal const string Revision = "1";
        internal const string BuildDate = "30-07-2019 21:57:19";

        internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;
        internal const string FileVersion = Major + "." + Minor + "." + Build + "." + Revision;
        internal const string AssemblyVersion = "1.0.0.0";
        internal const string CompanyName = "";
        internal const string Copyright = "Copyright © Northwind Video Systems. All rights reserved";
        internal const string Trademark = "";
        internal const string ProductName = "VideoOS";
        internal const string Description = "Administration and service plug-in for Generic Events";
        internal const string Comments = "";
        internal const string Configuration = "Release";
        internal const string FullDescription = Description;


        internal static string DisplayVersion
        {
            get
            {
                string displayVersion = Major + "." + Minor;
                if (int.TryParse(Revision, out int rev) && rev > 0 && rev <= 26)
                    displayVersion += (char)('a' + rev - 1);
                return displayVersion;
            }
        }
    }
}
