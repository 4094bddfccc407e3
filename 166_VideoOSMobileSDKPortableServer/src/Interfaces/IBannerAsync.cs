using System;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// This interface allows asynchronous access to banners
    /// </summary>
    public interface IBannerAsync
    {
        /// <summary>
        /// Get banners
        /// 
        /// Responds with Banner Response - gets banners
        /// </summary>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult GetBanners(
            OnResponse<GetBannersResponse> onSuccess = null,
            OnResponse<GetBannersResponse> onFail = null);

        /// <summary>
        /// Check for changes for banners
        /// 
        /// Responds with check for change response - indication of change or no change
        /// </summary>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult CheckForBannerChanges(
            OnResponse<CheckForChangesResponse> onSuccess = null,
            OnResponse<CheckForChangesResponse> onFail = null);
    }
}
