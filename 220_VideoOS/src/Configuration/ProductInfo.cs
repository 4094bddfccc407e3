/*
 * Holds constant strings describing the product and its version, with ProductVersion built by
 * joining the major, minor, build and revision parts with dots.
 */
namespace VideoOS.Configuration
{
    internal abstract class ProductInfo
    {
        public const string Company = "";
        public const string Product = "VideoOS";
        public const string Copyright = "Copyright © Northwind Vision Ltd. All rights reserved";
        public const string Trademark = "";

            public const string Major = "9";
            public const string Minor = "0";
            public const string Build = "984";
            public const string BuildDate = "2015-02-04T11:59:26+01:00";
            public const string Revision = "3";

        public const string ProductVersion = Major + "." + Minor + "." + Build + "." + Revision;

    }
}
