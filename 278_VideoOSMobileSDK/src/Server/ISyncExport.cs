using System;
using VideoOS.Mobile.VideoChannel;

namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// Synchronous message handling for export commands.
    /// </summary>
    public interface ISyncExport
    {
        /// <summary>
        /// StartExport generates a new export creation job and starts it running. Note that to follow progress
        /// expect this call to return immediately and then call GetExport.
        /// </summary>
        /// <param name="pParams">Export parameters.</param>
        /// <param name="timeout">How long operation has to go.</param>
        /// <returns>StartExportResponse.</returns>
        StartExportResponse StartExport(ExportParams pParams, TimeSpan timeout);

        /// <summary>
        /// GetExport returns the export while creatiing against the GUID received from StartExport.
        /// </summary>
        /// <param name="exportId">ID for export job.</param>
        /// <param name="timeout">How long operation has to go.</param>
        /// <returns>GetExportResponse.</returns>
        GetExportResponse GetExport(Guid exportId, TimeSpan timeout);

        /// <summary>
        /// DeleteExport deletes the export.
        /// </summary>
        /// <param name="exportId">ID for export job.</param>
        /// <param name="timeout">How long operation has to go.</param>
        /// <returns>If success.</returns>
        bool DeleteExport(Guid exportId, TimeSpan timeout);
    }
}
