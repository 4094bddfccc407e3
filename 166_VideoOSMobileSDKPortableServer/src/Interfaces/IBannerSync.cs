using System;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// This interface allows synchronous access to banners
    /// </summary>
    public interface IBannerSync
    {
        /// <summary>
        /// Get banners
        /// 
        /// Responds with Banner Response - gets banners
        /// </summary>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing banner data</returns>
        GetBannersResponse GetBanners(TimeSpan timeout);

        /// <summary>
        /// Check for changes for banners
        ///
        /// Responds with check for change response - indication of change or no change
        /// </summary>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing changed response</returns>
        CheckForChangesResponse CheckForBannerChanges(TimeSpan timeout);
    }
}
