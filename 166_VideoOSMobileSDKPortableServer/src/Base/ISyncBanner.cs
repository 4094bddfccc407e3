using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Interface for Sync Banner
    /// </summary>
    public interface ISyncBanner
    {
        /// <summary>
        /// Get the banner.
        /// </summary>
        GetBannersResponse GetBanners(System.TimeSpan timeout);
    }

}
