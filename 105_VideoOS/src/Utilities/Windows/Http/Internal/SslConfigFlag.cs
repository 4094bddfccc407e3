using System;

namespace VideoOS.Utilities.Windows.Http.Internal
{
    /// <summary>
    /// SSL config flag
    /// </summary>
    [Flags]
    internal enum SslConfigFlag
    {
        /// <summary>
        /// No flags set
        /// </summary>
        None = 0,
        /// <summary>
        /// Use DSMapper
        /// </summary>
        UseDSMapper = 0x00000001,
        /// <summary>
        /// Negotiate client certificates
        /// </summary>
        NegotiateClientCertificates = 0x00000002,
        /// <summary>
        /// Do not route to raw ISAPI filters
        /// </summary>
        DoNotRouteToRawIsapiFilters = 0x00000004
    }
}
