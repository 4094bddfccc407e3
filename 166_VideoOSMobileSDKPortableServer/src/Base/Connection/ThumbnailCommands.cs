/*
 * Requests camera thumbnails over a connection, either the latest image or the image at a playback
 * time. Each asynchronous method builds a meta-channel command, sets its kind and lets the
 * parameter objects write their fields into it. It then hands the command to the connection along
 * with a factory that wraps the raw reply in a GetThumbnailResponse. The synchronous overloads
 * call the asynchronous ones without callbacks, then block in the connection's ProcessResult for
 * the given timeout.
 */
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;
using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    /// <summary>
    /// Provides methods for getting thumbnails.
    /// </summary>
    public class ThumbnailCommands : IErrorResult, IThumbnailAsync, IThumbnailSync
    {
        /// <summary>
        /// Connection that every command is sent and awaited through; all methods share it.
        /// </summary>
        private readonly IConnection _connection;
        /// <summary>
        /// The same connection seen as IErrorResult. The as cast leaves this null when the
        /// connection does not implement that interface, and only the obsolete properties read it.
        /// </summary>
        private readonly IErrorResult _errorResult;

        public ThumbnailCommands(IConnection connection)
        {
            _connection = connection;
            _errorResult = connection as IErrorResult;
        }

        /// <summary>
        /// Return latest thumbnail image
        /// </summary>
        /// <param name="videoParams">video parameters</param>
        /// <param name="onSuccess"></param>
        /// <param name="onFail"></param>
        /// <returns></returns>
        public IAsyncResult GetThumbnail(VideoParams videoParams,
            OnResponse<GetThumbnailResponse> onSuccess = null,
            OnResponse<GetThumbnailResponse> onFail = null)
        {
            VideoOS.Mobile.Portable.MetaChannel.Command command = new VideoOS.Mobile.Portable.MetaChannel.Command();

            command.SetCommandKind(VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.GetThumbnail);
            // The parameters are written into the command passed by ref after its kind is set, so
            // the command that is sent carries both.
            videoParams.ConvertToCommand(ref command);

            // The lambda is the factory the connection uses to turn the raw response into the
            // typed response given to onSuccess or onFail.
            return _connection.SendCommand(command, onSuccess, onFail,
                (response) => new GetThumbnailResponse(response));
        }

        /// <summary>
        /// Return thumbnail image for the provided time
        /// </summary>
        /// <param name="videoParams">video parameters</param>
        /// <param name="playbackParams">replay parameters</param>
        /// <param name="onSuccess"></param>
        /// <param name="onFail"></param>
        /// <returns></returns>
        public IAsyncResult GetThumbnailByTime(VideoParams videoParams,
            PlaybackParams playbackParams,
            OnResponse<GetThumbnailResponse> onSuccess = null,
            OnResponse<GetThumbnailResponse> onFail = null)
        {
            VideoOS.Mobile.Portable.MetaChannel.Command command = new VideoOS.Mobile.Portable.MetaChannel.Command();

            command.SetCommandKind(VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.GetThumbnailByTime);
            videoParams.ConvertToCommand(ref command);
            // Playback parameters go into the same command after the video parameters, so one
            // request carries both the camera selection and the time.
            playbackParams.ConvertToCommand(ref command);

            return _connection.SendCommand(command, onSuccess, onFail,
                (response) => new GetThumbnailResponse(response));
        }
        
        /// <summary>
        /// Return latest thumbnail image
        /// </summary>
        /// <param name="videoParams">video parameters</param>
        /// <param name="timeout">timeout for this operation</param>
        /// <returns></returns>
        public GetThumbnailResponse GetThumbnail(VideoParams videoParams, TimeSpan timeout)
        {
            // No callbacks are passed here, so the result arrives only through ProcessResult. That
            // call waits up to timeout and returns a base response, which is then wrapped.
            var asyncResult = GetThumbnail(videoParams);
            return new GetThumbnailResponse(_connection.ProcessResult(asyncResult, timeout));
        }

        /// <summary>
        /// Return thumbnail image for the provided time
        /// </summary>
        /// <param name="videoParams">video parameters</param>
        /// <param name="playbackParams">replay parameters</param>
        /// <param name="timeout">timeout for this operation</param>
        /// <returns></returns>
        public GetThumbnailResponse GetThumbnailByTime(VideoParams videoParams,
            PlaybackParams playbackParams, TimeSpan timeout)
        {
            var asyncResult = GetThumbnailByTime(videoParams, playbackParams);
            return new GetThumbnailResponse(_connection.ProcessResult(asyncResult, timeout));
        }

        /// <summary>
        /// These are marked obsolete with error set to true, so any code that reads them fails to
        /// compile; each one only forwards to _errorResult.
        /// </summary>
        [Obsolete("Use the CommandResult from the CommandResponse class instead", true)]
        public Command.CommandResultTypes Result { get { return _errorResult.Result; } }
        [Obsolete("Use the  ErrorMessage from the CommandResponse class instead", true)]
        public string ErrorMessage { get { return _errorResult.ErrorMessage; } }
        [Obsolete("Use the ErrorCode from the CommandResponse class instead", true)]
        public ErrorCodes ErrorCode { get { return _errorResult.ErrorCode; } }
    }
}
