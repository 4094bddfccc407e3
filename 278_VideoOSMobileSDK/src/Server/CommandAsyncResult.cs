/*
 * Carries the outcome of one command sent over a connection through the standard IAsyncResult
 * pattern. It starts as an incomplete Error result with an unsignaled wait handle. ProcessResult
 * receives the server's response and the original request, copies the first command's status, and
 * on an OK status turns the output into a typed response object stored in AsyncState. Only after
 * every field is set does it mark completion and signal the handle, so a caller blocked on
 * AsyncWaitHandle sees a filled-in result.
 */
using ErrorCodes = VideoOS.Mobile.Portable.MetaChannel.ErrorCodes;
using System.Threading;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.VideoChannel;

namespace VideoOS.Mobile.SDK.Server
{
    internal class CommandAsyncResult : System.IAsyncResult, IErrorResult
    {
        /// <summary>
        /// Handed to the LiveVideo, PlaybackVideo and PushVideo objects built for stream replies,
        /// so they can send further commands on the same connection.
        /// </summary>
        private readonly IConnection _iConnection;
        private readonly ManualResetEvent _resetEvent;

        public CommandAsyncResult(IConnection iConnection)
        {
            _iConnection = iConnection;
            
            // These defaults hold until ProcessResult runs: a caller that reads the result before
            // completion sees Error and a null AsyncState.
            Result = Command.CommandResultTypes.Error;
            IsCompleted = false;
            CompletedSynchronously = false;
            AsyncState = null;
            // Created unsignaled because IsCompleted is false; ProcessResult is the only place
            // here that sets it.
            _resetEvent = new ManualResetEvent(IsCompleted);
        }

        public object AsyncState { get; private set; }

        public WaitHandle AsyncWaitHandle { get { return _resetEvent; } }

        public bool CompletedSynchronously { get; private set; }

        public bool IsCompleted { get; private set; }

        public Command.CommandResultTypes Result { get; private set; }

        public string ErrorMessage { get; private set; }

        public ErrorCodes ErrorCode { get; private set; }

        public void ProcessResult(CommunicationEntry response, CommunicationEntry request)
        {
            // Only the first command of the response is read. These reads sit before the try
            // block, so an exception from them leaves IsCompleted false and the handle unset.
            Result = response.Commands[0].GetCommandResultType();
            ErrorMessage = response.Commands[0].ErrorString;
            ErrorCode = response.Commands[0].GetErrorCode();

            if (Result == Command.CommandResultTypes.OK)
                try
                {
                    // The output parameters must be turned into a dictionary before any of the
                    // response constructors below read them by key.
                    response.Commands[0].ConvertToDictionary(Command.ParamsType.Output);
                    switch(response.Commands[0].GetCommandKind())
                    {
                        case Command.CommandKinds.Connect:
                            AsyncState = new ConnectResponse(response.Commands[0]);
                            break;
                        case Command.CommandKinds.Stream:
                            // A stream's byte order comes from the request, not the reply:
                            // SignalType must be present, and StreamType falls back to the HTTP
                            // description when absent.
                            request.Commands[0].ConvertToDictionary(Command.ParamsType.Input);
                            var inputRequest = request.Commands[0].GetDictionary(Command.ParamsType.Input);
                            var typeAsChars = inputRequest["SignalType"];
                            var byteOrderAsChars = Enums.EnumsHelper.GetDescription(VideoParamsHelper.StreamType.HTTP);
                            if (inputRequest.ContainsKey("StreamType"))
                                byteOrderAsChars = inputRequest["StreamType"];
                            
                            // Only a TCP stream type gives big endian. For example, a request with
                            // no StreamType falls back to HTTP and so yields little endian, which
                            // the reply's own ByteOrder parameter can still override in
                            // RequestStreamResponse.
                            VideoParamsHelper.ByteOrder bo = byteOrderAsChars == Enums.EnumsHelper.GetDescription(VideoParamsHelper.StreamType.TCP) ? VideoParamsHelper.ByteOrder.BIG_ENDIAN : VideoParamsHelper.ByteOrder.LITTLE_ENDIAN;
                            // Each signal type gets its own video wrapper; any other value throws
                            // NotSupportedException, which the catch below turns into an Error
                            // result.
                            if (typeAsChars == Enums.EnumsHelper.GetDescription(VideoParamsHelper.SignalType.LIVE))
                                AsyncState = new LiveVideo(new RequestStreamResponseLive(response.Commands[0], bo), _iConnection);
                            else if (typeAsChars == Enums.EnumsHelper.GetDescription(VideoParamsHelper.SignalType.PLAYBACK))
                                AsyncState = new PlaybackVideo(new RequestStreamResponsePlayback(response.Commands[0], bo), _iConnection);
                            else if (typeAsChars == Enums.EnumsHelper.GetDescription(VideoParamsHelper.SignalType.AUDIO))
                                AsyncState = new PushVideo(new RequestStreamResponseUpload(response.Commands[0], bo), _iConnection);
                            else
                                throw new System.NotSupportedException();
                            break;
                        case Command.CommandKinds.GetSubView:
                            AsyncState = new GetSubItemsResponse(response.Commands[0]);
                            break;
                        case Command.CommandKinds.GetThumbnail:
                            AsyncState = new GetThumbnailResponse(response.Commands[0]);
                            break;
                        case Command.CommandKinds.GetServerStatus:
                            AsyncState = new GetServerStatusResponse(response.Commands[0]);
                            break;
                        case Command.CommandKinds.GetPTZPresets:
                            AsyncState = new GetPtzPresetsResponse(response.Commands[0]);
                            break;
                        case Command.CommandKinds.StartExport:
                            AsyncState = new StartExportResponse(response.Commands[0]);
                            break;
                        case Command.CommandKinds.GetExport:
                            AsyncState = new GetExportResponse(response.Commands[0]);
                            break;
                        case Command.CommandKinds.GetConfig:
                            AsyncState = new GetConfigurationResponse(response.Commands[0]);
                            break;
                        // These kinds carry no output object, so AsyncState stays null even on
                        // success.
                        case Command.CommandKinds.PTZ:
                        case Command.CommandKinds.ModifyPlayback:
                        case Command.CommandKinds.Disconnect:
                        case Command.CommandKinds.SetConfig:
                        default:
                            break;
                    }
                }
                catch (System.Exception e)
                {
                    // Any failure while building the typed response downgrades the result to Error
                    // with a fixed message, while ErrorCode keeps the value copied from the
                    // response.
                    Log.Log.Error("CommandAsyncResult.ProcessResult", e.Message);
                    Result = Command.CommandResultTypes.Error;
                    ErrorMessage = "Wrong Server Response !";
                }

            // Completion is flagged and the handle set last, after every property is written, so a
            // waiter woken by the handle reads final values.
            IsCompleted = true;
            _resetEvent.Set();
        }
    }
}
