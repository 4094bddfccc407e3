/*
 * Requests the next frame within a timeout in milliseconds, and exposes a settable pause flag.
 */
namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    public interface IVideoOutChannel
    {
        bool OnNextFrame (uint unTimeOutMs);

        bool IsPaused { get; set; }
    }
}
