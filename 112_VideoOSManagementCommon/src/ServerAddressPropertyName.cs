namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="ServerAddressConfiguration"/>.
    /// </summary>
    public static class ServerAddressPropertyName
    {
        /// <summary>
        /// The "Url" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string Url = "Url";
        
        /// <summary>
        /// The "AddressType" property.
        /// </summary>
        /// <remarks>A <see cref="VideoOS.Management.Common.ServerAddressType"/>.</remarks>
        public const string AddressType = "AddressType";
    }
}
