namespace VideoOS.Build.Info
{
    internal static class BuildMetadata
    {
        /// <summary>
        /// These values repeat the Calbevia.Build.Info copy and must be changed together with it.
        /// </summary>
        public const int VersionMajor = 23;
        public const int VersionMinor = 2;
        public const int VersionRevision = 1;
        public const int VersionBuildNumber = 26;
        public const string VersionMajorString = "23";
        public const string VersionMinorString = "2";
        public const string VersionRevisionString = "1";
        public const string VersionBuildNumberString = "26";
        public const string CodeRevision = "295087";
        public const string CodeBranch = "23.2.vNext";
        public const string BuildId = "140607701";
        public const string BuildServer = "tc";

        /// <summary>
        /// Build and revision are held at zero, giving 23.2.0.0.
        /// </summary>
        public const string AssemblyVersion = VersionMajorString + "." + VersionMinorString + ".0.0";
        public const string AssemblyInformationalVersion = VersionMajorString + "." + VersionMinorString + "." + VersionBuildNumberString + "." + VersionRevisionString + " [" + BuildServer + "-" + BuildId + "]";
        public const string AssemblyFileVersion = VersionMajorString + "." + VersionMinorString + "." + VersionBuildNumberString + "." + VersionRevisionString;
    }
}
