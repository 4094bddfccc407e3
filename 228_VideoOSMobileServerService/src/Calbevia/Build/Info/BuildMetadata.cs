namespace Calbevia.Build.Info
{
    using System;

    /// <summary>
    /// Build Info for this solutions, generated at compile-time by a pre-build event.
    /// </summary>
    internal static class BuildMetadata
    {
        /// <summary>
        /// Solution's major version, which is the product version.
        /// </summary>
        public const Int32 VersionMajor = 26;

        /// <summary>
        /// Solution's minor version, as per product version.
        /// </summary>
        public const Int32 VersionMinor = 1;

        /// <summary>
        /// Solution's revision version, used for NON-main dev releases of the software and VMS sub-version build.
        /// </summary>
        public const Int32 VersionRevision = 1;

        /// <summary>
        /// Build number for this solution - counter is equal to number of days since build date 01/01/2000.
        /// </summary>
        public const Int32 VersionBuildNumber = 20471;

        /// <summary>
        /// Build Major version as a string.
        /// </summary>
        public const String VersionMajorString = "26";

        /// <summary>
        /// Build Minor version as a string.
        /// </summary>
        public const String VersionMinorString = "1";

        /// <summary>
        /// Build Revision version as a string.
        /// </summary>
        public const String VersionRevisionString = "1";

        /// <summary>
        /// Build Build number version as a string.
        /// </summary>
        public const String VersionBuildNumberString = "20471";

        /// <summary>
        /// Build year as Year n.
        /// </summary>
        public const String VersionYear = "2026";

        /// <summary>
        /// Solution's full version.
        /// </summary>
        public static readonly Version Version = new Version(VersionMajor, VersionMinor, VersionBuildNumber, VersionRevision);

        /// <summary>
        /// Read the git revision when building locally or via TeamCity.
        /// </summary>
        public const String CodeRevision = "";

        /// <summary>
        /// Read the git branch name when building locally or via TeamCity.
        /// </summary>
        public const String CodeBranch = "";

        /// <summary>
        /// Read the TeamCity BuildId or set to "" if the build is run locally.
        /// </summary>
        public const String BuildId = "";

        /// <summary>
        /// Read the BuildServer used (ON-Site or CLOUD). Set to "" if built locally.
        /// </summary>
        public const String BuildServer = "";

        /// <summary>
        /// Read the Date and Time of the build.
        /// </summary>
        public const String BuildDate = "2026.10.12 05:46:53";

        /// <summary>
        /// Fixed (DO NOT USE).
        /// </summary>
        public const String AssemblyVersion = "26.1.0.0";

        /// <summary>
        /// Format for Information Version.
        /// Major.Year.Build.Revision [Revision] (BuildId).
        /// </summary>
        public const String AssemblyInformationalVersion = "26.1.20471.1 [-]";

        /// <summary>
        /// Equal to AssemblyInformationalVersion/Version.
        /// UNUSED.
        /// </summary>
        public const String AssemblyFileVersion = "26.1.20471.1";

        /// <summary>
        /// Generic company name.
        /// </summary>
        public const String AssemblyCompanyName = "Calbevia Systems A/S";

        /// <summary>
        /// Generic copyright information.
        /// </summary>
        public const String AssemblyCopyright = "Copyright © Calbevia Systems A/S. All rights reserved";
    }
}
