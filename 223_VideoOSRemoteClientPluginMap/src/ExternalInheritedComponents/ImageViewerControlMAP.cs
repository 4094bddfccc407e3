/*
 * Subclasses the viewer control so that a live stream starts once the connection response arrives,
 * and relays hover, leave and move notifications from the wrapped viewer to its own events.
 * ConnectFromMAP attaches the handlers and sets each event's status to 1, while UnregisterEvents
 * sets the statuses back to 0 and detaches the same handlers. Calling ConnectFromMAP twice without
 * UnregisterEvents in between adds every handler twice. Both methods do nothing while _imageViewer
 * is null.
 */
using AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.Metadata;

namespace VideoOS.RemoteClient.Plugin.Map.ExternalInheritedComponents
{
    /// <summary>
    /// Internal class for image viewer for MAP usage. Inherenting from external ImageViewerControl
    /// in order to modify behavior for this speific plugin.
    /// </summary>
    internal class ImageViewerControlMAP : ImageViewerControl
    {
        /// <summary>
        /// Custom constructor
        /// </summary>
        internal ImageViewerControlMAP(ControllerManager controllerManager, bool enableDigitalZoom, bool enableIpix)
            : base(controllerManager, enableDigitalZoom, enableIpix)
        {
        }

        /// <summary>
        /// Starts live playback in response to the connect response, but only while a viewer
        /// instance is still present.
        /// </summary>
        private void _imageViewer_onConnectResponseReceived(object sender, _DImageViewerEvents_onConnectResponseReceivedEvent e)
        {
            if (_imageViewer != null)
            {
                StartLive();
            }
        }

        /// <summary>
        /// Connects to a camera with a live stream.
        /// </summary>
        internal void ConnectFromMAP()
        {
            if (_imageViewer != null)
            {
                // The handler is subscribed before the event is switched on with status 1 two
                // lines below.
                _imageViewer.onConnectResponseReceived += new _DImageViewerEvents_onConnectResponseReceivedEventHandler(_imageViewer_onConnectResponseReceived);
                SetImageViewerEvents();
                _imageViewer.SetOnConnectResponseReceivedEventStatus(1);
                // Puts the base control into live mode as part of connecting.
                HandleApplicationMode(ApplicationController.ApplicationModeType.Live);
                _imageViewer.onMouseHover += _imageViewer_onMouseHover;
                _imageViewer.onMouseLeave += _imageViewer_onMouseLeave;
                _imageViewer.onMouseMove += _imageViewer_onMouseMove;
                _imageViewer.SetOnMouseHoverEventStatus(1);
                _imageViewer.SetOnMouseLeaveEventStatus(1);
                _imageViewer.SetOnMouseMoveEventStatus(1);
            }
        }

        /// <summary>
        /// Unregister any registered functions.
        /// </summary>
        internal void UnregisterEvents()
        {
            if (_imageViewer != null)
            {
                // Removing with a fresh delegate instance still detaches the earlier handler,
                // because delegate removal matches on target and method rather than on the
                // instance.
                _imageViewer.SetOnConnectResponseReceivedEventStatus(0);
                _imageViewer.onConnectResponseReceived -= new _DImageViewerEvents_onConnectResponseReceivedEventHandler(_imageViewer_onConnectResponseReceived);
                _imageViewer.SetOnMouseHoverEventStatus(0);
                _imageViewer.SetOnMouseLeaveEventStatus(0);
                _imageViewer.SetOnMouseMoveEventStatus(0);
                _imageViewer.onMouseHover -= _imageViewer_onMouseHover;
                _imageViewer.onMouseLeave -= _imageViewer_onMouseLeave;
                _imageViewer.onMouseMove -= _imageViewer_onMouseMove;
            }
        }

        /// <summary>
        /// Mouse hover event
        /// </summary>
        public event System.EventHandler MouseHoverEvent;

        /// <summary>
        /// Method to fire the mouse hover event
        /// </summary>
        protected virtual void FireMouseHoverEvent(System.EventArgs e)
        {
            // The event field is null when nobody has subscribed, so this check prevents a
            // NullReferenceException.
            if (MouseHoverEvent != null)
            {
                MouseHoverEvent(this, e);
            }
        }

        /// <summary>
        /// Mouse leave event
        /// </summary>
        public event System.EventHandler MouseLeaveEvent;

        /// <summary>
        /// Method to fire the mouse leave event
        /// </summary>
        protected virtual void FireMouseLeaveEvent(System.EventArgs e)
        {
            // Same null guard as for hover, so the event is only raised when there are
            // subscribers.
            if (MouseLeaveEvent != null)
            {
                MouseLeaveEvent(this, e);
            }
        }

        /// <summary>
        /// Forwards the viewer's hover arguments unchanged, but the sender becomes this control
        /// instead of the viewer.
        /// </summary>
        private void _imageViewer_onMouseHover(object sender, System.EventArgs e)
        {
            FireMouseHoverEvent(e);
        }

        private void _imageViewer_onMouseLeave(object sender, System.EventArgs e)
        {
            FireMouseLeaveEvent(e);
        }

        /// <summary>
        /// The mouse move event
        /// </summary>
        internal event MouseMoveHandler MouseMoveEvent;

        /// <summary>
        /// Takes no parameters, so MouseMoveEvent subscribers receive neither a sender nor a mouse
        /// position.
        /// </summary>
        internal delegate void MouseMoveHandler();

        private void _imageViewer_onMouseMove(object sender, System.EventArgs e)
        {
            // The incoming arguments are dropped, and nothing is raised when there are no
            // subscribers.
            if (MouseMoveEvent != null)
                MouseMoveEvent();
        }
    }
}
