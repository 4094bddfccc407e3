using System;

namespace VideoOS.Analytics.Events
{
    internal abstract class AssemblyInfo
    {
        internal const string Major = "12";
        internal const string Minor = "3";
        internal const string Build = "4450";
        internal const string Revision = "1";
        internal const string BuildDate = "30-07-2019 21:57:04";
        internal const string Version = Major+ "." + Minor + "." + Build + "." + Revision;
        internal const string FileVersion = Version;
        internal const string AssemblyVersion = "1.0.0.0";
        internal const string CompanyName = "";
        internal const string Copyright = "Copyright © Calbevia Systems A/S. All rights reserved";
        internal const string Trademark = "";
        internal const string ProductName = "VideoOS";
        internal const string Description = "Administration and service plug-in for Analytics Events";
        internal const string Comments = "";
        internal const string Configuration = "Release";
        internal const string FullDescription = Description;

        internal static string DisplayVersion
        {
            get
            {
                string displayVersion = Major + "." + Minor;
                int intBuildRevision;
                if (Int32.TryParse(Revision, out intBuildRevision))
                {
                    const int alpha = (int)'a';
                    if (intBuildRevision > 0 && intBuildRevision <= 26)
                    {
                        displayVersion += Convert.ToChar(alpha + intBuildRevision - 1);
                    }
                }
                return displayVersion;
            }
        }
    }
}
