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

        // Values the management server (082) uses; appended so that the numbers above stay.
        /// <summary>
        /// The address a service registered itself with, as given.
        /// </summary>
        Original = 3,

        /// <summary>
        /// The internal http address of the server.
        /// </summary>
        InternalHttp = 4,

        /// <summary>
        /// An address valid both internally and externally (the primary address).
        /// </summary>
        Both = 5,
    }
}
