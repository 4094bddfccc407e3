/*
 * Exposes the carousel controller of a carousel video output channel.
 */
namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    public interface IVideoOutChannelCarousel
    {
        ICarouselControl CarouselController
        { get; }
    }
}
