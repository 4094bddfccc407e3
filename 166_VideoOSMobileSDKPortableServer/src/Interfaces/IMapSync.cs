using System;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The sync interface.
    /// </summary>
    public interface IMapSync
    {
        /// <summary>
        /// Command for getting map item.
        /// </summary>
        /// <param name="mapParams">Map parameters.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>GetMapItemResponse.</returns>
        GetMapItemResponse GetMapItem(MapParams mapParams, TimeSpan timeout);

        /// <summary>
        /// Command for validating map item.
        /// Validate if item is in database.
        /// Editing map items is only enabled if current user has permission to edit corresponding item (MapUser -> Edit).  
        /// </summary>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>BaseCommandResponse.</returns>
        BaseCommandResponse ValidateMapItem(TimeSpan timeout);
    }
}
