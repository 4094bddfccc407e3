using System;
using VideoOS.Mobile.VideoChannel;

namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// Asynchronous message handling for sync export commands. See IAsyncModeCallback for information about
    /// how to processes commands that is sent asyncronously.
    /// </summary>
    public interface IAsyncExport
    {
        /// <summary>
        /// Start asynchronous export with StartExport.
        /// </summary>
        /// <param name="pParams">Export parameters.</param>
        /// <returns>IAsyncResult, can process with ProcessIAsyncResult.</returns>
        IAsyncResult StartExport(ExportParams pParams);

        /// <summary>
        /// Get progress for asynchronous export with GetExport.
        /// </summary>
        /// <param name="exportId">ID for export job retrieved from StartExport.</param>
        /// <returns>IAsyncResult, can process with ProcessIAsyncResult.</returns>
        IAsyncResult GetExport(Guid exportId);

        /// <summary>
        /// Delete for asynchronous export with DeleteExport.
        /// </summary>
        /// <param name="exportId">ID for export job retrieved from StartExport.</param>
        /// <returns>IAsyncResult, can process with ProcessIAsyncResult.</returns>
        IAsyncResult DeleteExport(Guid exportId);
    }
}
