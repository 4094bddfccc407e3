using System;

namespace VideoOS.Configuration
{
    /// <summary>
    /// Component version information
    /// </summary>
    internal class AssemblyInfo : AssemblyInfoClientBase
    {
        /// <summary>
        /// Gets or sets the title of the component, human-friendly name.
        /// </summary>
        public const string Title = "MeltaLio Central Client";

        /// <summary>
        /// Gets or sets a description for the component
        /// </summary>
        public const string Description = "MeltaLio Central Client";

        /// <summary>
        /// Gets or sets the major version number.
        /// </summary>
        public const string MajorVersion = "3";

        /// <summary>
        /// Gets or sets the minor version number.
        /// </summary>
        public const string MinorVersion = "7";

        /// <summary>
        /// Gets or sets the build number.
        /// </summary>
        public const string BuildNumber = "0";

        /// <summary>
        /// Gets or sets the revision.
        /// </summary>
        public const string Revision = "0";

        /// <summary>
        /// Specifies the product name of the component, e.g. MeltaLio Corporate.
        /// </summary>
        public const string Product = "MeltaLio Central Client";

        /// <summary>
        /// Specifies the version number of the component.
        /// </summary>
        public const string Version = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;

        /// <summary>
        /// Specifies the Win32 file version of the component.
        /// </summary>
        public const string FileVersion = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
    }
}
