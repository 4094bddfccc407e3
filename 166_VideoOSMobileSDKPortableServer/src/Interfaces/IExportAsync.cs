using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Export interface
    /// </summary>
    public interface IExportAsync
    {
        /// <summary>
        /// Check status for provided export id
        /// </summary>
        /// <param name="exportId">Id for export to check</param>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult GetExport(Guid exportId, OnResponse<GetExportResponse> onSuccess = null,
            OnResponse<GetExportResponse> onFail = null);

        /// <summary>
        /// Create export
        /// 
        /// Download link is created and can be fetched with GetExport
        /// </summary>
        /// <param name="exportParams">Parameters for export</param>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult CreateExportDownloadLink(ExportParams exportParams,
            OnResponse<CreateExportDownloadLinkResponse> onSuccess = null,
            OnResponse<CreateExportDownloadLinkResponse> onFail = null);
    }
}
