/*
 * Holds the build's version numbers, source revision, branch and build identifiers as compile-time
 * constants, plus a runtime Version object built from the numeric parts.
 */
namespace Calbevia.Build.Info
{
    using System;

    internal static class BuildMetadata
    {
        public const int VersionMajor = 23;
        public const int VersionMinor = 3;
        public const int VersionRevision = 1;
        public const int VersionBuildNumber = 55;

        public const string VersionMajorString = "23";
        public const string VersionMinorString = "3";
        public const string VersionRevisionString = "1";
        public const string VersionBuildNumberString = "55";

        public const string CodeRevision = "317916";
        public const string CodeBranch = "23.3.vNext";

        public const string BuildId = "167087004";
        public const string BuildServer = "https://ci.example";

        public static readonly Version Version = new Version(VersionMajor, VersionMinor, VersionBuildNumber, VersionRevision);
        /// <summary>
        /// Keeps only major and minor, with build and revision fixed at zero.
        /// </summary>
        public const string AssemblyVersion = "23.3.0.0";
        public const string AssemblyInformationalVersion = "23.3.55.1 [https://ci.example-167087004]";
        public const string AssemblyFileVersion = "23.3.55.1";
        public const string AssemblyCopyright = "Copyright © Contoso Video Ltd. All rights reserved";
    }
}
