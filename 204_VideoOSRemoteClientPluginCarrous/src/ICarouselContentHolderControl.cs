using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf;

namespace VideoOS.RemoteClient.Plugin.Carrousel
{
    /// <summary>
    /// The carousel content holder's control: it holds the front and back image viewers and shows the active one on top.
    /// </summary>
    public interface ICarouselContentHolderControl
    {
        void AddImageViewerControl(IImageViewerControlWithOverlay imageViewer);

        void SetActiveImageViewerControl(IImageViewerControlWithOverlay imageViewer);
    }
}
