namespace Calbevia.Build.Info {
    /// <summary>
    /// This is a class that defines build metadata for the current build.
    /// </summary>
    internal static class BuildMetadata {
        /// <summary>
        /// This is the major version of the build
        /// </summary>
        public const int VersionMajor = 23;

        /// <summary>
        /// This is the minor version of the build
        /// </summary>
        public const int VersionMinor = 3;

        /// <summary>
        /// This is the revision version of the build
        /// </summary>
        public const int VersionRevision = 1;

        /// <summary>
        /// This is the build number of the build
        /// </summary>
        public const int VersionBuildNumber = 22;

        /// <summary>
        /// This is the major version of the build as a string.
        /// </summary>
        public const string VersionMajorString = "23";

        /// <summary>
        /// This is the minor version of the build as a string.
        /// </summary>
        public const string VersionMinorString = "3";

        /// <summary>
        /// This is the revision version of the build as a string.
        /// </summary>
        public const string VersionRevisionString = "1";

        /// <summary>
        /// This is the build number of the build as a string.
        /// </summary>
        public const string VersionBuildNumberString = "22";

        /// <summary>
        /// This is the revision of the code (i.e. source control revision) that the build was based on.
        /// </summary>
        public const string CodeRevision = "";

        /// <summary>
        /// This is the branch of the code (i.e. source control branch) that the build was based on.
        /// </summary>
        public const string CodeBranch = "";

        /// <summary>
        /// This is a unique identifier for the build.
        /// </summary>
        public const string BuildId = "165666586";

        /// <summary>
        /// This is the a unique identifier for the build server on which the build was built.
        /// </summary>
        public const string BuildServer = "tc";

        /// <summary>
        /// ASSEMBLY_VERSION is the combination of VERSION_MAJOR and VERSION_MINOR, and set to 0 for VERSION_REVISION and 0 for VERSION_BUILD. These versions are
        /// to maintain compatibility across builds.
        /// </summary>
        public const string AssemblyVersion = "23.3.0.0";

        /// <summary>
        /// ASSEMBLY_INFORMATIONAL_VERSION is the major, minor, revision and build number. This is to report the version on UI.
        /// </summary>
        public const string AssemblyInformationalVersion = "23.3.22.1 [tc-165666586]";

        /// <summary>
        /// ASSEMBLY_FILE_VERSION is the major, minor, revision and build number, and used for file version. This is to track each build output. Unlike version,
        /// this cannot be changed once it is assigned.
        /// </summary>
        public const string AssemblyFileVersion = "23.3.22.1";

        /// <summary>
        /// ASSEMBLY_COPYRIGHT is the copyright string.
        /// </summary>
        public const string AssemblyCopyright = "Copyright © Calbevia Systems A/S. All rights reserved";

        /// <summary>
        /// This is a version object that combines the VERSION_MAJOR, VERSION_MINOR, VERSION_REVISION and VERSION_BUILD_NUMBER.
        /// </summary>
        public static readonly System.Version Version = new System.Version(23, 3, 22, 1);
    }
}
