/*
 * Holds fixed build and version values as constants, with text forms, for the assembly to read.
 */
namespace Calbevia.Build.Info {
    using System;
    
    
    internal static class BuildMetadata {
        
        public const int VersionMajor = 23;
        
        public const int VersionMinor = 2;
        
        public const int VersionRevision = 1;
        
        public const int VersionBuildNumber = 11;
        
        /// <summary>
        /// Each string repeats its integer above by hand, so both must change together.
        /// </summary>
        public const string VersionMajorString = "23";
        
        public const string VersionMinorString = "2";
        
        public const string VersionRevisionString = "1";
        
        public const string VersionBuildNumberString = "11";
        
        public const string CodeRevision = "$/XPCO/Release/v23.2/23.2.vNext|294385";
        
        public const string CodeBranch = "23.2.vNext";
        
        public const string BuildId = "137639627";
        
        public const string BuildServer = "https://ci.example";
        
        /// <summary>
        /// Keeps major and minor only, zeroing build and revision.
        /// </summary>
        public const string AssemblyVersion = "23.2.0.0";
        
        /// <summary>
        /// File version plus build server and build id in brackets.
        /// </summary>
        public const string AssemblyInformationalVersion = "23.2.11.1 [https://ci.example-137639627]";
        
        public const string AssemblyFileVersion = "23.2.11.1";
        
        public const string AssemblyCopyright = "Copyright © Calbevia Systems A/S. All rights reserved";
        
        /// <summary>
        /// System.Version takes major, minor, build, revision, so build number 11 lands third and
        /// revision 1 fourth, matching the file version.
        /// </summary>
        public static readonly System.Version Version = new System.Version(23, 2, 11, 1);
    }
}
