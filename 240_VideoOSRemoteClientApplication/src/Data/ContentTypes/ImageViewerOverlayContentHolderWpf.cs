using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes
{
    /// <summary>
    /// A WPF content holder that shows an image viewer. While a viewer is attached, the view item's overlays (toolbar,
    /// error message, include check box, shortcut tooltip) are placed in the viewer's top-most overlay so that they
    /// draw above the video; without one they stay in the holder's own overlay holders.
    /// </summary>
    public class ImageViewerOverlayContentHolderWpf : ContentHolderWpfBase
    {
        protected IImageViewerControlWithOverlay ImageViewer { get; private set; }

        protected void AttachImageViewer(IImageViewerControlWithOverlay imageViewer)
        {
            ImageViewer = imageViewer;
            RehomeOverlayElements();
        }

        /// <summary>
        /// Called after Close has removed the overlays from the viewer.
        /// </summary>
        protected void DetachImageViewer()
        {
            ImageViewer = null;
        }

        protected override void PlaceOverlayElement(ContentControl fallbackHolder, FrameworkElement element)
        {
            if (ImageViewer == null)
            {
                base.PlaceOverlayElement(fallbackHolder, element);
                return;
            }
            if (ReferenceEquals(fallbackHolder.Content, element))
                base.RemoveOverlayElement(fallbackHolder, element);
            ImageViewer.AddTopMostOverlayControl(element);
        }

        protected override void RemoveOverlayElement(ContentControl fallbackHolder, FrameworkElement element)
        {
            ImageViewer?.RemoveTopMostOverlayControl(element);
            base.RemoveOverlayElement(fallbackHolder, element);
        }
    }
}
