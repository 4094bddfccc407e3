using System;
using System.Resources;

namespace VideoOS.SoftwareManager.Core
{
    /// <summary>
    ///    General file information about the project.  These text strings are
    ///    for reporting purposes only and have no impact on program execution.
    /// </summary>
    abstract class AssemblyInfo
    {
        /// <summary>
        ///    Product version number that is a string of major, minor, build, and
        ///    revision numbers.
        /// </summary>
        internal const string Version = "23.2.21.1";

        /// <summary>
        ///    The major number of the build for the file.
        /// </summary>
        internal const string Major = "23";

        /// <summary>
        ///    The minor number of the build for the file.
        /// </summary>
        internal const string Minor = "2";

        /// <summary>
        ///    The build number of the build for the file.
        /// </summary>
        internal const string Build = "21";

        /// <summary>
        ///    The revision number of the build for the file.
        /// </summary>
        internal const string Revision = "1";

        /// <summary>
        ///    The assembly version shall always be 1.0.0.0
        /// </summary>
        internal const string AssemblyVersion = "1.0.0.0";

        /// <summary>
        ///    File Version is the same version as in the VideoOS projects
        /// </summary>
        internal const string FileVersion = "23.2.21.1";

        /// <summary>
        ///    This var holds the current data and time set during build
        /// </summary>
        internal const string BuildDate = "4/18/2024 9:39:16 AM";

        /// <summary>
        ///    This var holds the version to compare to
        /// </summary>
        internal const string CompareVersion = "23.2.0.1";

        /// <summary>
        ///    Identifies the company name.  This information is not always
        ///    displayed, but is sometimes used by applications to identify the
        ///    creator or owner of a file.
        /// </summary>
        internal const string CompanyName = "";

        /// <summary>
        ///    Identifies sub-string of copyright i.e. without the copyright caracter and not all rights
        ///    This information is not always displayed, but is sometimes used by applications to identify the
        ///    retains of rights of a file. Removed chars are illegal chars for file names
        /// </summary>
        internal const string Copyright = "Copyright © Calbevia Systems A/S. All rights reserved";

        /// <summary>
        ///    Identifies trademark information.  This information is not always
        ///    displayed, but is sometimes used by applications to identify the
        ///    trademark owner of a file, if any.
        /// </summary>
        internal const string Trademark = "";

        /// <summary>
        ///    Identifies product name for a set of assemblies and resources that
        ///    comprise a product. This information is not always displayed, but is
        ///    used by the resource manager to locate satellite assemblies.
        /// </summary>
        internal const string ProductName = "VideoOS";

        /// <summary>
        ///    Identifies a keyword or phrase describing the assembly.
        /// </summary>
        internal const string Description = "Software Manager component";

        /// <summary>
        ///    Identifies additional information that was specified when the 
        ///    assembly was created, such as where compiled, security company 
        ///    approval numbers, the Visual SourceSafe label, etc.
        /// </summary>
        internal const string Comments = "";
    
        /// <summary>
        ///    Configuration instruction
        /// </summary>
        internal const string Configuration = "Release";

        /// <summary>
        ///    Combined
        /// </summary>
        internal const string FullDescription = "Software Manager component";
    }
}
