using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Interface for Sync Map
    /// </summary>
    public interface ISyncMap
    {
        /// <summary>
        /// Get the given resource/resources for a given show date
        /// Note: Maps feature is deprecated
        /// </summary>
        GetMapItemResponse GetMapItem(VideoOS.Mobile.Portable.VideoChannel.Params.MapParams mapParams, System.TimeSpan timeout);

        /// <summary>
        /// Validate the client map cache by sending requested entity IDs. Will be returned with a resource ID's and entities only if a resource/entity is not cached on the client.
        /// Note: Maps feature is deprecated
        /// </summary>
        bool ValidateMapItem(System.TimeSpan timeout);
    }
}
