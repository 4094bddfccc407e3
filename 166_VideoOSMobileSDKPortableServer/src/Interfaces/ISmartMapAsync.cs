using System;

using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The async interface.
    /// </summary>
    public interface ISmartMapAsync
    {
        /// <summary>
        /// Command for getting all tile servers.
        /// </summary>
        /// <param name="onSuccess">Called when action is completed successfully.</param>
        /// <param name="onFail">Called when action is completed with some error.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult GetTileServers(OnResponse<GetTileServersResponse> onSuccess = null, 
            OnResponse<GetTileServersResponse> onFail = null);
    }
}
