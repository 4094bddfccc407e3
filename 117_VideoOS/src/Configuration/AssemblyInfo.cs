using System;

namespace VideoOS.Configuration
{
    /// <summary>
    /// Assembly info.
    /// </summary>
    /// <remarks>
    /// This file is generated automatically - any changes will be removed next time the wizard is run.
    /// </remarks>
    internal abstract class AssemblyInfo
    {
        #region Public constants

        /// <summary>
        /// Major version.
        /// </summary>
        public const string MajorVersion = "1";

        /// <summary>
        /// Minor version.
        /// </summary>
        public const string MinorVersion = "0";

        /// <summary>
        /// Build number.
        /// </summary>
        public const string BuildNumber = "0";

        /// <summary>
        /// Revision number.
        /// </summary>
        public const string Revision = "0";

        /// <summary>
        /// Full version number.
        /// </summary>
        public const string Version = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;

        /// <summary>
        /// Assembly version of the current version
        /// </summary>
        public const string FileVersion = MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;

        /// <summary>
        /// Assembly description.
        /// </summary>
        public const string Description = "Hotspot View Item Plugin Component";

        /// <summary>
        /// Assembly comments
        /// </summary>
        public const string Comments = "";

        /// <summary>
        /// Assembly configuration.
        /// </summary>
        public const string Configuration = "Release";

        /// <summary>
        /// Full description.
        /// </summary>
        public const string FullDescription = Description;

        #endregion
    }
}
