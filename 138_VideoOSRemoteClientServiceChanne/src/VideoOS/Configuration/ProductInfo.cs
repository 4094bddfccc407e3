namespace VideoOS.Configuration {
    /// <summary>
    /// General information about product and assembly is controlled through the following 
    /// set of attributes. Change these attribute values to modify the information
    /// associated with the product.
    /// </summary>
    internal abstract class ProductInfo {
        public const string Company = "";
        public const string Product = "VideoOS";
        public const string Copyright = "Copyright © Example Corp. All rights reserved";
        public const string Trademark = "";

        /// <summary>
        /// Const values are copied into calling code at compile time, so callers must be rebuilt to
        /// see new values.
        /// </summary>
        public const string Major = "9";
        public const string Minor = "0";
        public const string Build = "764";
        public const string BuildDate = "2014-09-12T09:10:50+02:00";
        public const string Revision = "2";
        /// <summary>
        /// Must equal Major.Minor.Build.Revision joined by dots; as a literal it is not derived
        /// from them, so change all five together.
        /// </summary>
        public const string ProductVersion = "9.0.764.2";
    }
}
