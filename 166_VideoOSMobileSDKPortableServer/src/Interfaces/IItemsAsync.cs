using System;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The async interface.
    /// </summary>
    public interface IItemsAsync
    {
        /// <summary>
        /// Command for getting items.
        /// </summary>
        /// <param name="itemParams">Item parameters.</param>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult GetItems(ItemParams itemParams, OnResponse<GetAllItemsResponse> onSuccess = null, OnResponse<GetAllItemsResponse> onFail = null);
    }
}
