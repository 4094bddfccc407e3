namespace VideoOS.Configuration
{
    /// <summary>
    /// A static type containing version information.
    /// </summary>
    internal abstract class ProductInfo
    {
        /// <summary>
        /// The name of the company.
        /// </summary>
        public const string Company = "Northwind Vision Ltd";

        /// <summary>
        /// The name of the product.
        /// </summary>
        public const string Product = "Common Components";

        /// <summary>
        /// The copyright.
        /// </summary>
        public const string Copyright = "Copyright © Northwind Vision Ltd. All rights reserved";

        /// <summary>
        /// The trademark.
        /// </summary>
        public const string Trademark = "";

        /// <summary>
        /// The major version.
        /// </summary>
        public const string Major = "7";

        /// <summary>
        /// The minor version.
        /// </summary>
        public const string Minor = "0";

        /// <summary>
        /// The build number.
        /// </summary>
        public const string Build = "672";

        /// <summary>
        /// The build date.
        /// </summary>
        public const string BuildDate = "01-02-2013 12:10:41";

        /// <summary>
        /// The SVN revision
        /// </summary>
        public const string Revision = "3";

        /// <summary>
        /// The product version ( Major.Minor.Build.Revision ).
        /// </summary>
        public const string ProductVersion = "7.0.672.3";
    }
}
