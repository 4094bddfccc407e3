namespace VideoOS.Configuration
{
    // ReSharper disable InconsistentNaming
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// This class contains constant values that come from SolutionInfo at build time.
    /// </summary>
    /// <remarks>
    /// Changes made to this class can/will be lost at next build as the content comes
    /// from a T4 template.
    /// </remarks>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "LPR")]
    internal abstract class ProductInfo
    {
        /// <summary>Product's company</summary>
        public const string Company = "Contoso Imaging Ltd";
        /// <summary>Product's name</summary>
        public const string Product = "Common Components";
        /// <summary>Product's copyright</summary>
        public const string Copyright = "Copyright © Contoso Imaging Ltd. All rights reserved";
        /// <summary>Product's trademark</summary>
        public const string Trademark = "";

        /// <summary>Product's company, without the "Inc", ", Inc." etc.</summary>
        public const string ShortCompanyName = "Contoso";
        /// <summary>Product's name, without the bit about server, client etc.</summary>
        public const string ShortProductName = "MeltaLio LPR";
        /// <summary>Product's full name </summary>
        public const string LongProductName = "MeltaLio License Plate Recognition";

        /// <summary>Build's product version</summary>
        public const string Major = "1";
        /// <summary>Build's product version</summary>
        public const string Minor = "0";
        /// <summary>Product's build number, as in Major.Minor.Build.Revision (1.1.0005.1) </summary>
        public const string Build = "560";
        /// <summary>Build date in ISO format, e.g. 2013-05-08T12:25:53+02:00</summary>
        public const string BuildDate = "2013-05-08T12:25:53+02:00";
        /// <summary>Product's build revision, as in Major.Minor.Build.Revision (1.1.0005.1) </summary>
        public const string Revision = "2";
        /// <summary>
        /// Combined product version, <![CDATA[Major.Minor.Build.Revision]]>
        /// </summary>
        public const string ProductVersion = "1.0.560.2";

        /// <summary>
        /// This class is not instantiatable, but is only a collection of strings
        /// </summary>
        protected ProductInfo()
        {
        }
    }
    // ReSharper restore InconsistentNaming
}
