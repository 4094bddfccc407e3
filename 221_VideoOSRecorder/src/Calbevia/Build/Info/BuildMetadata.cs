/*
 * Build and assembly identity constants. The string forms repeat the numeric version parts.
 * AssemblyVersion keeps only major and minor with zeros, while AssemblyFileVersion and Version
 * also carry the build number and revision. Version is static readonly rather than const because
 * System.Version cannot be a compile-time constant; its parts are major, minor, build number and
 * revision, in that order.
 */
namespace Calbevia.Build.Info
{
    internal static class BuildMetadata
    {
        public const int VersionMajor = 26;
        public const int VersionMinor = 1;
        public const int VersionRevision = 1;
        public const int VersionBuildNumber = 20471;
        public const string VersionMajorString = "26";
        public const string VersionMinorString = "1";
        public const string VersionRevisionString = "1";
        public const string VersionBuildNumberString = "20471";
        public const string VersionYear = "2026";
        public const string CodeRevision = "";
        public const string CodeBranch = "";
        public const string BuildId = "";
        public const string BuildServer = "";
        public const string BuildDate = "2026.10.12 05:46:53";
        public const string AssemblyVersion = "26.1.0.0";
        public const string AssemblyInformationalVersion = "26.1.20471.1 [-]";
        public const string AssemblyFileVersion = "26.1.20471.1";
        public const string AssemblyCompanyName = "Calbevia Systems A/S";
        public const string AssemblyCopyright = "Copyright © Calbevia Systems A/S. All rights reserved";
        public static readonly System.Version Version = new System.Version(26, 1, 20471, 1);
    }
}
