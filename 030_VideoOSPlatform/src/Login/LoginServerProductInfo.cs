namespace VideoOS.Platform.Login
{
    /// <summary>
    /// Product Information
    /// </summary>
    public class LoginServerProductInfo
    {
        /// <summary>
        /// Gets or sets the name of the product.
        /// </summary>
        /// <value>
        /// The name of the product.
        /// </value>
        public string ProductName { get; set; }
        
        /// <summary>
        /// Gets or sets the product version.
        /// </summary>
        /// <value>
        /// The product version.
        /// </value>
        public string ProductVersion { get; set; }

        /// <summary>
        /// Gets or sets the major version.
        /// </summary>
        /// <value>
        /// The major version.
        /// </value>
        public string MajorVersion { get; set; }

        /// <summary>
        /// Gets or sets the minor version.
        /// </summary>
        /// <value>
        /// The minor version.
        /// </value>
        public string MinorVersion { get; set; }
        
        /// <summary>
        /// Gets or sets the service version.
        /// </summary>
        /// <value>
        /// The service version.
        /// </value>
        public string ServiceVersion { get; set; }

        /// <summary>
        /// Gets or sets the type of the parameter than can be used to identify differences between different editions for plugins.
        /// </summary>
        /// <value>
        /// The type of the server.
        /// </value>
        public int ServerSubType { get; set; }

        /// <summary>
        /// Internal, so only code inside this assembly can create an instance.
        /// </summary>
        internal LoginServerProductInfo()
        {
            // Product name and version start empty rather than null, so string operations on them
            // do not need a null check.
            ProductName = string.Empty;
            ProductVersion = string.Empty;
            // The version parts default to "0" rather than empty, so a numeric parse of them
            // yields 0 before real values are filled in.
            MajorVersion = "0";
            MinorVersion = "0";
            ServiceVersion = "0";
            // Zero is the starting sub type until a real value is assigned.
            ServerSubType = 0;
        }
    }
}
