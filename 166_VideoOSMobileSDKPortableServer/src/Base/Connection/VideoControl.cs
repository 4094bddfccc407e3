/*
 * Adds carousel control to the stream base class in three forms: callback, blocking with a
 * timeout, and awaitable. All three build one ControlCarousel command. VideoParams exposes the
 * base class's stream parameters under a video-specific name.
 */
using System;
using System.Threading.Tasks;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    public class VideoControl : StreamControl<VideoParams>
    {
        public VideoParams VideoParams { get { return StreamParams; } }

        /// <summary>
        /// Used when no particular video is targeted: it passes Guid.Empty and no change-stream
        /// callback.
        /// </summary>
        internal VideoControl(IConnection connection) : this(connection, Guid.Empty, null)
        {
            // Empty
        }

        internal VideoControl(IConnection connection, Guid videoId, OnResponse<BaseCommandResponse> onSuccessChangeStream) : 
            base(connection, videoId, onSuccessChangeStream)
        {
            // Empty
        }

        /// <summary>
        /// Control carousel
        /// </summary>
        /// <param name="carouselParams"></param>
        /// <param name="onSuccess"></param>
        /// <param name="onFail"></param>
        /// <returns></returns>
        public IAsyncResult ControlCarousel(CarouselParams carouselParams,
                OnResponse<BaseCommandResponse> onSuccess = null,
                OnResponse<BaseCommandResponse> onFail = null)
        {
            Command command = new Command();
            command.SetCommandKind(Command.CommandKinds.ControlCarousel);
            // The carousel parameters supply the command's arguments after the command kind is
            // set.
            carouselParams.ConvertToCommand(ref command);

            // No response factory is passed, so callbacks receive the plain BaseCommandResponse.
            return _connection.SendCommand(command, onSuccess, onFail);
        }

        /// <summary>
        /// Control carousel
        /// </summary>
        /// <param name="carouselParams"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public BaseCommandResponse ControlCarousel(CarouselParams carouselParams, TimeSpan timeout)
        {
            var result = ControlCarousel(carouselParams);
            // Calls the callback form with no callbacks, then blocks in ProcessResult until the
            // reply arrives or the timeout passes.
            return _connection.ProcessResult(result, timeout);
        }

        public async Task<BaseCommandResponse> ControlCarouselAsync(CarouselParams carouselParams, TimeSpan timeout)
        {
            var result = ControlCarousel(carouselParams);
            // Same send as the blocking form, but the wait is awaited through ProcessResultTask
            // instead of blocking the caller.
            return await _connection.ProcessResultTask(result, timeout);
        }
    }
}
