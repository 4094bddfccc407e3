/*
 * Creates and adjusts a playback controller that drives several camera streams together. Creating
 * one writes the stream settings, through the StreamParams view of the video parameters, and then
 * the playback settings into a single CreatePlaybackController command. Changing streams sends
 * only the playback settings under ChangeMultipleStreams. The blocking overloads send through the
 * callback forms without callbacks and wrap what the connection's ProcessResult returns within the
 * given timeout.
 */
using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    public class MulticameraPlayback : IMulticameraPlaybackAsync, IMulticameraPlaybackSync
    {
        private readonly IConnection _connection;

        public MulticameraPlayback(IConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// One request carries both the video and the playback settings.
        /// </summary>
        public IAsyncResult CreatePlaybackController(VideoParams videoParams, PlaybackParams playbackParams, OnResponse<RequestPlaybackControllerResponse> onSuccess = null, OnResponse<RequestPlaybackControllerResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.CreatePlaybackController);

            ((StreamParams)videoParams).ConvertToCommand(ref command);
            // Written into the same command after the stream settings, so both sets of values
            // travel together.
            playbackParams.ConvertToCommand(ref command);

            // The factory makes callbacks receive a RequestPlaybackControllerResponse rather than
            // the base type.
            return _connection.SendCommand(command, onSuccess, onFail, response => new RequestPlaybackControllerResponse(response));
        }

        public IAsyncResult ChangeMultipleStreams(PlaybackParams playbackParams, OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.ChangeMultipleStreams);
            playbackParams.ConvertToCommand(ref command);

            // Without a factory, callbacks get the base response type.
            return _connection.SendCommand(command, onSuccess, onFail);
        }

        public RequestPlaybackControllerResponse CreatePlaybackController(VideoParams videoParams, PlaybackParams playbackParams, TimeSpan timeout)
        {
            // Sent with no callbacks; the result is read only through ProcessResult with the
            // timeout.
            var createPlaybackControllerResult = CreatePlaybackController(videoParams, playbackParams);
            return new RequestPlaybackControllerResponse(_connection.ProcessResult(createPlaybackControllerResult, timeout));
        }

        public BaseCommandResponse ChangeMultipleStreams(PlaybackParams playbackParams, TimeSpan timeout)
        {
            var changeMultipleStreamsAsyncResult = ChangeMultipleStreams(playbackParams);
            return new RequestPlaybackControllerResponse(_connection.ProcessResult(changeMultipleStreamsAsyncResult, timeout));
        }
    }
}
