using System;
using System.Threading.Tasks;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Task-based video control, adding carousel control to stream change. It is the base of the
    /// video await interface, which brings in ChangeStreamAsync through its stream control parent.
    /// </summary>
    public interface IVideoControlAwait : IStreamControlAwait<VideoParams>
    {
        /// <summary>
        /// Command for controling carousel.
        /// </summary>
        /// <param name="carouselParams">Carousel parameters.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>BaseCommandResponse.</returns>
        Task<BaseCommandResponse> ControlCarouselAsync(CarouselParams carouselParams, TimeSpan timeout);
    }
}
