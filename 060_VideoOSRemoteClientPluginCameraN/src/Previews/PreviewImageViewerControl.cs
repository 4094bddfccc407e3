/*
 * Wraps ImageViewerControl and passes pointer hover and leave from both the inner image viewer and
 * the text label on as two events, MouseHoverEvent and MouseLeaveEvent. Both the label entering
 * and the viewer hovering raise MouseHoverEvent. RegisterEvents subscribes these handlers and
 * UnregisterEvents undoes them, so the two calls should be paired.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ImageViewer;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.Previews
{
    /// <summary>
    /// Mouse over functionality version of ImageViewerControl
    /// </summary>
    internal class PreviewImageViewerControl : ImageViewerControl
    {
        /// <summary>
        /// Passed to the base constructor as its last argument.
        /// </summary>
        const bool REGISTER_IN_BROWSE_CONTROLLER = false;

        #region Initialization
        internal PreviewImageViewerControl(ControllerManager controllerManager, bool enableDigitalZoom, bool enableIpix) :
            base(controllerManager, enableDigitalZoom, enableIpix, REGISTER_IN_BROWSE_CONTROLLER)
        {
        }
        internal void RegisterEvents()
        {
            // When there is no inner image viewer, only the label's enter and leave are relayed.
            if (_imageViewer != null)
            {
                _imageViewer.onMouseHover += new EventHandler(ImageViewer_onMouseHover);
                _imageViewer.onMouseLeave += new EventHandler(ImageViewer_onMouseLeave);
                // Both statuses are set to 1 after the handlers are attached; UnregisterEvents
                // sets them back to 0 before detaching.
                _imageViewer.SetOnMouseHoverEventStatus(1);
                _imageViewer.SetOnMouseLeaveEventStatus(1);
            }
            _textLabel.MouseEnter += new EventHandler(_textLabel_MouseEnter);
            _textLabel.MouseLeave += new EventHandler(_textLabel_MouseLeave);
        }

        internal void UnregisterEvents()
        {
            if (_imageViewer != null)
            {
                _imageViewer.SetOnMouseHoverEventStatus(0);
                _imageViewer.SetOnMouseLeaveEventStatus(0);
                _imageViewer.onMouseHover -= new EventHandler(ImageViewer_onMouseHover);
                _imageViewer.onMouseLeave -= new EventHandler(ImageViewer_onMouseLeave);
            }
            // Removes the same label handlers RegisterEvents added; if RegisterEvents ran twice,
            // one subscription of each still remains.
            _textLabel.MouseEnter -= new EventHandler(_textLabel_MouseEnter);
            _textLabel.MouseLeave -= new EventHandler(_textLabel_MouseLeave);
        }
        #endregion //Initialization

        #region Mouse Over
        internal event EventHandler MouseHoverEvent;
        virtual protected void FireMouseHoverEvent(EventArgs e)
        {
            if (MouseHoverEvent != null)
                MouseHoverEvent(this, e);
        }
        internal event EventHandler MouseLeaveEvent;
        virtual protected void FireMouseLeaveEvent(EventArgs e)
        {
            if (MouseLeaveEvent != null)
                MouseLeaveEvent(this, e);
        }
        #endregion //Mouse Over

        #region Private methods
        private void ImageViewer_onMouseHover(object sender, EventArgs e)
        {
            FireMouseHoverEvent(e);
        }
        private void ImageViewer_onMouseLeave(object sender, EventArgs e)
        {
            FireMouseLeaveEvent(e);
        }
        private void _textLabel_MouseLeave(object sender, EventArgs e)
        {
            FireMouseLeaveEvent(e);
        }
        /// <summary>
        /// The label's MouseEnter is reported as a hover, so listeners see one pair of events for
        /// the viewer and its label.
        /// </summary>
        private void _textLabel_MouseEnter(object sender, EventArgs e)
        {
            FireMouseHoverEvent(e);
        }
        #endregion //Private methods
    }
}
