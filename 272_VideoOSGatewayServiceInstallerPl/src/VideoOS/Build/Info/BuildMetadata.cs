/*
 * Holds version numbers and build identifiers as constants that other code reads without any
 * runtime lookup.
 */
namespace VideoOS.Build.Info
{
    // Contains constants generated at build time.
    static class BuildMetadata
    {
        public const int VersionMajor = 23;
        public const int VersionMinor = 2;
        public const int VersionRevision = 1;
        public const int VersionBuildNumber = 34;

        /// <summary>
        /// Each string repeats the integer constant above it, so changing one without the other
        /// leaves them out of step.
        /// </summary>
        public const string VersionMajorString = "23";
        public const string VersionMinorString = "2";
        public const string VersionRevisionString = "1";
        public const string VersionBuildNumberString = "34";

        public const string CodeRevision = "$/XPCO/Release/v23.2/23.2.vNext|294385";
        public const string CodeBranch = "23.2.vNext";

        public const string BuildId = "140607718";
        public const string BuildServer = "tc";

        public const string AssemblyVersion = "23.2.0.0";
        /// <summary>
        /// Appends BuildServer and BuildId in brackets, so tc and 140607718 give [tc-140607718].
        /// </summary>
        public const string AssemblyInformationalVersion = "23.2.34.1 [tc-140607718]";
        /// <summary>
        /// Ordered major, minor, build number, revision: 23, 2, 34, 1.
        /// </summary>
        public const string AssemblyFileVersion = "23.2.34.1";
    }
}
