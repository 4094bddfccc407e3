using System.Windows;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes
{
    /// <summary>
    /// Content that draws controls of its grid panel (the view item's remove button) in the top-most overlay of its
    /// video, above the video itself; implemented by the image viewer control and by
    /// <see cref="ImageViewerOverlayContentHolderWpf"/> over its viewer.
    /// </summary>
    public interface ITopMostOverlayHost
    {
        void AddTopMostOverlayControl(FrameworkElement element);

        void RemoveTopMostOverlayControl(FrameworkElement element);

        /// <summary>
        /// The edges of the overlay that already keep a margin (a title bar), where a panel's border is not drawn.
        /// </summary>
        VideoOS.RemoteClient.Application.Data.ImageViewer.TopMostOverlayEdges TopMostOverlayEdgesWithMargin { get; }

        event System.EventHandler TopMostOverlayEdgesWithMarginChanged;
    }
}
