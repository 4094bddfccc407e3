/*
 * Holds product and build details as compile-time string constants.
 */
namespace VideoOS.Configuration
{
    /// <summary>
    /// Being abstract with a protected constructor, the class is never instantiated; only its
    /// constants are read.
    /// </summary>
    internal abstract class ProductInfo
    {
        public const string Company = "Northwind Video";
        public const string Product = "Common Components";
        public const string Major = "8";
        public const string Minor = "0";
        public const string Build = "1306";
        public const string BuildDate = "2013-05-13T16:56:45+02:00";
        public const string Revision = "1";
        /// <summary>
        /// This repeats Major, Minor, Build and Revision joined by dots, so it must be edited along
        /// with them.
        /// </summary>
        public const string ProductVersion = "8.0.1306.1";
        public const string Copyright = "Copyright © Northwind Video. All rights reserved";
        public const string Trademark = "";

        protected ProductInfo()
        {
        }
    }
}
