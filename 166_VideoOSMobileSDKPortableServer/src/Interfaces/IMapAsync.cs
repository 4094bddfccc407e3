using System;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The async interface.
    /// </summary>
    public interface IMapAsync
    {
        /// <summary>
        /// Command for getting map item.
        /// </summary>
        /// <param name="mapParams">Map parameters.</param>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult GetMapItem(MapParams mapParams, 
            OnResponse<GetMapItemResponse> onSuccess = null, 
            OnResponse<GetMapItemResponse> onFail = null);


        /// <summary>
        /// Command for validating map item.
        /// Validate if item is in database.
        /// Editing map items is only enabled if current user has permission to edit corresponding item (MapUser -> Edit).  
        /// </summary>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult ValidateMapItem(OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null);
    }
}
