using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Investigation exports interface
    /// 
    /// Use async method since callbacks are called when the underlying async delegate is triggered (when return Pending == false)
    /// </summary>
    public interface IInvestigationExportsAsync
    {
        /// <summary>
        /// Start investigation export
        /// </summary>
        /// <param name="exportParams">Parameters to export</param>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult StartInvestigationExport(ExportParams exportParams,
            OnResponse<StartExportResponse> onSuccess = null,
            OnResponse<StartExportResponse> onFail = null);

        /// <summary>
        /// Delete an investigation export from server
        /// </summary>
        /// <param name="exportParams">Parameters for investigation export</param>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult DeleteInvestigationExport(ExportParams exportParams,
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null);
    }
}
