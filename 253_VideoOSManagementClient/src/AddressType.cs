using System;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Type of a server address
    /// </summary>
    public enum AddressType
    {
        /// <summary>
        /// Internal address
        /// </summary>
        Internal = 0,
        /// <summary>
        /// External address
        /// </summary>
        External = 1,
        /// <summary>
        /// Server address
        /// </summary>
        Server = 2
    }
}
