/*
 * Holds build and version constants as compile-time values for other code to read. Each numeric
 * version part is also given as a string, so it can be used as text without formatting at run
 * time.
 */
using System;

namespace Calbevia.Build.Info
{
    internal static class BuildMetadata
    {
        public const int VersionMajor = 25;
        public const int VersionMinor = 2;
        public const int VersionRevision = 1;
        public const int VersionBuildNumber = 17108;
        public const string VersionMajorString = "25";
        public const string VersionMinorString = "2";
        public const string VersionRevisionString = "1";
        public const string VersionBuildNumberString = "17108";
        public const string VersionYear = "2025";
        public const string CodeRevision = "";
        public const string CodeBranch = "";
        public const string BuildId = "";
        public const string BuildServer = "";
        public const string BuildDate = "2025.08.18 06:53:15";
        /// <summary>
        /// The assembly version keeps only major and minor, with zeros in the last two parts. The
        /// file and informational versions carry build number 17108 and revision 1.
        /// </summary>
        public const string AssemblyVersion = "25.2.0.0";
        public const string AssemblyInformationalVersion = "25.2.17108.1 [-]";
        public const string AssemblyFileVersion = "25.2.17108.1";
        public const string AssemblyCompanyName = "Calbevia Systems A/S";
        public const string AssemblyCopyright = "Copyright © Calbevia Systems A/S. All rights reserved";
        /// <summary>
        /// Built from the same four parts as AssemblyFileVersion: major 25, minor 2, build 17108,
        /// revision 1.
        /// </summary>
        public static readonly Version Version = new Version(25, 2, 17108, 1);
    }
}
