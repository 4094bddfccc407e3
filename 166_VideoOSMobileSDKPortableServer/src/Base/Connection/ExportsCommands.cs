/*
 * Sends the export commands `GetExport` and `CreateExportDownloadLink` through an `IConnection`.
 * Each asynchronous method builds a `Command` of the right kind, adds its inputs as string
 * parameters, and passes it to `SendCommand` along with a converter that wraps the raw response in
 * a typed result for the callbacks. Each synchronous overload calls its asynchronous partner
 * without callbacks. It then hands the returned `IAsyncResult` to `ProcessResult` to wait up to
 * the timeout, and wraps whatever comes back in the same typed response.
 */
using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    public class ExportsCommands : IExportSync, IExportAsync
    {
        /// <summary>
        /// This connection is supplied by the creator. All commands from this class go through it.
        /// </summary>
        private readonly IConnection _connection;

        public ExportsCommands(IConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Synchronous path. It sends through the callback-free asynchronous overload and then
        /// waits on the connection for at most `timeout`.
        /// </summary>
        public GetExportResponse GetExport(Guid exportId, TimeSpan timeout)
        {
            var homeAsyncResult = GetExport(exportId);
            var response = _connection.ProcessResult(homeAsyncResult, timeout);
            return new GetExportResponse(response);
        }

        public CreateExportDownloadLinkResponse CreateExportDownloadLink(ExportParams exportParams, TimeSpan timeout)
        {
            var homeAsyncResult = CreateExportDownloadLink(exportParams);
            var response = _connection.ProcessResult(homeAsyncResult, timeout);
            return new CreateExportDownloadLinkResponse(response);
        }

        #region Asynchronous methods

        /// <summary>
        /// Both callbacks are optional. With neither one, the caller has to use the returned
        /// `IAsyncResult` to get the outcome.
        /// </summary>
        public IAsyncResult GetExport(Guid exportId, OnResponse<GetExportResponse> onSuccess = null,
            OnResponse<GetExportResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.GetExport);
            // `Guid.ToString()` uses the default hyphenated format, for example 8-4-4-4-12 hex
            // digits.
            command.InputParams.Add(new Parameter("ExportId", exportId.ToString()));

            // The final lambda turns the raw response into a `GetExportResponse` before
            // `onSuccess` or `onFail` receives it.
            return _connection.SendCommand(command, onSuccess, onFail,
                response => new GetExportResponse(response));
        }

        public IAsyncResult CreateExportDownloadLink(ExportParams exportParams,
            OnResponse<CreateExportDownloadLinkResponse> onSuccess = null, OnResponse<CreateExportDownloadLinkResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.CreateExportDownloadLink);
            // Each of the three fields is sent as its `ToString()` text under a fixed parameter
            // name.
            command.InputParams.Add(new Parameter("ExportId", exportParams.ExportId.ToString()));
            command.InputParams.Add(new Parameter("InvestigationId", exportParams.InvestigationId.ToString()));
            command.InputParams.Add(new Parameter("Type", exportParams.Type.ToString()));

            return _connection.SendCommand(command, onSuccess, onFail,
                response => new CreateExportDownloadLinkResponse(response));
        }

        #endregion
    }
}
