using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Interface for Sync Export
    /// </summary>
    public interface ISyncExport
    {
        /// <summary>
        /// (Deprecated) Starts the export process for retrieving a single video sequence of Video, Audio and Bookmark. (export Event is not supported by the Resource Server.)
        /// </summary>
        StartExportResponse StartExport(VideoOS.Mobile.Portable.VideoChannel.Params.ExportParams pParams, System.TimeSpan timeout);

        /// <summary>
        /// (Deprecated) Gets retrieval progress of the requested export sequence.
        /// </summary>
        GetExportResponse GetExport(System.Guid exportId, System.TimeSpan timeout);

        /// <summary>
        /// (Deprecated) Deletes the exported instance from the managed centre stage of export and free the resources from the server.
        /// </summary>
        bool DeleteExport(System.Guid exportId, System.TimeSpan timeout);
    }
}
