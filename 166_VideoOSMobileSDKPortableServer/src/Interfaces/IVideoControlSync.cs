using System;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The sync interface.
    /// </summary>
    public interface IVideoControlSync : IStreamControlSync<VideoParams>
    {
        /// <summary>
        /// Command for controling carousel.
        /// </summary>
        /// <param name="carouselParams">Carousel parameters.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>BaseCommandResponse.</returns>
        BaseCommandResponse ControlCarousel(CarouselParams carouselParams, TimeSpan timeout);
    }
}
