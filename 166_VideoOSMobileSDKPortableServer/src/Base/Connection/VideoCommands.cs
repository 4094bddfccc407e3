/*
 * Sends stream requests over a connection in three styles. The callback methods build a Command
 * and hand it to SendCommand. The timeout overloads call those methods without callbacks and then
 * wait, either blocking in ProcessResult or awaiting ProcessResultTask. Download and upload
 * requests use the same command kind and differ only in their parameters and response type.
 * Carousel control and the stream id come from the VideoControl base.
 */
using System;
using System.Threading.Tasks;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    public class VideoCommands : VideoControl, IVideoAsync, IVideoSync, IVideoAwait
    {
        internal VideoCommands(IConnection connection) : this(connection, Guid.Empty, null)
        {
            // Empty
        }

        internal VideoCommands(IConnection connection, Guid videoId, OnResponse<BaseCommandResponse> onSuccessChangeStream)
            : base(connection, videoId, onSuccessChangeStream)
        {
            // Empty
        }

        /// <summary>
        /// Request video stream including playback
        /// </summary>
        /// <param name="onSuccess"></param>
        /// <param name="onFail"></param>
        /// <param name="videoParams"></param>
        /// <param name="playbackParams"></param>
        /// <returns></returns>
        public IAsyncResult RequestStream(VideoParams videoParams,
            PlaybackParams playbackParams = null,
            OnResponse<RequestStreamResponseDownload> onSuccess = null,
            OnResponse<RequestStreamResponseDownload> onFail = null)
        {
            Command c = new Command();
            c.SetCommandKind(Command.CommandKinds.RequestStream);
            // Video parameters are written first, then playback parameters when given, into the
            // same command. Without playbackParams the request carries only the video settings.
            videoParams.ConvertToCommand(ref c);
            if (playbackParams != null)
                playbackParams.ConvertToCommand(ref c);

            // The factory lambda turns the raw reply into a download response and attaches the
            // caller's videoParams, so callbacks can see which settings were requested.
            return _connection.SendCommand(c, onSuccess, onFail,
                (response) =>
                {
                    return new RequestStreamResponseDownload(response) { StreamParams = videoParams };
                }
            );
        }

        /// <summary>
        /// Request video upload stream
        /// </summary>
        /// <param name="onSuccess"></param>
        /// <param name="onFail"></param>
        /// <returns></returns>
        public IAsyncResult RequestUploadStream(
            OnResponse<RequestStreamResponseUpload> onSuccess = null,
            OnResponse<RequestStreamResponseUpload> onFail = null)
        {
            Command c = new Command();
            c.SetCommandKind(Command.CommandKinds.RequestStream);
            // Upload is selected only by this SignalType parameter on an otherwise plain
            // RequestStream command. No video parameters are sent.
            c.InputParams.Add(new Parameter("SignalType", StreamParamsHelper.SignalType.Upload.GetDescription()));

            return _connection.SendCommand(c, onSuccess, onFail,
                (response) =>
                {
                    return new RequestStreamResponseUpload(response);
                }
            );
        }

        /// <summary>
        /// Request video stream
        /// </summary>
        /// <param name="videoParams"></param>
        /// <param name="playbackParams"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public RequestStreamResponseDownload RequestStream(VideoParams videoParams, PlaybackParams playbackParams, TimeSpan timeout)
        {
            var result = RequestStream(videoParams, playbackParams);
            // Blocks in ProcessResult until the reply arrives or the timeout passes. The returned
            // result is then wrapped in a new download response, and videoParams is attached to
            // that new object.
            return new RequestStreamResponseDownload(_connection.ProcessResult(result, timeout)) { StreamParams = videoParams };
        }

        /// <summary>
        /// Request video upload stream
        /// </summary>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public RequestStreamResponseUpload RequestUploadStream(TimeSpan timeout)
        {
            var result = RequestUploadStream();
            // Follows the same pattern as the download overload: send with no callbacks, wait up
            // to timeout, then wrap the result.
            return new RequestStreamResponseUpload(_connection.ProcessResult(result, timeout));
        }

        public async Task<RequestStreamResponseDownload> RequestStreamAsync(VideoParams videoParams, PlaybackParams playbackParams, TimeSpan timeout)
        {
            var result = RequestStream(videoParams, playbackParams);
            // Sends at once and awaits ProcessResultTask with the timeout instead of blocking,
            // then wraps the result as the synchronous overload does.
            return new RequestStreamResponseDownload(await _connection.ProcessResultTask(result, timeout)) { StreamParams = videoParams };
        }

        public async Task<RequestStreamResponseUpload> RequestUploadStreamAsync(TimeSpan timeout)
        {
            var result = RequestUploadStream();
            // Awaiting counterpart of the timed upload request.
            return new RequestStreamResponseUpload(await _connection.ProcessResultTask(result, timeout));
        }
    }
}
