/*
 * Product-wide string constants live in an abstract class that cannot be instantiated, so they are
 * read only through the type name; ProductVersion is composed at compile time from the separate
 * version parts.
 */
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;


namespace VideoOS.Configuration
{
    /// <summary>
    /// This contains constants taken from the product info
    /// </summary>
    internal abstract class ProductInfo
    {
#pragma warning disable 1591
        public const string Company = "";
        public const string Product = "VideoOS";
        public const string Copyright = "Copyright © Calbevia Systems A/S. All rights reserved";
        public const string Trademark = "";
        public const string Major = "9";
        public const string Minor = "0";
        public const string Build = "764";
        public const string BuildDate = "2014-09-12T09:10:50+02:00";
        public const string Revision = "2";
        public const string ProductVersion = Major + "." + Minor + "." + Build + "." + Revision;
#pragma warning restore 1591
    }
}
