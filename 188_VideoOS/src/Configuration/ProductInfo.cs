/*
 * Holds compile-time string constants that name the product and its vendor, and builds a four-part
 * product version string from separate parts.
 */
namespace VideoOS.Configuration
{
    /// <summary>
    /// Abstract and made only of constants, so it cannot be instantiated and is read only through
    /// its const fields.
    /// </summary>
    abstract class ProductInfo
    {
        #region ProductInfo
        public const string Company = "Example Vision Ltd";
        public const string Product = "Common Components";
        public const string Copyright = "Copyright © Example Vision Ltd. All rights reserved";
        public const string Trademark = "";
        public const string ShortCompanyName = "Example Vision";
        public const string ShortProductName = "MeltaLio LPR";
        public const string LongProductName = "MeltaLio License Plate Recognition";
        #endregion

        #region VersionInfo
        public const string Major = "1";
        public const string Minor = "0";
        public const string Build = "560";
        public const string BuildDate = "08-05-2013 12:10:43";
        public const string Revision = "2";
        public const string ProductVersion = Major + "." + Minor + "." + Build + "." + Revision;
        #endregion
    }
}
