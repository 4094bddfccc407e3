/*
 * Holds build version data as compile-time constants, with each version number also given as a
 * string.
 */
namespace Calbevia.Build.Info
{
    internal static class BuildMetadata
    {
        public const int VersionMajor = 26;
        public const int VersionMinor = 1;
        public const int VersionRevision = 1;
        public const int VersionBuildNumber = 19323;
        public const string VersionMajorString = "26";
        public const string VersionMinorString = "1";
        public const string VersionRevisionString = "1";
        public const string VersionBuildNumberString = "19323";
        public const string CodeRevision = "";
        public const string CodeBranch = "";
        public const string AssemblyVersion = "26.1.0.0";
        public const string AssemblyInformationalVersion = "26.1.19323.1";
        public const string AssemblyFileVersion = "26.1.19323.1";
        public const string AssemblyCopyright = "Copyright © Calbevia Systems A/S. All rights reserved";
        /// <summary>
        /// This is static readonly rather than const, because System.Version cannot be a constant.
        /// </summary>
        public static readonly System.Version Version = new System.Version(26, 1, 19323, 1);
    }
}
