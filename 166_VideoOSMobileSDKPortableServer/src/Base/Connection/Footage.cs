/*
 * Asks the server for a stream to upload a footage file to, giving the file name, the size and an
 * optional footage name. The asynchronous overload builds a `RequestFootageStream` command and
 * sends it through the connection, with a converter for the callbacks. The synchronous overload
 * sends the same command without callbacks and waits via `ProcessResult`.
 */
using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    public class Footage : IFootageAsync, IFootageSync
    {
        /// <summary>
        /// This connection is supplied by the creator. The request is sent through it.
        /// </summary>
        private readonly IConnection _connection;

        public Footage(IConnection connection)
        {
            _connection = connection;
        }

        public IAsyncResult RequestFootageUploadStream(string fileName, long fileSize, string footageName = "", OnResponse<RequestFootageStreamResponse> onSuccess = null,
            OnResponse<RequestFootageStreamResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.RequestFootageStream);
            command.InputParams.Add(new Parameter("FileName", fileName));
            // The long size goes through `ParamsHelper.LongConvertionTo` rather than `ToString`,
            // so it uses that helper's text form.
            command.InputParams.Add(new Parameter("FileSize", ParamsHelper.LongConvertionTo(fileSize)));
            // A null, empty or whitespace-only footage name, which includes the default `""`,
            // leaves out the `FootageName` parameter entirely instead of sending a blank value.
            if (!string.IsNullOrWhiteSpace(footageName))
            {
                command.InputParams.Add(new Parameter("FootageName", footageName));
            }
            return _connection.SendCommand(command, onSuccess, onFail,
                response => new RequestFootageStreamResponse(response));
        }

        /// <summary>
        /// Unlike the asynchronous overload, this one requires `footageName`. Passing `""` still
        /// omits it from the command.
        /// </summary>
        public RequestFootageStreamResponse RequestFootageUploadStream(string fileName, long fileSize, string footageName, TimeSpan timeout)
        {
            var homeAsyncResult = RequestFootageUploadStream(fileName, fileSize, footageName);
            var response = _connection.ProcessResult(homeAsyncResult, timeout);
            return new RequestFootageStreamResponse(response);
        }
    }
}
