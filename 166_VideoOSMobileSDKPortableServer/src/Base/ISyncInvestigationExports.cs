using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Interface for Sync Investigation specific exports
    /// </summary>
    public interface ISyncInvestigationExports
    {
        /// <summary>
        /// Starts or updates an export process for retrieving a single video sequence of Video, Audio, Bookmark and motion. Will replace an existing export if exportId is set and valid.
        /// </summary>
        StartExportResponse StartInvestigationExport(VideoOS.Mobile.Portable.VideoChannel.Params.ExportParams exportParams, System.TimeSpan timeout);

        /// <summary>
        /// Deletes an export from the managed center of export and free the resources from the server.
        /// </summary>
        bool DeleteInvestigationExport(VideoOS.Mobile.Portable.VideoChannel.Params.ExportParams exportParams, System.TimeSpan timeout);
    }
}
