using System;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The async interface.
    /// </summary>
    public interface IVideoControlAsync : IStreamControlAsync<VideoParams>
    {
        /// <summary>
        /// Command for controling carousel.
        /// </summary>
        /// <param name="carouselParams">Carousel parameters.</param>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult ControlCarousel(CarouselParams carouselParams,
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null);
    }
}
