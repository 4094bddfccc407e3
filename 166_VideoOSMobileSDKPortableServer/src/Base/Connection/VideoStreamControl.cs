using System;

using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities.Rects;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    /// <summary>
    /// Sends change-stream commands (rescale, crop) for the stream identified by the video id given
    /// at construction.
    /// </summary>
    public class VideoStreamControl : VideoControl, IVideoStreamControlAsync, IVideoStreamControlSync
    {
        public VideoStreamControl(IConnection connection, Guid videoId) : base (connection, videoId, null)
        {
            // Empty
        }

        /// <summary>
        /// The onSuccessChangeStream argument is accepted but the base is always given null.
        /// </summary>
        public VideoStreamControl(IConnection connection, Guid videoId, OnResponse<BaseCommandResponse> onSuccessChangeStream) :
            base(connection, videoId, null)
        {
            // Empty
        }

        /// <summary>
        /// Send command telling server to change stream
        /// </summary>
        /// <param name="onParams">Action to modify VideoParams</param>
        /// <param name="onSuccess">Return success</param>
        /// <param name="onFail">Return failure</param>
        /// <returns></returns>
        private IAsyncResult SendChangeStreamCommand(Action<VideoParams> onParams,
                OnResponse<BaseCommandResponse> onSuccess = null,
                OnResponse<BaseCommandResponse> onFail = null)
        {
            Command c = new Command();
            c.SetCommandKind(Command.CommandKinds.ChangeStream);

            // A fresh VideoParams is built per call, so only the fields the caller's action sets
            // are sent along with the video id.
            VideoParams videoParams = new VideoParams();
            
            if (onParams != null)
            {
                onParams(videoParams);
            }

            // Set after the caller's action so the action cannot retarget the command to another
            // stream.
            videoParams.VideoId = _videoId;
            videoParams.ConvertToCommand(ref c);

            return _connection.SendCommand(c, onSuccess, onFail);
        }

        /// <summary>
        /// Rescale command
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="onSuccess"></param>
        /// <param name="onFail"></param>
        /// <returns></returns>
        public IAsyncResult Rescale(int width, int height,
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null)
        {
            // Only the destination size is set; other stream settings are left untouched in the
            // command.
            return SendChangeStreamCommand((videoParams) => { videoParams.DestWidth = width;  videoParams.DestHeight = height;}, onSuccess, onFail);
        }

        /// <summary>
        /// Crop command
        /// </summary>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="right"></param>
        /// <param name="bottom"></param>
        /// <param name="onSuccess"></param>
        /// <param name="onFail"></param>
        /// <returns></returns>
        public IAsyncResult Crop(int left, int top, int right, int bottom,
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null)
        {
            // The rectangle is passed as edges (left, top, right, bottom), not as position plus
            // size.
            return SendChangeStreamCommand((videoParams) => { videoParams.SrcRect = new IntRect(left, top, right, bottom); }, onSuccess, onFail);
        }

        /// <summary>
        /// Rescale command
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public BaseCommandResponse Rescale(int width, int height, TimeSpan timeout)
        {
            // Blocks until the reply arrives or the timeout passes.
            var result = Rescale(width, height);
            return _connection.ProcessResult(result, timeout);
        }

        /// <summary>
        /// Crop command
        /// </summary>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="right"></param>
        /// <param name="bottom"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public BaseCommandResponse Crop(int left, int top, int right, int bottom, TimeSpan timeout)
        {
            var result = Crop(left, top, right, bottom);
            return _connection.ProcessResult(result, timeout);
        }
    }

}
