/*
 * Holds product identification strings as compile-time constants, read through the type name.
 */
namespace VideoOS.Configuration
{
    internal abstract class ProductInfo
    {
        public const string Company = "";
        public const string Product = "VideoOS";
        public const string Copyright = "Copyright © Example Corp. All rights reserved";
        public const string Trademark = "";
        public const string Major = "9";
        public const string Minor = "0";
        public const string Build = "764";
        public const string BuildDate = "2014-09-12T09:10:50+02:00";
        public const string Revision = "2";
        public const string ProductVersion = "9.0.764.2";

        /// <summary>
        /// Together with the abstract modifier, the protected constructor means an instance can
        /// only exist as part of a derived class.
        /// </summary>
        protected ProductInfo()
        {
        }
    }
}
