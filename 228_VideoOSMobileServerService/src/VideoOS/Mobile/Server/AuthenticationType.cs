using System;

namespace VideoOS.Mobile.Server
{
    /// <summary>
    /// Type of XPCO Authentication
    /// </summary>
    internal enum AuthenticationType
    {
        /// <summary>
        /// Basic credentials
        /// </summary>
        Basic = 0,
        /// <summary>
        /// Windows account
        /// </summary>
        Windows = 1,
        /// <summary>
        /// Windows account - default to service account
        /// </summary>
        WindowsDefault = 2
    }
}
