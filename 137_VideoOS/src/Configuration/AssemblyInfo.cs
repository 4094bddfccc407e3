using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

// Information about this assembly is defined by the following attributes. 
// Change them to the values specific to your project.

[assembly: AssemblyProduct("VideoOS MeltaLio Remote Client")]
[assembly: AssemblyConfiguration("Release")]

namespace VideoOS.Configuration
{
    internal abstract class AssemblyInfo
    {
        /// <summary>
        /// The part of the version number that identifies a major update of the software.
        /// </summary>
        public const string MajorVersion = "1";
        /// <summary>
        /// The part of the version number that identifies a minor update of the software.
        /// </summary>
        public const string MinorVersion = "0";
        /// <summary>
        /// The part of the version number that identifies a build of the software.
        /// </summary>
        public const string BuildNumber = "0";
        /// <summary>
        /// The part of the version number that identifies a specific revision of software without any functional changes.
        /// </summary>
        public const string Revision = "0";

        /// <summary>
        /// The full version of this assembly (same as "AssemblyVersion" attribute)
        /// </summary>
        public const string Version = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
        /// <summary>
        /// The version of the file. (Same as "AssemblyFileVersion" attribute)
        /// </summary>
        public const string FileVersion = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;

        /// <summary>
        /// Public description of this assembly (same as "AssemblyDescription" attribute)
        /// </summary>
        public const string Description = "Matrix View Item Plugin Component";
        /// <summary>
        /// Optional comments (same as "AssemblyDescription" attribute)
        /// </summary>
        public const string Comments = "";

        /// <summary>
        ///  Assembly Configuration (same as "AssemblyConfiguration" attribute)
        /// </summary>
        public const string Configuration = "Release";

        /// <summary>
        /// Full description of the assembly incorporating the version number, configuration and comment.
        /// </summary>
        public const string FullDescription = Description;
    }
}
