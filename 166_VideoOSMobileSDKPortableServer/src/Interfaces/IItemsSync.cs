using System;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;


namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The sync interface.
    /// </summary>
    public interface IItemsSync
    {
        /// <summary>
        /// Command for getting items.
        /// </summary>
        /// <param name="itemParams">Item parameters.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>GetAllItemsResponse.</returns>
        GetAllItemsResponse GetItems(ItemParams itemParams, TimeSpan timeout);
    }
}
