/*
 * Holds compile-time version and build constants, so the numeric, string and System.Version forms
 * of the version are all read from one place.
 */
namespace Calbevia.Build.Info
{
    using System;

    internal static class BuildMetadata
    {
        public const int         VersionMajor               = 23;
        public const int         VersionMinor               = 2;
        public const int         VersionRevision            = 1;
        public const int         VersionBuildNumber         = 28;
        public const string      VersionMajorString         = "23";
        public const string      VersionMinorString         = "2";
        public const string      VersionRevisionString      = "1";
        /// <summary>
        /// These strings are literal copies of the integer constants above, so both must change
        /// together.
        /// </summary>
        public const string      VersionBuildNumberString   = "28";
        public const string      CodeRevision               = "";
        public const string      CodeBranch                 = "";
        public const string      BuildId                    = "140545285";
        public const string      BuildServer                = "tc";
        /// <summary>
        /// Only major and minor appear here, and the last two parts stay zero.
        /// </summary>
        public const string      AssemblyVersion            = "23.2.0.0";
        /// <summary>
        /// Shaped as the file version followed by BuildServer and BuildId, joined by a hyphen
        /// inside brackets.
        /// </summary>
        public const string      AssemblyInformationalVersion = "23.2.28.1 [tc-140545285]";
        public const string      AssemblyFileVersion        = "23.2.28.1";
        public const string      AssemblyCopyright          = "Copyright © Calbevia Systems A/S. All rights reserved";
        public static readonly Version Version              = new Version(23, 2, 28, 1);
    }
}
