/*
 * Holds build identification data as compile-time constants: numeric and string version parts,
 * source revision and branch, build identifiers, and assembly attribute strings, plus one combined
 * Version object.
 */
namespace Calbevia.Build.Info_VideoOS.IM.Plugin.WPFControls
{
    internal static class BuildMetadata
    {
        public static readonly System.Version Version = new System.Version(VersionMajor, VersionMinor, VersionBuildNumber, VersionRevision);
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
        public const string BuildServer = "https://build.example";
        /// <summary>
        /// Unlike the file version, this keeps only major and minor, with build and revision zero.
        /// </summary>
        public const string AssemblyVersion = "23.2.0.0";
        public const string AssemblyInformationalVersion = "23.2.19.1 [https://build.example-140545363]";
        public const string AssemblyFileVersion = "23.2.19.1";
        public const string AssemblyCopyright = "Copyright © Calbevia Systems A/S. All rights reserved";
    }
}
