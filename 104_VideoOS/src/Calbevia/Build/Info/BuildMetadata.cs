namespace Calbevia.Build.Info
{
    internal static class BuildMetadata
    {
        /// <summary>The major version, as resolved from build</summary>
        public const int VersionMajor = 23;
        /// <summary>The minor version, as resolved from build</summary>
        public const int VersionMinor = 2;
        /// <summary>The revision version, as resolved from build</summary>
        public const int VersionRevision = 1;
        /// <summary>The build number, as resolved from build</summary>
        public const int VersionBuildNumber = 22;
        /// <summary>The major version as string, as resolved from build</summary>
        public const string VersionMajorString = "23";
        /// <summary>The minor version as string, as resolved from build</summary>
        public const string VersionMinorString = "2";
        /// <summary>The revision version as string, as resolved from build</summary>
        public const string VersionRevisionString = "1";
        /// <summary>The build number as string, as resolved from build</summary>
        public const string VersionBuildNumberString = "22";
        /// <summary>The latest revision the build was based upon, as resolved from build</summary>
        public const string CodeRevision = "295318";
        /// <summary>The branch the latest revision was committed to.</summary>
        public const string CodeBranch = "23.2.vNext";
        /// <summary>The id of the build on the build/continuous integration server used to produce this build.</summary>
        public const string BuildId = "140545306";
        /// <summary>The build/continuous integration server used to produce this build.</summary>
        public const string BuildServer = "tc";
        /// <summary>The assembly version.</summary>
        public const string AssemblyVersion = "23.2.0.0";
        /// <summary>The assembly informational version.</summary>
        public const string AssemblyInformationalVersion = "23.2.22.1 [tc-140545306]";
        /// <summary>The assembly file version.</summary>
        public const string AssemblyFileVersion = "23.2.22.1";
        /// <summary>The assembly copyright.</summary>
        public const string AssemblyCopyright = "Copyright © Calbevia Systems A/S. All rights reserved";
        /// <summary>The version.</summary>
        public static readonly System.Version Version = new System.Version(VersionMajor, VersionMinor, VersionBuildNumber, VersionRevision);
    }
}
