/*
 * Starts and deletes investigation exports over a shared connection. Each callback overload builds
 * a Command from ExportParams and sends it. Each TimeSpan overload reuses that builder with no
 * callbacks and waits on the result. Error state comes from the connection.
 */
using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    public class InvestigationExportsCommands : IInvestigationExportsAsync, IInvestigationExportsSync, IErrorResult
    {
        private readonly IConnection _connection;
        private readonly IErrorResult _errorResult;

        public InvestigationExportsCommands(IConnection connection)
        {
            _connection = connection;
            // The as cast gives null if the connection does not implement IErrorResult, and the
            // error properties then have nothing to read.
            _errorResult = connection as IErrorResult;
        }

        public IAsyncResult StartInvestigationExport(ExportParams exportParams, OnResponse<StartExportResponse> onSuccess = null, OnResponse<StartExportResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.StartInvestigationExport);

            // Export details come only from ExportParams through ConvertToCommand. Because the
            // command is passed by ref, whatever instance it leaves is the one sent.
            exportParams.ConvertToCommand(ref command);

            // The factory makes the callbacks receive a StartExportResponse instead of a
            // BaseCommandResponse.
            var asyncResult = _connection.SendCommand(command, onSuccess, onFail, response => { return new StartExportResponse(response); });
            return asyncResult;
        }

        /// <summary>
        /// Delete takes the same ExportParams type as start, so the export is identified by
        /// whatever ConvertToCommand writes.
        /// </summary>
        public IAsyncResult DeleteInvestigationExport(ExportParams exportParams, OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.DeleteInvestigationExport);

            exportParams.ConvertToCommand(ref command);

            var asyncResult = _connection.SendCommand(command, onSuccess, onFail);
            return asyncResult;
        }

        public StartExportResponse StartInvestigationExport(ExportParams exportParams, TimeSpan timeout)
        {
            var asyncResult = StartInvestigationExport(exportParams);
            // Waits up to the timeout, then the result is wrapped to match the type the callback
            // path produces.
            var result = _connection.ProcessResult(asyncResult, timeout);
            return new StartExportResponse(result);
        }

        public BaseCommandResponse DeleteInvestigationExport(ExportParams exportParams, TimeSpan timeout)
        {
            var asyncResult = DeleteInvestigationExport(exportParams);
            var result = _connection.ProcessResult(asyncResult, timeout);
            return result;
        }

        /// <summary>
        /// Reads through to the connection each time, so it reports the connection's current error
        /// state.
        /// </summary>
        public Command.CommandResultTypes Result
        {
            get => _errorResult.Result;
        }

        public string ErrorMessage
        {
            get => _errorResult.ErrorMessage;
        }

        public ErrorCodes ErrorCode
        {
            get => _errorResult.ErrorCode;
        }
    }
}
