using System;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The sync interface.
    /// </summary>
    public interface ISmartMapSync
    {
        /// <summary>
        /// Command for getting all tile servers.
        /// </summary> 
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>GetTileServersResponse.</returns>
        GetTileServersResponse GetTileServers(TimeSpan timeout);
    }
}
