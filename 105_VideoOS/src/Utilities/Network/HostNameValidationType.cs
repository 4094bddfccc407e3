using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Utilities.Network
{
    /// <summary>
    /// Defined how to validate the address
    /// </summary>
    public enum HostNameValidationType
    {
        /// <summary>
        /// Strict Validation against RFC1123 (http://tools.ietf.org/html/rfc1123#section-2)
        /// </summary>
        Strict,

        /// <summary>
        /// Relaxed Validation against RFC1123 (http://tools.ietf.org/html/rfc1123#section-2) 
        /// but also allows the use of '_' (underscore) in the host name. This is non-compliant with the RFC.
        /// </summary>
        Relaxed
    }
}
