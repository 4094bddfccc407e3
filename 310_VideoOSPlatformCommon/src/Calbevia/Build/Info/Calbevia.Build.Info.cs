using System;
using System.Reflection;

namespace Calbevia.Build.Info
{
    internal static class BuildMetadata
    {
        public const int VersionMajor = 26;
        public const int VersionMinor = 2;
        public const int VersionRevision = 1;
        public const int VersionBuildNumber = 20486;
        public const string VersionMajorString = "26";
        public const string VersionMinorString = "2";
        public const string VersionRevisionString = "1";
        public const string VersionBuildNumberString = "20486";
        public const string VersionYear = "2026";
        public const string CodeRevision = "";
        public const string CodeBranch = "";
        public const string BuildId = "";
        public const string BuildServer = "";
        public const string BuildDate = "2026.10.15 09:26:14";
        public const string AssemblyVersion = "26.2.0.0";
        public const string AssemblyInformationalVersion = "26.2.20486.1 [-]";
        public const string AssemblyFileVersion = "26.2.20486.1";
        public const string AssemblyCompanyName = "Calbevia Systems A/S";
        public const string AssemblyCopyright = "Copyright © Calbevia Systems A/S. All rights reserved";
        
		/// <summary>
		/// System.Version takes major, minor, build, revision in that order, so the build number
		/// goes third and the revision fourth: 26, 2, 20486, 1 gives 26.2.20486.1, the same text as
		/// AssemblyFileVersion.
		/// </summary>
		public static readonly Version Version = new Version(VersionMajor, VersionMinor, VersionBuildNumber, VersionRevision);
    }
}
