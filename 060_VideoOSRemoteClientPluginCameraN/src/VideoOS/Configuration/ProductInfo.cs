/*
 * Holds fixed product and version strings as compile-time constants; the abstract class with a
 * protected constructor serves only as their container.
 */
namespace VideoOS.Configuration
{
    internal abstract class ProductInfo
    {
        public const string Company = "";
        public const string Product = "VideoOS";
        public const string Copyright = "Copyright © Example Vendor. All rights reserved";
        public const string Trademark = "";
        public const string Major = "9";
        public const string Minor = "0";
        public const string Build = "983";
        public const string BuildDate = "2015-02-04T11:47:08+01:00";
        public const string Revision = "3";
        /// <summary>
        /// This is a separate literal, so it must be changed by hand to match Major, Minor, Build
        /// and Revision.
        /// </summary>
        public const string ProductVersion = "9.0.983.3";

        protected ProductInfo()
        {
        }
    }
}
