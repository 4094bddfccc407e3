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
    public class ImageViewerOverlayContentHolderWpf : ContentHolderWpfBase, ITopMostOverlayHost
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

        /// <summary>
        /// The viewer from which <see cref="SetOverlayImageViewerControl"/> takes the overlays away.
        /// </summary>
        private IImageViewerControlWithOverlay _leavingImageViewer;

        /// <summary>
        /// Moves the view item's overlays to another viewer, or back to the holder's own overlay holders with null
        /// (a holder with two viewers, such as the carousel plug-in's, shows them over the one in front).
        /// </summary>
        public void SetOverlayImageViewerControl(IImageViewerControlWithOverlay imageViewer)
        {
            if (ReferenceEquals(ImageViewer, imageViewer))
                return;
            _leavingImageViewer = ImageViewer;
            ImageViewer = imageViewer;
            RehomeOverlayElements();
            _leavingImageViewer = null;
        }

        /// <summary>
        /// Shows or hides the video of the attached viewer, under the overlays that the holder keeps.
        /// </summary>
        public void SetVideoShown(bool videoShown)
        {
            if (ImageViewer != null)
                ImageViewer.ShowImageViewer = videoShown;
        }

        protected override void PlaceOverlayElement(ContentControl fallbackHolder, FrameworkElement element)
        {
            _leavingImageViewer?.RemoveTopMostOverlayControl(element);
            if (ImageViewer == null)
            {
                base.PlaceOverlayElement(fallbackHolder, element);
                return;
            }
            if (ReferenceEquals(fallbackHolder.Content, element))
                base.RemoveOverlayElement(fallbackHolder, element);
            ImageViewer.AddTopMostOverlayControl(element);
        }

        /// <summary>
        /// Puts a control of the grid panel in the attached viewer's top-most overlay (none while no viewer is attached).
        /// </summary>
        public void AddTopMostOverlayControl(FrameworkElement element)
        {
            ImageViewer?.AddTopMostOverlayControl(element);
        }

        public void RemoveTopMostOverlayControl(FrameworkElement element)
        {
            ImageViewer?.RemoveTopMostOverlayControl(element);
        }

        public VideoOS.RemoteClient.Application.Data.ImageViewer.TopMostOverlayEdges TopMostOverlayEdgesWithMargin =>
            ImageViewer?.TopMostOverlayEdgesWithMargin ?? VideoOS.RemoteClient.Application.Data.ImageViewer.TopMostOverlayEdges.None;

        /// <summary>
        /// The attached viewer's event (a handler added while no viewer is attached is not kept).
        /// </summary>
        public event System.EventHandler TopMostOverlayEdgesWithMarginChanged
        {
            add { if (ImageViewer != null) ImageViewer.TopMostOverlayEdgesWithMarginChanged += value; }
            remove { if (ImageViewer != null) ImageViewer.TopMostOverlayEdgesWithMarginChanged -= value; }
        }

        protected override void RemoveOverlayElement(ContentControl fallbackHolder, FrameworkElement element)
        {
            ImageViewer?.RemoveTopMostOverlayControl(element);
            base.RemoveOverlayElement(fallbackHolder, element);
        }
    }
}
