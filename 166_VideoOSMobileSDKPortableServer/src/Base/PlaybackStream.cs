/*
 * Extends a live stream with playback control: it keeps the current PlaybackParams and a
 * PlaybackControlCommands bound to this stream's id, and sends ChangeStream commands carrying new
 * playback parameters. The timed overload wraps the asynchronous one and blocks on the connection.
 */
using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Base.Video;
using VideoOS.Mobile.SDK.Portable.Server.HTTP;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    public abstract class PlaybackStream<TParams, TCapabilities, TControl> : LiveStream<TParams, TCapabilities, TControl>, IPlaybackAsync, IPlaybackSync
        where TParams : StreamParams, new()
        where TCapabilities : StreamingDeviceCapabilities, new()
        where TControl : StreamControl<TParams>
    {
        public PlaybackParams PlaybackParams { get; }
        public PlaybackControlCommands PlaybackControl { get; }

        internal PlaybackStream(BaseRequestStreamResponsePlayback<TParams> response, IConnection iConnection, IOnVideoStream onVideoStream = null, string alias = "MeltaLioMobile/Video")
            : base(response, iConnection, onVideoStream, alias)
        {
            // A response without playback parameters gets a default instance, so PlaybackParams is
            // never null.
            PlaybackParams = response.PlaybackParams ?? new PlaybackParams();
            PlaybackControl = new PlaybackControlCommands(iConnection, this.StreamId);
        }

        public IAsyncResult ChangePlayback(PlaybackParams tPlaybackParams, OnResponse<BaseCommandResponse> onSuccess = null, OnResponse<BaseCommandResponse> onFail = null)
        {
            var command = new Command();
            command.SetCommandKind(Command.CommandKinds.ChangeStream);
            command.InputParams.Add(new Parameter("VideoId", this.StreamId.ToString()));
            tPlaybackParams.ConvertToCommand(ref command);
            // Local parameters are updated before the command is sent, so they show the requested
            // values even if the server later rejects the change.
            this.PlaybackParams.InitFromAnother(tPlaybackParams);
            return this.Connection.SendCommand(command, onSuccess, onFail);
        }

        /// <summary>
        /// Sends with no callbacks and waits through the connection for up to timeout, returning
        /// its response.
        /// </summary>
        public BaseCommandResponse ChangePlayback(PlaybackParams tPlaybackParams, TimeSpan timeout)
        {
            var asyncResult = this.ChangePlayback(tPlaybackParams, null, null);

            return this.Connection.ProcessResult(asyncResult, timeout);
        }
    }
}
