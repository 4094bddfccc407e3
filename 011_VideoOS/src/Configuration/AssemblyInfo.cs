using System;

namespace VideoOS.Configuration
{
    /// <summary>
    /// Summary description for AssemblyInfo.
    /// </summary>
    abstract class AssemblyInfo
    {
        /// <summary>
        /// Major version number.
        /// </summary>
        public const String MajorVersion = "1";
        /// <summary>
        /// Minor version number.
        /// </summary>
        public const String MinorVersion = "0";
        /// <summary>
        /// Build number.
        /// </summary>
        public const String BuildNumber = "0";
        /// <summary>
        /// Revision number.
        /// </summary>
        public const String Revision = "0";
        /// <summary>
        /// Complete version string.
        /// </summary>
        public const String Version = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
        /// <summary>
        /// The assembly file version.
        /// </summary>
        public const String FileVersion = Version;
        /// <summary>
        /// A short description of the assembly.
        /// </summary>
        public const String Description = "API Component";
        /// <summary>
        /// Additional comments for the assembly.
        /// </summary>
        public const String Comments = "";
        /// <summary>
        /// The build configuration, e.g. "Debug" or "Release".
        /// </summary>
        public const String Configuration = "Release";
        /// <summary>
        /// The full description of the assembly.
        /// </summary>
        public const String FullDescription = Description;
    }
}
