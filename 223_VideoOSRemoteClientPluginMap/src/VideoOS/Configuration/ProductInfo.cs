namespace VideoOS.Configuration
{
    using System.Resources;
    using System.Windows.Forms;

    /// <summary>
    /// The product info contains product specific information.
    /// </summary>
    internal abstract class ProductInfo
    {
        /// <summary>
        /// Constant company name.
        /// </summary>
        public const string Company = @"";

        /// <summary>
        /// Constant product name.
        /// </summary>
        public const string Product = @"VideoOS";

        /// <summary>
        /// Constant copyright.
        /// </summary>
        public const string Copyright = @"Copyright © Northwind Video Ltd. All rights reserved";

        /// <summary>
        /// Constant trade mark.
        /// </summary>
        public const string Trademark = @"";

        /// <summary>
        /// Constant constant version first part.
        /// </summary>
        public const string Major = @"9";

        /// <summary>
        /// Constant constant version second part.
        /// </summary>
        public const string Minor = @"0";

        /// <summary>
        /// Constant constant version third part.
        /// </summary>
        public const string Build = @"984";

        /// <summary>
        /// Constant build date.
        /// </summary>
        public const string BuildDate = @"2015-02-04T11:59:26+01:00";

        /// <summary>
        /// Constant constant version fourth part.
        /// </summary>
        public const string Revision = @"3";

        /// <summary>
        /// Constant combined version.
        /// </summary>
        public const string ProductVersion = Major + "." + Minor + "." + Build + "." + Revision;

        /// <summary>
        /// Prevents a default instance of the <see cref="ProductInfo"/> class from being created.
        /// </summary>
        protected ProductInfo()
        {
        }
    }
}
