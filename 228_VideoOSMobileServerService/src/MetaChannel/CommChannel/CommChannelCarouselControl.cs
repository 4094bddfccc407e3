/*
 * Applies a carousel control command to the output stream named by VideoId. It finds the stream in
 * the shared StreamChannelsManager and requires it to be a carousel stream with a controller. It
 * then moves to the next or previous camera, or pauses or resumes the carousel.
 */
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel;
using Command = VideoOS.Mobile.Portable.MetaChannel.Command;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.MetaChannel.Helpers;

namespace VideoOS.Mobile.Server.Service.MetaChannel.CommChannel
{
    internal class CommChannelCarouselControl
    {
        private readonly StreamChannelsManager _streamChannelsManager;
        

        internal CommChannelCarouselControl(StreamChannelsManager streamChannelsManager)
        {
            _streamChannelsManager = streamChannelsManager;
        }

        public ErrorCodes ProcessCommandControlCarousel(Command command, string channelId, IInputResponse iResponse)
        {
            CarouselParams carouselParams = new CarouselParams(command, 3);
            // No stream with this id gives UnknownCamera.
            if (_streamChannelsManager[carouselParams.VideoId] == null)
            {
                return ErrorCodes.UnknownCamera;
            }

            // A stream that is not a carousel gives InvalidCommand; one without a controller gives
            // a configuration error.
            VideoChannel.IVideoOutChannelCarousel streamChannels = _streamChannelsManager[carouselParams.VideoId] as VideoChannel.IVideoOutChannelCarousel;
            if (streamChannels == null)
            {
                return ErrorCodes.InvalidCommand;
            }

            VideoChannel.ICarouselControl cc = streamChannels.CarouselController;
            if (cc == null)
            {
                return ErrorCodes.CommonConfigurationError;
            }

            switch (carouselParams.CarouselCommand)
            {
                case CarouselParamsHelper.CarouselCommands.NextCamera:
                    cc.NextCamera();
                    break;
                case CarouselParamsHelper.CarouselCommands.PreviousCamera:
                    cc.PreviousCamera();
                    break;
                case CarouselParamsHelper.CarouselCommands.PauseCarousel:
                    cc.PauseCarousel();
                    break;
                case CarouselParamsHelper.CarouselCommands.ResumeCarousel:
                    cc.ResumeCarousel();
                    break;
                // An unrecognised carousel command is ignored and still returns NoError.
                default:
                    break;
            }

            return ErrorCodes.NoError;
        }
    }
}
