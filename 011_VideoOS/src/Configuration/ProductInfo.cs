using System;

namespace VideoOS.Configuration
{
    /// <summary>
    /// Summary description for ProductInfo.
    /// </summary>
    abstract class ProductInfo
    {
        /// <summary>
        /// The product's company.
        /// </summary>
        public const String Company = "Sample Vendor Inc.";
        /// <summary>
        /// The product's name.
        /// </summary>
        public const String Product = "Common Components";
        /// <summary>
        /// Copyright for the product.
        /// </summary>
        public const String Copyright = "Copyright © Sample Vendor Inc. All rights reserved";
        /// <summary>
        /// Trademark for the product.
        /// </summary>
        public const String Trademark = "";
        /// <summary>
        /// Major version number.
        /// </summary>
        public const String Major = "7";
        /// <summary>
        /// Minor version number.
        /// </summary>
        public const String Minor = "0";
        /// <summary>
        /// Build number.
        /// </summary>
        public const String Build = "369";
        /// <summary>
        /// Build date.
        /// </summary>
        public const String BuildDate = "24-08-2012 11:33:52";
        /// <summary>
        /// Revision number.
        /// </summary>
        public const String Revision = "2";
        /// <summary>
        /// Complete product version string.
        /// </summary>
        public const String ProductVersion = Major + "." + Minor + "." + Build + "." + Revision;
    }
}
