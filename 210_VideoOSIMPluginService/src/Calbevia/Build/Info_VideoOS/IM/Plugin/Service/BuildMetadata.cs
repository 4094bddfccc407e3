/*
 * Holds compile-time build and version constants for one assembly, as numbers and as ready-made
 * strings, with no logic of its own.
 */
namespace Calbevia.Build.Info_VideoOS.IM.Plugin.Service
{
    internal static class BuildMetadata
    {
        public const int VersionMajor = 23;
        public const int VersionMinor = 2;
        public const int VersionRevision = 1;
        public const int VersionBuildNumber = 19;
        public const string VersionMajorString = "23";
        public const string VersionMinorString = "2";
        public const string VersionRevisionString = "1";
        public const string VersionBuildNumberString = "19";
        public const string CodeRevision = "295887";
        public const string CodeBranch = "23.2.vNext";
        public const string BuildId = "140545363";
        public const string BuildServer = "https://ci.example";
        /// <summary>
        /// Only major and minor carry over here, and the last two parts stay zero, unlike the file
        /// version below.
        /// </summary>
        public const string AssemblyVersion = "23.2.0.0";
        public const string AssemblyInformationalVersion = "23.2.19.1 [https://ci.example-140545363]";
        public const string AssemblyFileVersion = "23.2.19.1";
        public const string AssemblyCopyright = "Copyright © Calbevia Systems A/S. All rights reserved";
        /// <summary>
        /// Parts go in as major, minor, build number and revision, so 19 comes third and 1 last,
        /// matching the file version string.
        /// </summary>
        public static readonly System.Version Version = new System.Version(23, 2, 19, 1);
    }
}
