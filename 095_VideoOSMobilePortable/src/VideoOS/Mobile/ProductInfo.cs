namespace VideoOS.Mobile
{
    /// <summary>
    /// Class defines useful constants
    /// </summary>
    public abstract class ProductInfo
    {
        ///<summary>
        /// Major version
        ///</summary>
        public const string Major = "23";
        /// <summary>
        /// Minor version
        /// </summary>
        public const string Minor = "2";
        /// <summary>
        /// Build number
        /// </summary>
        public const string Build = "34";
        /// <summary>
        /// Build date of product
        /// </summary>
        public const string BuildDate = "6/6/2023 11:54:57 AM";
        /// <summary>
        /// Revision
        /// </summary>
        public const string Revision = "1";
        /// <summary>
        /// complete product version
        /// </summary>
        public const string ProductVersion = Major + "." + Minor + "." + Build + "." + Revision;

        /// <summary>
        /// Communication version
        /// </summary>
        public const string CommunicationVersion = Major + "." + Minor;

        /// <summary>
        /// Generic server product code
        /// </summary>
        public const string ServerProductCodeCode = "1";
    }
}
