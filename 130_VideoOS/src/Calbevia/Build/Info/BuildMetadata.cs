/*
 * Holds fixed version, source-control and build constants for the assembly, with each numeric part
 * also given as a string constant and a Version object built from the numbers.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

namespace Calbevia.Build.Info
{
    internal static class BuildMetadata
    {
        public const int VersionMajor = 23;
        public const int VersionMinor = 3;
        public const int VersionRevision = 1;
        public const int VersionBuildNumber = 75;

        public const string VersionMajorString = "23";
        public const string VersionMinorString = "3";
        public const string VersionRevisionString = "1";
        public const string VersionBuildNumberString = "75";

        public const string CodeRevision = "318326";
        public const string CodeBranch = "23.3.vNext";

        public const string BuildId = "167111417";
        public const string BuildServer = "tc";
        
        /// <summary>
        /// AssemblyVersion keeps only major and minor, with zeros after them.
        /// </summary>
        public const string AssemblyVersion = "23.3.0.0";
        public const string AssemblyInformationalVersion = "23.3.75.1 [tc-167111417]";
        public const string AssemblyFileVersion = "23.3.75.1";
        public const string AssemblyCopyright = "Copyright © Calbevia Systems A/S. All rights reserved";


        public static readonly Version Version = new Version(VersionMajor, VersionMinor, VersionBuildNumber, VersionRevision);
    }
}
