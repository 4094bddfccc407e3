namespace VideoOS.Management.Common
{
    /// <summary>
    /// Represents a server address, including optional custom server addresses.
    /// </summary>
    public enum ServerAddressType
    {
        /// <summary>
        /// The internal address of the server.
        /// </summary>
        Internal = 0,

        /// <summary>
        /// The external address of the server.
        /// </summary>
        External = 1,

        /// <summary>
        /// A custom address for the server.
        /// </summary>
        Server = 2,
    }
}
