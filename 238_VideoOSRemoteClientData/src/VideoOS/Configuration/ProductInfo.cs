namespace VideoOS.Configuration
{
    /// <summary>
    /// Abstract so it is never instantiated; it only groups constants.
    /// </summary>
    abstract internal class ProductInfo
    {
        public const string Company = "";                // Do not localize
        public const string Product = "VideoOS";                // Localized (VideoOS Application)
        public const string Copyright = "Copyright © Calbevia Systems A/S. All rights reserved";      // Do not localize
        public const string Trademark = "";                // Do not localize
        
        public const string Major = "21";                 // Do not localize
        public const string Minor = "1";                 // Do not localize
        public const string Build = "2503";                 // Do not localize
        public const string BuildDate = "4/27/2023 9:29:52 AM";           // Do not localize
        public const string Revision = "2";                 // Do not localize
        
        /// <summary>
        /// Compile-time concatenation of the four parts, giving "21.1.2503.2"; changing any part
        /// changes every constant built from it.
        /// </summary>
        public const string ProductVersion = Major + "." + Minor + "." + Build + "." + Revision;
    }

    abstract internal class AssemblyInfo
    {
        /// <summary>
        /// Assembly and file versions both follow ProductVersion, so they stay in step with the
        /// product parts above.
        /// </summary>
        public const string Version                 = ProductInfo.ProductVersion;        // Do not localize
        public const string FileVersion             = Version;     // Do not localize
        public const string Description             = "Data Component";        // Localized
        public const string Comments                = "";        // Localized
        public const string Configuration           = "Release";            // Do not localize
        /// <summary>
        /// Same text as Description.
        /// </summary>
        public const string FullDescription         = Description;  // Localized        
    }
}
