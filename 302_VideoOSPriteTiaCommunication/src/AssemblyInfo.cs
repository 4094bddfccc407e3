#pragma warning disable 1591

namespace VideoOS.PriteTia.Communication {

    /// <summary>
    /// Provides access to assembly information.
    /// </summary>
    internal abstract class AssemblyInfo {

        /// <summary>
        /// The MAJOR component of the assembly version.
        /// </summary>
        internal const string Major = "1";

        /// <summary>
        /// The MINOR component of the assembly version.
        /// </summary>
        internal const string Minor = "0";

        /// <summary>
        /// The BUILD component of the assembly version.
        /// </summary>
        internal const string Build = "104";

        /// <summary>
        /// The REVISION component of the assembly version.
        /// </summary>
        internal const string Revision = "2";

        /// <summary>
        /// The date and time at which the assembly was built.
        /// </summary>
        internal const string BuildDate = "06-05-2014 16:38:27";

        /// <summary>
        /// The version of the assembly.
        /// </summary>
        internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;

        /// <summary>
        /// The file version of the assembly.
        /// </summary>
        internal const string FileVersion = Version;

        /// <summary>
        /// The assembly version.
        /// </summary>
        internal const string AssemblyVersion = "1.0.0.0";

        /// <summary>
        /// The name of the company which developed the assembly.
        /// </summary>
        internal const string CompanyName = "Contoso Ltd";

        /// <summary>
        /// The assembly copyright information.
        /// </summary>
        internal const string Copyright = "© Contoso Ltd. All rights reserved";

        /// <summary>
        /// The assembly trademark information.
        /// </summary>
        internal const string Trademark = "";

        /// <summary>
        /// The full name of the product.
        /// </summary>
        internal const string ProductName = "Contoso MeltaLio® Access Control Module - PRITETIA Network Door Controller plug-in";

        /// <summary>
        /// A abbreviated version of the product name.
        /// </summary>
        internal const string ProductNameShort = "PRITETIA Network Door Controller";

        /// <summary>
        /// Free-text assembly description
        /// </summary>
        internal const string Description = "PRITETIA Network Door Controller plug-in for Contoso MeltaLio® Access Control Module";

        /// <summary>
        /// The build configuration (Debug|Release).
        /// </summary>
        internal const string Configuration = "Release";

        /// <summary>
        /// A free-text description of the product.
        /// </summary>
        internal const string FullDescription = Description;

    }
}

#pragma warning restore 1591
