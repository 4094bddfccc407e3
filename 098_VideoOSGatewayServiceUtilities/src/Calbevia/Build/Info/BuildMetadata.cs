/*
 * Holds a build's version numbers and source identifiers as compile-time constants and joins them
 * into formatted version strings. The joins are const concatenations, so the results stay usable
 * where C# demands constants, such as attribute arguments. The numeric fields also feed a runtime
 * System.Version object.
 */
namespace Calbevia.Build.Info
{
    internal static class BuildMetadata
    {
        public const int VersionMajor = 23;
        public const int VersionMinor = 2;
        public const int VersionRevision = 1;
        public const int VersionBuildNumber = 26;
        /// <summary>
        /// These string copies must match the numeric fields above by hand; nothing here derives
        /// one from the other.
        /// </summary>
        public const string VersionMajorString = "23";
        public const string VersionMinorString = "2";
        public const string VersionRevisionString = "1";
        public const string VersionBuildNumberString = "26";
        public const string CodeRevision = "295087";
        public const string CodeBranch = "23.2.vNext";
        public const string BuildId = "140607701";
        public const string BuildServer = "tc";

        public static readonly System.Version Version = new System.Version(VersionMajor, VersionMinor, VersionBuildNumber, VersionRevision);
        public const string AssemblyVersion = VersionMajorString + "." + VersionMinorString + ".0.0";
        public const string AssemblyInformationalVersion = VersionMajorString + "." + VersionMinorString + "." + VersionBuildNumberString + "." + VersionRevisionString + " [" + BuildServer + "-" + BuildId + "]";
        public const string AssemblyFileVersion = VersionMajorString + "." + VersionMinorString + "." + VersionBuildNumberString + "." + VersionRevisionString;
        public const string AssemblyCopyright = "Copyright © Calbevia Systems A/S. All rights reserved";
    }
}
