/*
 * Steps a carousel forward or back between cameras, and pauses or resumes it.
 */
namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    public interface ICarouselControl
    {
        void NextCamera();

        void PreviousCamera();

        void PauseCarousel();

        void ResumeCarousel();
    }
}
