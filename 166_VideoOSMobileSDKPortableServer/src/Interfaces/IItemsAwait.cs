using System.Threading.Tasks;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Task-based form of item retrieval. The timeout bounds how long the returned task may wait
    /// for the server, matching the blocking and callback forms of the same command.
    /// </summary>
    public interface IItemsAwait
    {
        /// <summary>
        /// Command for getting items.
        /// </summary>
        /// <param name="itemParams">Item parameters.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>GetAllItemsResponse.</returns>
        Task<GetAllItemsResponse> GetItemsAsync(ItemParams itemParams, System.TimeSpan timeout);
    }
}
