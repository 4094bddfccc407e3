using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Investigation exports interface
    /// </summary>
    public interface IInvestigationExportsSync
    {
        /// <summary>
        /// Start investigation export
        /// </summary>
        /// <param name="exportParams">Parameters to export</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing status for the create investigation export request</returns>
        StartExportResponse StartInvestigationExport(ExportParams exportParams, TimeSpan timeout);

        /// <summary>
        /// Delete an investigation export from server
        /// </summary>
        /// <param name="exportParams">Parameters for investigation export</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and command delete investigation export result</returns>
        BaseCommandResponse DeleteInvestigationExport(ExportParams exportParams, TimeSpan timeout);
    }
}
