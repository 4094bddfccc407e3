using System;

namespace VideoOS.Configuration {
    /// <summary>
    /// General information about an assembly is controlled through the following 
    /// set of attributes. Change these attribute values to modify the information
    /// associated with an assembly.
    /// </summary>
    internal abstract class AssemblyInfo {
        public const string MajorVersion = "1";
        public const string MinorVersion = "0";
        public const string BuildNumber = "0";
        public const string Revision = "0";
        public const string Version = "1.0.0.0";
        public const string FileVersion = "1.0.0.0";
        public const string Description = "ServiceChannel Component";
        public const string Comments = "";
        public const string Configuration = "Release";
        public const string FullDescription = "ServiceChannel Component";
    }
}
