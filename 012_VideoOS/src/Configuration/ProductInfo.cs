namespace VideoOS.Configuration
{
    /// <summary>
    /// VideoOS product version numbers constant.
    /// </summary>
    internal abstract class ProductInfo
    {
        /// <summary>The Company name</summary>
        public const string Company = "";
        /// <summary>The Product name</summary>
        public const string Product = "VideoOS";
        /// <summary>Assembly copyright</summary>
        public const string Copyright = "Copyright © Contoso Ltd. All rights reserved";
        /// <summary>Assembly trademark</summary>
		public const string Trademark = "";

        #region Compile time constant version numbers

        /// <summary>Major version number</summary>
        public const string Major = "9";

        /// <summary>Minor version number</summary>
        public const string Minor = "0";

        /// <summary>Build number</summary>
        public const string Build = "983";

        /// <summary>Build date</summary>
        public const string BuildDate = "2015-02-04T11:47:08+01:00";

        /// <summary>Revision number</summary>
        public const string Revision = "3";

        /// <summary>Product version as a string</summary>
        public const string ProductVersion = Major + "." + Minor + "." + Build + "." + Revision;
        #endregion
    }
}
