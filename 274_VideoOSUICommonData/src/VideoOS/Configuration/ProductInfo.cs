/*
 * Holds product-wide constants, with the four version parts joined by dots into ProductVersion,
 * which reads 9.0.223.1.
 */
namespace VideoOS.Configuration
{
    internal abstract class ProductInfo
    {
        public const string Company = "";
        public const string Product = "VideoOS";
        public const string Copyright = "Copyright © Contoso Ltd. All rights reserved";
        public const string Trademark = "";
        public const string Major = "9";
        public const string Minor = "0";
        public const string Build = "223";
        public const string Revision = "1";
        /// <summary>
        /// All parts are const strings, so the joined value is also a compile-time constant usable
        /// in attributes.
        /// </summary>
        public const string ProductVersion = Major + "." + Minor + "." + Build + "." + Revision;
    }
}
