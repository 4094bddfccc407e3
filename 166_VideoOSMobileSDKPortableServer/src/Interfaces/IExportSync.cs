using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Export interface
    /// </summary>
    public interface IExportSync
    {
        /// <summary>
        /// Check status for provided export id
        /// </summary>
        /// <param name="exportId">Id for export to check</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing export data</returns>
        GetExportResponse GetExport(Guid exportId, TimeSpan timeout);

        /// <summary>
        /// Create export for investigation providing either sharpening, bitrate or maximum FPS for export.
        /// 
        /// Download link is created and can be fetched with GetExport
        /// </summary>
        /// <param name="exportParams">Parameters for export</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing status for create export request</returns>
        CreateExportDownloadLinkResponse CreateExportDownloadLink(ExportParams exportParams, TimeSpan timeout);
    }
}
