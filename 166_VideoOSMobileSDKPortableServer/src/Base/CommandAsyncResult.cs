/*
 * Provides completion objects for commands sent over a connection, each with a ManualResetEvent
 * that callers wait on. ProcessResult fills the object from the server's reply: it reads the first
 * command's result type, error text and code, converts its response parameters to a dictionary,
 * and calls the virtual OnCommand on success or OnError otherwise. Whatever the hook returns
 * becomes AsyncState. CommandAsyncResult maps command kinds to typed responses, while the stream
 * and playback-controller variants read the original request's SignalType and StreamType to build
 * video objects or reinitialize an existing one. CommandResult is a settable holder that copies
 * values from other results.
 */
using System;
using System.Threading;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Base.Video;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    #region Async

    /// <summary>
    /// Starts as NotProcessed and not completed, and only ProcessResult moves it to completed.
    /// Every result property has a private setter, so the constructor and ProcessResult are the
    /// only writers.
    /// </summary>
    internal class CommandAsyncResultBase : IAsyncResult, IErrorResult
    {
        /// <summary>
        /// Created unsignaled and set by ProcessResult. Nothing here resets it, so after completion
        /// every wait returns at once.
        /// </summary>
        private readonly ManualResetEvent _resetEvent;

        /// <summary>
        /// Kept for subclasses, which pass it to the video and playback objects they create.
        /// </summary>
        public IConnection Connection { get; private set; }
        public CommandAsyncResultBase(IConnection iConnection)
        {
            Connection = iConnection;

            Result = Command.CommandResultTypes.NotProcessed;
            IsCompleted = false;
            CompletedSynchronously = false;
            AsyncState = null;
            // The event starts in the same state as IsCompleted, which is unsignaled.
            _resetEvent = new ManualResetEvent(IsCompleted);
        }

        #region Implementation of IAsyncResult

        /// <summary>
        /// Holds the object returned by OnCommand or OnError. It stays null until ProcessResult
        /// runs, and also stays null if the hook throws or returns null.
        /// </summary>
        public object AsyncState { get; private set; }

        public System.Threading.WaitHandle AsyncWaitHandle
        {
            // Returns the same event on every call, so a caller may keep the reference.
            get { return _resetEvent; }
        }

        public bool CompletedSynchronously { get; private set; }
        public bool IsCompleted { get; private set; }

        #endregion

        #region Implementation of IErrorResult
        public Command.CommandResultTypes Result { get; private set; }
        public string ErrorMessage { get; private set; }
        public ErrorCodes ErrorCode { get; private set; }
        #endregion

        #region Extended


        /// <summary>
        /// Hook for non-success replies. The base returns null, so AsyncState stays null on failure
        /// unless a subclass overrides this.
        /// </summary>
        public virtual object OnError(Command request, Command response)
        {
            return null;
        }


        /// <summary>
        /// Hook for successful replies. The base wraps the reply in a plain BaseCommandResponse.
        /// </summary>
        public virtual object OnCommand(Command request, Command response)
        {
            return new BaseCommandResponse(response);
        }
        /// <summary>
        /// Takes the server's reply first and the original request second, and uses only the first
        /// command of each. Each call overwrites the result fields and sets the event again.
        /// </summary>
        public void ProcessResult(CommunicationEntry response, CommunicationEntry request)
        {
            // These three reads sit outside the try blocks. The reply must hold at least one
            // command; otherwise the exception leaves IsCompleted false and the event unset.
            Result = response.Commands[0].GetCommandResultType();
            ErrorMessage = response.Commands[0].ErrorString;
            ErrorCode = response.Commands[0].GetErrorCode();
            if (Result == Command.CommandResultTypes.Success)
            {
                try
                {
                    // The reply's parameters are turned into a dictionary before OnCommand, so
                    // response classes can read keys such as ItemId from it.
                    response.Commands[0].ConvertToDictionary(Command.ParamsType.Response);
                    AsyncState = OnCommand(request.Commands[0], response.Commands[0]);
                }
                catch (Exception e)
                {
                    // An exception in conversion or in building the response object turns the
                    // result into NotProcessed with a fixed message. A Success result therefore
                    // remains only when the response object was built.
                    Logger.Instance.Log(LogContent.DebugWithMessagesFiles, "CommandAsyncResult.ProcessResult", e.Message, null);
                    Result = Command.CommandResultTypes.NotProcessed;
                    ErrorMessage = "Wrong Server Response !";
                }
            }
            else
            {
                try
                {
                    response.Commands[0].ConvertToDictionary(Command.ParamsType.Response);
                    // On the failure path, exceptions are only logged. The server's result type,
                    // message and code stay as read above, and AsyncState may remain null.
                    AsyncState = OnError(request.Commands[0], response.Commands[0]);
                }
                catch (Exception e)
                {
                    Logger.Instance.Log(LogContent.DebugWithMessagesFiles, "CommandAsyncResult.ProcessResult - Error", e.Message, null);
                }
            }
            // IsCompleted is set before the event, so a thread woken by the handle already sees
            // the completed state.
            IsCompleted = true;
            _resetEvent.Set();
        }
        #endregion
    }
    /// <summary>
    /// Class to handle processing of asynchronously client-server messages flow
    /// Fills up response from server with appropriate response data (response class defines how response should be processed and what parts of response are available)
    /// Please see BaseCommandResponse classes
    /// </summary>
    internal class CommandAsyncResult : CommandAsyncResultBase
    {
        public CommandAsyncResult(IConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// Picks the response class by the kind of the reply command, not the request. Several
        /// kinds share a class: both still-image kinds give GetThumbnailResponse, both export
        /// starts give StartExportResponse, and creating, updating or deleting a server
        /// configuration gives AddressBookServiceResponse. Any unlisted kind becomes a
        /// BaseCommandResponse. A constructor that throws on a malformed reply leads ProcessResult
        /// to report NotProcessed.
        /// </summary>
        public override object OnCommand(Command request, Command response)
        {
            object state;

            switch (response.GetCommandKind())
            {
                case Command.CommandKinds.AddressBookLookups:
                    state = new GetSubItemsResponse(response);
                    break;
                case Command.CommandKinds.AddressBookInitialLookups:
                    state = new GetAllItemsResponse(response);
                    break;
                case Command.CommandKinds.CurrentStillImage:
                case Command.CommandKinds.LatestStillImage:
                    state = new GetThumbnailResponse(response);
                    break;
                case Command.CommandKinds.RequestServerStatus:
                    state = new GetServerStatusResponse(response);
                    break;
                case Command.CommandKinds.RequestPtzPresets:
                    state = new GetPtzPresetsResponse(response);
                    break;
                case Command.CommandKinds.StartExport:
                case Command.CommandKinds.StartExportWithProgress:
                    state = new StartExportResponse(response);
                    break;
                case Command.CommandKinds.RequestExport:
                    state = new GetExportResponse(response);
                    break;
                case Command.CommandKinds.RequestConfiguration:
                    state = new GetConfigurationResponse(response);
                    break;
                case Command.CommandKinds.RequestActions:
                    state = new GetActionsResponse(response);
                    break;
                case Command.CommandKinds.RequestSequences:
                    state = new GetSequencesResponse(response);
                    break;
                case Command.CommandKinds.RequestCameraCapabilities:
                    state = new CameraCapabilitiesResponse(response);
                    break;
                case Command.CommandKinds.RequestRecordingTime:
                    state = new GetRecordingTimeResponse(response);
                    break;
                case Command.CommandKinds.RequestAlarmList:
                    state = new GetAlarmListResponse(response);
                    break;
                case Command.CommandKinds.RequestAlarmDataSettings:
                    state = new GetAlarmDataSettingsResponse(response);
                    break;
                case Command.CommandKinds.RequestPermittedUsers:
                    state = new GetPermittedUsersResponse(response);
                    break;
                case Command.CommandKinds.SendNotification:
                    state = new SendNotificationResponse(response);
                    break;
                case Command.CommandKinds.SendHeartbeatNotification:
                    state = new SendHeartbeatResponse(response);
                    break;
                case Command.CommandKinds.CreateInvestigation:
                    state = new CreateInvestigationResponse(response);
                    break;
                case Command.CommandKinds.GetInvestigations:
                    state = new GetInvestigationsResponse(response);
                    break;
                case Command.CommandKinds.Connect:
                    state = new ConnectResponse(response);
                    break;
                case Command.CommandKinds.CreateServerConfiguration:
                    state = new AddressBookServiceResponse(response);
                    break;
                case Command.CommandKinds.UpdateServerConfiguration:
                    state = new AddressBookServiceResponse(response);
                    break;
                case Command.CommandKinds.DeleteServerConfiguration:
                    state = new AddressBookServiceResponse(response);
                    break;
                case Command.CommandKinds.GetInvitationInformation:
                    state = new GetInvitationLinksResponse(response);
                    break;
                case Command.CommandKinds.RequestRegisteredDevices:
                    state = new GetRegisteredDevicesResponse(response);
                    break;
                case Command.CommandKinds.LiveMessage:
                    state = new LiveMessageResponse(response);
                    break;
                case Command.CommandKinds.RequestChanges:
                    state = new CheckForChangesResponse(response);
                    break;
                case Command.CommandKinds.RequestBanners:
                    state = new GetBannersResponse(response);
                    break;
                case Command.CommandKinds.RequestMapItem:
                    state = new GetMapItemResponse(response);
                    break;
                default:
                    state = new BaseCommandResponse(response);
                    break;
            }
            return state;
        }

        /// <summary>
        /// On a failed reply, only the create and delete server configuration kinds and NoCommand
        /// produce an object. UpdateServerConfiguration falls into the default and, like every
        /// other kind, leaves AsyncState null, so callers must check for null on failure.
        /// </summary>
        public override object OnError(Command request, Command response)
        {
            object state;

            switch (response.GetCommandKind())
            {
                case Command.CommandKinds.CreateServerConfiguration:
                    state = new AddressBookServiceResponse(response);
                    break;
                case Command.CommandKinds.DeleteServerConfiguration:
                    state = new AddressBookServiceResponse(response);
                    break;
                case Command.CommandKinds.NoCommand:
                    state = new BaseCommandResponse(response);
                    break;
                case Command.CommandKinds.UpdateServerConfiguration:
                default:
                    state = null;
                    break;
            }
            return state;
        }
    }

    /// <summary>
    /// Class to handle processing of asynchronously via video channel message flow, 
    /// 4. Fills up response from server with appropriate response data
    /// Please see BaseCommandResponse and RequestPlaybackControllerResponse classes
    /// </summary>
    internal class CreatePlaybackControllerAsyncResult : CommandAsyncResultBase
    {
        /// <summary>
        /// Read when the reply is processed, not at construction, so it must be set before
        /// ProcessResult runs to reach the response.
        /// </summary>
        public VideoParams VideoParams { get; set; }

        public CreatePlaybackControllerAsyncResult(IConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// Only a CreatePlayback reply yields a PlaybackController, built from the typed response,
        /// the connection and a fixed string. Other kinds are logged and wrapped in a
        /// BaseCommandResponse.
        /// </summary>
        public override object OnCommand(Command request, Command response)
        {
            object state;
            switch (response.GetCommandKind())
            {
                case Command.CommandKinds.CreatePlayback:
                    // The request's own parameters are converted here because ProcessResult
                    // converts only the reply's.
                    request.ConvertToDictionary(Command.ParamsType.Request);
                    var requestParams = request.GetDictionary(Command.ParamsType.Request);
                    var strBigEndian = VideoParamsHelper.StreamType.All.GetDescription();
                    if (requestParams.ContainsKey("StreamType"))
                    {
                        strBigEndian = requestParams["StreamType"];
                    }
                    // Byte order follows the requested StreamType, and only the VideoAndMetadata
                    // description gives LittleEndian. With no StreamType key the value defaults to
                    // the All description, which gives BigEndian like any other value.
                    var byteOrder = strBigEndian == VideoParamsHelper.StreamType.VideoAndMetadata.GetDescription()
                        ? VideoParamsHelper.ByteOrder.LittleEndian
                        : VideoParamsHelper.ByteOrder.BigEndian;
                    var tResponse = new RequestPlaybackControllerResponse(response, byteOrder) { VideoParams = VideoParams };
                    state = new Video.PlaybackController(tResponse, Connection, "MeltaLioMobile/Video");
                    break;
                default:
                    state = new BaseCommandResponse(response);
                    Logger.Instance.Log(LogContent.DebugWithMessagesFiles, "CreatePlaybackControllerAsyncResult.OnCommand",
                        "Wrong processing response object attached to this command kind: " + response.GetCommandKind(),
                        null);
                    break;
            }
            return state;
        }
    }

    /// <summary>
    /// Class to handle processing of asynchronously via video channel message flow, 
    /// 4. Fills up response from server with appropriate response data
    /// Please see BaseCommandResponse, RequestStreamResponseLive and RequestStreamResponsePlayback classes
    /// </summary>
    internal class CreateStreamAsyncResult : CommandAsyncResultBase
    {
        /// <summary>
        /// Passed to each video object this result creates.
        /// </summary>
        private readonly IOnVideoStream _onVideoStream;
        public VideoParams VideoParams { get; set; }
        /// <summary>
        /// Both parameter sets are copied into the response when the reply is processed.
        /// PlaybackParams is used only for playback streams, and push streams receive neither.
        /// </summary>
        public PlaybackParams PlaybackParams { get; set; }

        public CreateStreamAsyncResult(IConnection connection, IOnVideoStream onVideoStream) : base(connection)
        {
            this._onVideoStream = onVideoStream;
        }

        /// <summary>
        /// A RequestStream reply becomes a new video object chosen by the request's SignalType:
        /// Live gives LiveVideo, Playback gives PlaybackVideo and Push gives PushVideo. Any other
        /// signal type throws, which ProcessResult catches and reports as NotProcessed.
        /// </summary>
        public override object OnCommand(Command request, Command response)
        {
            object state;
            switch (response.GetCommandKind())
            {
                case Command.CommandKinds.RequestStream:
                    request.ConvertToDictionary(Command.ParamsType.Request);
                    var requestParams = request.GetDictionary(Command.ParamsType.Request);
                    var signalType = requestParams["SignalType"];
                    var strBigEndian = VideoParamsHelper.StreamType.All.GetDescription();
                    if (requestParams.ContainsKey("StreamType"))
                    {
                        strBigEndian = requestParams["StreamType"];
                    }
                    // Same rule as for playback controllers: VideoAndMetadata means LittleEndian,
                    // and a missing or any other StreamType means BigEndian.
                    var byteOrder = strBigEndian == VideoParamsHelper.StreamType.VideoAndMetadata.GetDescription()
                        ? VideoParamsHelper.ByteOrder.LittleEndian
                        : VideoParamsHelper.ByteOrder.BigEndian;
                    if (signalType == VideoParamsHelper.SignalType.Live.GetDescription())
                    {
                        var tResponse = new RequestStreamResponseLive(response, byteOrder) { VideoParams = VideoParams };
                        state = new LiveVideo(tResponse, Connection, _onVideoStream, "MeltaLioMobile/Video");
                    }
                    else if (signalType == VideoParamsHelper.SignalType.Playback.GetDescription())
                    {
                        var tResponse = new RequestStreamResponsePlayback(response, byteOrder) { VideoParams = VideoParams, PlaybackParams = PlaybackParams };
                        state = new PlaybackVideo(tResponse, Connection, _onVideoStream, "MeltaLioMobile/Video");
                    }
                    else if (signalType == VideoParamsHelper.SignalType.Push.GetDescription())
                    {
                        // Push responses are built without VideoParams or PlaybackParams.
                        var tResponse = new RequestStreamResponseUpload(response, byteOrder);
                        state = new PushVideo(tResponse, Connection, _onVideoStream, "MeltaLioMobile/Video");
                    }
                    else
                    {
                        throw new NotImplementedException();
                    }
                    break;
                default:
                    state = new BaseCommandResponse(response);
                    Logger.Instance.Log(LogContent.DebugWithMessagesFiles, "ReconnectStreamAsyncResult.OnCommand",
                        "Wrong processing response object attached to this command kind: " + response.GetCommandKind(),
                        null);
                    break;
            }
            return state;
        }
    }

    /// <summary>
    /// Class to handle processing of asynchronously via video channel message flow, 
    /// 5b. Fills up response from server with appropriate response data
    /// Please see BaseCommandResponse, RequestStreamResponseLive and RequestStreamResponsePlayback classes
    /// </summary>
    internal class ReconnectStreamAsyncResult : CommandAsyncResultBase
    {
        /// <summary>
        /// The existing video object that the new stream response reinitializes, instead of a new
        /// object being created.
        /// </summary>
        private readonly Video.IBaseVideo _video;
        public ReconnectStreamAsyncResult(IConnection connection, Video.IBaseVideo video) : base(connection)
        {
            this._video = video;
        }

        /// <summary>
        /// On reconnect, the reply reinitializes the video passed in. Live and playback responses
        /// go through IVideoDownload, push responses through IVideoUpload, and the response itself
        /// becomes AsyncState. If the video lacks the interface matching the request's SignalType,
        /// the as-cast gives null and the call throws, so ProcessResult reports NotProcessed.
        /// </summary>
        public override object OnCommand(Command request, Command response)
        {
            object state;
            switch (response.GetCommandKind())
            {
                case Command.CommandKinds.RequestStream:
                    request.ConvertToDictionary(Command.ParamsType.Request);
                    var requestParams = request.GetDictionary(Command.ParamsType.Request);
                    var signalType = requestParams["SignalType"];
                    var strBigEndian = VideoParamsHelper.StreamType.All.GetDescription();
                    if (requestParams.ContainsKey("StreamType"))
                    {
                        strBigEndian = requestParams["StreamType"];
                    }
                    var byteOrder = strBigEndian == VideoParamsHelper.StreamType.VideoAndMetadata.GetDescription()
                        ? VideoParamsHelper.ByteOrder.LittleEndian
                        : VideoParamsHelper.ByteOrder.BigEndian;
                    if (signalType == VideoParamsHelper.SignalType.Live.GetDescription())
                    {
                        var tResponse = new RequestStreamResponseLive(response, byteOrder);
                        ((_video as Video.IVideoDownload)).Initialize(tResponse);
                        state = tResponse;
                    }
                    else if (signalType == VideoParamsHelper.SignalType.Playback.GetDescription())
                    {
                        var tResponse = new RequestStreamResponsePlayback(response, byteOrder);
                        ((_video as Video.IVideoDownload)).Initialize(tResponse);
                        state = tResponse;
                    }
                    else if (signalType == VideoParamsHelper.SignalType.Push.GetDescription())
                    {
                        var tResponse = new RequestStreamResponseUpload(response, byteOrder);
                        ((_video as Video.IVideoUpload)).Initialize(tResponse);
                        state = tResponse;
                    }
                    else
                    {
                        throw new NotImplementedException();
                    }
                    break;
                default:
                    state = new BaseCommandResponse(response);
                    Logger.Instance.Log(LogContent.DebugWithMessagesFiles, "ReconnectStreamAsyncResult.OnCommand",
                        "Wrong processing response object attached to this command kind: " + response.GetCommandKind(),
                        null);
                    break;
            }
            return state;
        }
    }

    #endregion

    #region Sync

    /// <summary>
    /// Settable result holder whose wait handle is signaled as soon as IsCompleted becomes true,
    /// whether it is set directly or copied from a completed IAsyncResult.
    /// </summary>
    internal class CommandResult : IAsyncResult, IErrorResult
    {
        private ManualResetEvent _resetEvent;
        private bool _isCompleted;
        public CommandResult()
        {
            InternalInit();
        }

        /// <summary>
        /// Error fields are copied first, then async fields; copying a true IsCompleted signals the
        /// handle. Either argument may be null, which leaves the defaults from InternalInit.
        /// </summary>
        public CommandResult(IAsyncResult iAsyncResult, IErrorResult iErrorResult)
        {
            InternalInit();
            Init(iErrorResult);
            Init(iAsyncResult);
        }

        private void InternalInit()
        {
            Result = Command.CommandResultTypes.NotProcessed;
            // ErrorCode holds Int32.MaxValue cast to ErrorCodes until an IErrorResult is copied
            // in.
            ErrorCode = (ErrorCodes)Int32.MaxValue;
            // IsCompleted is assigned before the event exists on first construction. This works
            // because the setter touches the event only when the value is true.
            IsCompleted = false;
            CompletedSynchronously = false;
            AsyncState = null;
            _resetEvent = new ManualResetEvent(IsCompleted);
        }

        /// <summary>
        /// A null argument leaves every field unchanged. This overload copies AsyncState and the
        /// completion flags, and the one below copies the error fields.
        /// </summary>
        public void Init(IAsyncResult iAsyncResult)
        {
            if (iAsyncResult != null)
            {
                AsyncState = iAsyncResult.AsyncState;
                CompletedSynchronously = iAsyncResult.CompletedSynchronously;
                IsCompleted = iAsyncResult.IsCompleted;
            }
        }

        public void Init(IErrorResult iErrorResult)
        {
            if (iErrorResult != null)
            {
                Result = iErrorResult.Result;
                ErrorCode = iErrorResult.ErrorCode;
                ErrorMessage = iErrorResult.ErrorMessage;
            }
        }
        #region IAsyncResult

        public object AsyncState { get; set; }
        public WaitHandle AsyncWaitHandle { get { return _resetEvent; } }
        public bool CompletedSynchronously { get; set; }
        public bool IsCompleted
        {
            get { return _isCompleted; }
            // Setting true signals the event. Setting false only changes the flag and does not
            // reset an event that is already signaled.
            set
            {
                _isCompleted = value;
                if (_isCompleted)
                    _resetEvent.Set();
            }
        }

        #endregion
        #region IErrorResult

        public Command.CommandResultTypes Result { get; set; }
        public string ErrorMessage { get; set; }
        public ErrorCodes ErrorCode { get; set; }
        #endregion
    }

    #endregion
}
