using System;
using System.Diagnostics;
using System.Drawing;

namespace VideoOS.Platform.SDK
{
    /// <summary>
    /// Controls digital zoom for an image viewer.
    /// </summary>
    public class SDKDigitalZoomController
    {
        #region Fields
        private bool _digitalZoomEnabled;
        /// <summary>
        /// SelectedDigitalZoomEnabled reads and writes through this field, so it must be set before
        /// that property is used.
        /// </summary>
        private SDKImageViewerParameters _cameraViewItem;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SDKDigitalZoomController"/> class.
        /// </summary>
        public SDKDigitalZoomController()
        {
        }

        #region Events
        /// <summary>
        /// Occurs when use digital zoom changed.
        /// </summary>
        public event EventHandler UseDigitalZoomChangedEvent;
        /// <summary>
        /// Fires the use digital zoom changed event.
        /// </summary>
        protected virtual void FireUseDigitalZoomChangedEvent()
        {
            if (UseDigitalZoomChangedEvent != null)
            {
                UseDigitalZoomChangedEvent(this, new EventArgs());
            }
        }


        /// <summary>
        /// Delegate for DigitalZoomPtz.
        /// </summary>
        public delegate void DigitalZoomPtzEventHandler(object sender, DigitalZoomPtzEventArgs e);
        /// <summary>
        /// Occurs when a digital zoom PTZ move is requested.
        /// </summary>
        public event DigitalZoomPtzEventHandler DigitalZoomPtzEvent;
        /// <summary>
        /// Fires the digital zoom PTZ event.
        /// </summary>
        /// <param name="ptzMoveRelativeType">Type of the PTZ move relative.</param>
        protected virtual void FireDigitalZoomPtzEvent(string ptzMoveRelativeType)
        {
            if (DigitalZoomPtzEvent != null)
            {
                DigitalZoomPtzEvent(this, new DigitalZoomPtzEventArgs(ptzMoveRelativeType));
            }
        }

        internal delegate void CurrentDigitalZoomRectangleChangedEventHandler(object sender, CurrentDigitalZoomRectangleChangedEventArgs e);
        /// <summary>
        /// Occurs when the current digital zoom rectangle changed.
        /// </summary>
        internal event CurrentDigitalZoomRectangleChangedEventHandler CurrentDigitalZoomRectangleChangedEvent;
        /// <summary>
        /// Fires the current digital zoom rectangle changed event.
        /// </summary>
        /// <param name="e">The <see cref="VideoOS.Platform.SDK.SDKDigitalZoomController.CurrentDigitalZoomRectangleChangedEventArgs"/> instance containing the event data.</param>
        internal void FireCurrentDigitalZoomRectangleChangedEvent(CurrentDigitalZoomRectangleChangedEventArgs e)
        {
            if (CurrentDigitalZoomRectangleChangedEvent != null)
            {
                CurrentDigitalZoomRectangleChangedEvent(this, e);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether digital zoom is enabled.
        /// </summary>
        /// <value><c>true</c> if digital zoom is enabled; otherwise, <c>false</c>.</value>
        public bool DigitalZoomEnabled
        {
            get
            {
                return _digitalZoomEnabled;
            }

            set
            {
                // The event is raised only on an actual change, so setting the same value again
                // raises nothing.
                if (_digitalZoomEnabled != value)
                {
                    _digitalZoomEnabled = value;
                    FireUseDigitalZoomChangedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether selected digital zoom is enabled.
        /// </summary>
        /// <value><c>true</c> if digital zoom is enabled; otherwise, <c>false</c>.</value>
        public bool SelectedDigitalZoomEnabled
        {
            get
            {
                return _cameraViewItem.UseDigitalZoom;
            }

            set
            {
                _cameraViewItem.UseDigitalZoom = value;
            }
        }
        #endregion

        /// <summary>
        /// Move the digital ZOOM in custom direction - replacement for JoyStick Relative move function.
        /// </summary>
        public void DigitalZoomPtz(string ptzMoveRelativeType)
        {
            FireDigitalZoomPtzEvent(ptzMoveRelativeType);
        }

        #region Methods
        internal static DigitalZoomRectangle GetCurrentDigitalZoomRectangle(SDKImageViewerParameters cameraViewItem)
        {
            // The rectangle is kept per viewer in its temporary properties under this key. Null is
            // returned when nothing, or an object of another type, is stored.
            object data = cameraViewItem.GetTemporaryProperty("DigitalZoomCurrentDigitalZoomRectangle");
            if (data is DigitalZoomRectangle)
            {
                return (DigitalZoomRectangle)data;
            }
            return null;
        }

        internal void SetCurrentDigitalZoomRectangle(SDKImageViewerParameters cameraViewItem, DigitalZoomRectangle digitalZoomRectangle)
        {
            // digitalZoomRectangle must not be null: its members are read here before any check.
            Trace.WriteLine("SetCurrentDigitalZoomRectangle: " + digitalZoomRectangle.RefSize.ToString() + ", " + digitalZoomRectangle.ZoomRectangle.ToString());

            object data = cameraViewItem.GetTemporaryProperty("DigitalZoomCurrentDigitalZoomRectangle");
            // Compared by RefSize and ZoomRectangle values, not by reference, so storing an equal
            // rectangle raises no event.
            if ((data is DigitalZoomRectangle) &&
                ((DigitalZoomRectangle)data).RefSize == digitalZoomRectangle.RefSize &&
                ((DigitalZoomRectangle)data).ZoomRectangle == digitalZoomRectangle.ZoomRectangle)
            { // Is same no change
                return;
            }

            // Stored by reference, so later edits to the same object change the stored state
            // without raising the event.
            cameraViewItem.SetTemporaryProperty("DigitalZoomCurrentDigitalZoomRectangle", digitalZoomRectangle);

            // Raised only after storing, so handlers calling GetCurrentDigitalZoomRectangle get
            // the new value.
            FireCurrentDigitalZoomRectangleChangedEvent(new CurrentDigitalZoomRectangleChangedEventArgs(cameraViewItem));
        }
        #endregion
    


        #region Nested type: DigitalZoomPtzEventArgs
        /// <summary>
        /// EventArgs for DigitalZoom Ptz.
        /// </summary>
        public class DigitalZoomPtzEventArgs : EventArgs
        {
            private string _ptzMoveRelativeType;

            /// <summary>
            /// Initializes a new instance of the <see cref="VideoOS.Platform.SDK.SDKDigitalZoomController.DigitalZoomPtzEventArgs"/> class.
            /// </summary>
            /// <param name="ptzMoveRelativeType">Type of the PTZ move relative.</param>
            public DigitalZoomPtzEventArgs(string ptzMoveRelativeType)
            {
                _ptzMoveRelativeType = ptzMoveRelativeType;
            }

            /// <summary>
            /// Gets or sets the PTZ move relative value.
            /// </summary>
            /// <value>PTZ move relative value.</value>
            public virtual string PtzMoveRelativeType
            {
                get
                {
                    return _ptzMoveRelativeType;
                }
                set
                {
                    _ptzMoveRelativeType = value;
                }
            }
        }

        /// <summary>
        /// Zoom area expressed in a reference coordinate space rather than in pixels; viewers scale
        /// it to their own size. The default space is 1000 x 1000 with the whole image selected.
        /// </summary>
        internal class DigitalZoomRectangle
        {
            Size _refSize;
            Rectangle _zoomRectangle;

            /// <summary>
            /// Initializes a new instance of the <see cref="VideoOS.Platform.SDK.SDKDigitalZoomController.DigitalZoomRectangle"/> class.
            /// </summary>
            public DigitalZoomRectangle()
            {
                _refSize = new Size(1000, 1000);
                _zoomRectangle = new Rectangle(0, 0, 1000, 1000);
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="VideoOS.Platform.SDK.SDKDigitalZoomController.DigitalZoomRectangle"/> class.
            /// </summary>
            /// <param name="refSize">Reference Size.</param>
            /// <param name="zoomRectangle">Zoom Rectangle.</param>
            public DigitalZoomRectangle(Size refSize, Rectangle zoomRectangle)
            {
                _refSize = refSize;
                _zoomRectangle = zoomRectangle;
            }

            /// <summary>
            /// Gets or sets the reference size.
            /// </summary>
            /// <value>The reference size.</value>
            public Size RefSize
            {
                get
                {
                    return _refSize;
                }
                set
                {
                    _refSize = value;
                }
            }

            /// <summary>
            /// Gets or sets the zoom rectangle.
            /// </summary>
            /// <value>The zoom rectangle.</value>
            public Rectangle ZoomRectangle
            {
                get
                {
                    return _zoomRectangle;
                }
                set
                {
                    _zoomRectangle = value;
                }
            }

            /// <summary>
            /// Gets a value indicating whether zoom is "all out".
            /// </summary>
            /// <value><c>true</c> if zoomed all out; otherwise, <c>false</c>.</value>
            public bool ZoomedAllOut
            {
                get
                {
                    // True only when the rectangle covers exactly the whole reference area, e.g.
                    // RefSize 1000 x 1000 with rectangle (0, 0, 1000, 1000). A rectangle offset by
                    // one unit counts as zoomed in.
                    if (_zoomRectangle.Left == 0 &&
                        _zoomRectangle.Top == 0 &&
                        _zoomRectangle.Width == _refSize.Width &&
                        _zoomRectangle.Height == _refSize.Height)
                    {
                        return true;
                    }
                    return false;
                }
            }
        }

        internal class CurrentDigitalZoomRectangleChangedEventArgs : EventArgs
        {
            protected SDKImageViewerParameters _cameraViewItem;

            internal CurrentDigitalZoomRectangleChangedEventArgs(SDKImageViewerParameters cameraViewItem)
            {
                _cameraViewItem = cameraViewItem;
            }

            /// <summary>
            /// Gets or sets the ImageViewerConfig.
            /// </summary>
            /// <value>The ImageViewerConfig.</value>
            internal virtual SDKImageViewerParameters CameraViewItem
            {
                get
                {
                    return _cameraViewItem;
                }
                set
                {
                    _cameraViewItem = value;
                }
            }
        }
        #endregion
    }
}
