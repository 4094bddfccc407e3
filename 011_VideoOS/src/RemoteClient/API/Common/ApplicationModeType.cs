using System;

namespace VideoOS.RemoteClient.API.Common
{
    /// <summary>
    /// Type of Application modes in the client
    /// </summary>
    public enum ApplicationModeType
    {
        /// <summary>
        /// Live mode
        /// </summary>
        LiveMode = 1,
        /// <summary>
        /// Browse mode
        /// </summary>
        BrowseMode = 2,
        /// <summary>
        /// Setup mode
        /// </summary>
        SetupMode = 3
    }
}
