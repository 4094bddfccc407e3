/*
 * Holds the build's version numbers and descriptive build fields as compile-time constants, plus
 * one runtime Version object assembled from the integer parts.
 */
using System;

namespace Calbevia.Build.Info
{
    internal static class BuildMetadata
    {
        public const int    VersionMajor                     = 25;
        public const int    VersionMinor                     = 1;
        public const int    VersionRevision                  = 1;
        public const int    VersionBuildNumber               = 15059;
        /// <summary>
        /// Each string constant repeats its integer counterpart by hand, and nothing in the code
        /// ties them together: AssemblyInfo reads the strings while Version is built from the
        /// integers, so changing only one side makes the two disagree.
        /// </summary>
        public const string VersionMajorString               = "25";
        public const string VersionMinorString               = "1";
        public const string VersionRevisionString            = "1";
        public const string VersionBuildNumberString         = "15059";
        public const string VersionYear                      = "2025";
        public const string CodeRevision                     = "";
        public const string CodeBranch                       = "";
        public const string BuildId                          = "";
        public const string BuildServer                      = "";
        public const string BuildDate                        = "2025.03.14 07:30:00";
        public const string AssemblyVersion                  = "25.1.0.0";
        public const string AssemblyInformationalVersion     = "25.1.15059.1 [-]";
        public const string AssemblyFileVersion              = "25.1.15059.1";
        public const string AssemblyCompanyName              = "Calbevia Systems A/S";
        public const string AssemblyCopyright                = "Copyright © Calbevia Systems A/S. All rights reserved";

        /// <summary>
        /// The Version constructor takes major, minor, build, revision, so the build number fills
        /// the third slot and the revision the fourth; ToString then gives 25.1.15059.1, matching
        /// AssemblyFileVersion.
        /// </summary>
        public static readonly Version Version = new Version(VersionMajor, VersionMinor, VersionBuildNumber, VersionRevision);
    }
}
