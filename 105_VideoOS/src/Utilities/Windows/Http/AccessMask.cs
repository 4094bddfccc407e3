using System;

namespace VideoOS.Utilities.Windows.Http
{
    /// <summary>
    /// The rights of a url reservation's access control entry, as HTTP.sys stores them
    /// (SDDL "GX" lets the account listen, "GW" lets it delegate the reservation).
    /// </summary>
    [Flags]
    public enum AccessMask
    {
        /// <summary>
        /// No rights
        /// </summary>
        None = 0,
        /// <summary>
        /// GENERIC_EXECUTE: the account may listen on the url
        /// </summary>
        Listen = 0x20000000,
        /// <summary>
        /// GENERIC_WRITE: the account may delegate the url to others
        /// </summary>
        Delegate = 0x40000000
    }
}
