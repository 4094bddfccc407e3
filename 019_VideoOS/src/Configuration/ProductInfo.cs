namespace VideoOS.Configuration {
    /// <summary>
    /// Product information
    /// </summary>
    abstract class ProductInfo {
        /// <summary>
        /// Compile-time constants fed into the assembly attributes in AssemblyInfo.cs. Changing
        /// them changes the metadata shown in the file properties. ProductVersion is built from
        /// Major, Minor, Build and Revision, for example "8" + "." + "0" + "." + "1305" + "." + "1"
        /// gives "8.0.1305.1".
        /// </summary>
        public const string Company							= "Northwind Video Ltd";
        public const string Product							= "Common Components";
        /// <summary>
        /// Copyright
        /// </summary>
        public const string Copyright						= "Copyright © Northwind Video Ltd. All rights reserved";
        /// <summary>
        /// Trademark
        /// </summary>
        public const string Trademark						= "";

        /// <summary>
        /// Major version number
        /// </summary>
        public const string Major                           = "8";
        /// <summary>
        /// Minor version number
        /// </summary>
        public const string Minor                           = "0";
        /// <summary>
        /// build number
        /// </summary>
        public const string Build                           = "1305";
        /// <summary>
        /// Build date
        /// </summary>
        public const string BuildDate                       = "2013-05-13T16:44:07+02:00";
        /// <summary>
        /// Revision
        /// </summary>
        public const string Revision                        = "1";
        /// <summary>
        /// Product version
        /// </summary>
        public const string ProductVersion                  = Major + "." + Minor + "." + Build + "." + Revision;
    }
}
