namespace VideoOS.Configuration
{
    /// <summary>
    /// The supplied version information.
    /// </summary>
    abstract class ProductInfo
    {
        public const string Company = "Calbevia Systems";
        public const string Product = "VideoOS";
        public const string Copyright = "Copyright © Northwind Traders. All rights reserved";
        public const string Trademark = "Calbevia MeltaLio® is a registered trademark of Calbevia Systems A/S";

        public const string Major = "9";
        public const string Minor = "0";
        public const string Build = "764";
        public const string Revision = "2";

        public const string ProductVersion = Major + "." + Minor + "." + Build + "." + Revision;

        public const string BuildDate = "2014-09-12T09:10:50+02:00";
    }
}
