/*
 * Holds digital zoom state for one controller manager's window: a process-wide on/off switch
 * shared by every instance, optional per-view-item overrides, and the current zoom rectangle of
 * each camera view item. The Selected and Use-global properties look up the selected view item's
 * content holder for this window and fall back to the shared switch when it has no individual
 * setting. The current rectangle is kept as a temporary property on the CameraViewItem. Storing a
 * new rectangle or issuing a zoom PTZ step raises this controller's own event and then a
 * PTZ-occurred notification on the application controller.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.ExtensionMethods;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Controller for Digital Zoom.
    /// </summary>
    public class DigitalZoomController
    {
        /// <summary>
        /// Key under which the current zoom rectangle is stored as a temporary property on a
        /// CameraViewItem.
        /// </summary>
        internal const string DigitalZoomCurrentDigitalZoomRectangleKey = "DigitalZoomCurrentDigitalZoomRectangle";

        /// <summary>
        /// Static, so one enable flag is shared by all controller instances; it starts enabled and
        /// goes back to enabled on every login state change.
        /// </summary>
        private static bool _globalDigitalZoomEnabled = true;

        private IControllerManager _controllerManager;

        /// <summary>
        /// Instantiate a new DigitalZoomController for the specified set of controllers
        /// </summary>
        /// <param name="controllerManager">IControllerManager</param>
        public DigitalZoomController(IControllerManager controllerManager)
        {
            _controllerManager = controllerManager;
            // The subscription lets a login state change restore the shared flag to enabled.
            controllerManager.ApplicationController.LoginStateChangedEvent += ApplicationController_LoginStateChangedEvent;
        }

        /// <summary>
        /// Static event, raised with the changing controller as sender whenever the shared flag
        /// actually changes value.
        /// </summary>
        public static event EventHandler GlobalDigitalZoomEnabledChangedEvent;

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        protected static void FireGlobalDigitalZoomEnabledChangedEvent(object sender)
        {
            if (GlobalDigitalZoomEnabledChangedEvent != null)
                GlobalDigitalZoomEnabledChangedEvent(sender, new EventArgs());
        }

        public event DigitalZoomPtzEventHandler DigitalZoomPtzEvent;

        public class DigitalZoomPtzEventArgs : EventArgs
        {
            private PtzMoveRelativeTypes _ptzMoveRelativeType;
            public DigitalZoomPtzEventArgs(PtzMoveRelativeTypes ptzMoveRelativeType)
            {
                _ptzMoveRelativeType = ptzMoveRelativeType;
            }

            public virtual PtzMoveRelativeTypes PtzMoveRelativeType
            {
                get { return _ptzMoveRelativeType; }
                set { _ptzMoveRelativeType = value; }
            }
        }
        /// <summary>
        /// Handlers receive the relative move type passed to DigitalZoomPtz.
        /// </summary>
        public delegate void DigitalZoomPtzEventHandler(object sender, DigitalZoomPtzEventArgs e);

        protected virtual void FireDigitalZoomPtzEvent(PtzMoveRelativeTypes ptzMoveRelativeType)
        {
            if (DigitalZoomPtzEvent != null)
                DigitalZoomPtzEvent(this, new DigitalZoomPtzEventArgs(ptzMoveRelativeType));
        }

        /// <summary>
        /// A zoom region given in the coordinate space of RefSize rather than in pixels. The
        /// default instance has a 1000 by 1000 reference and a rectangle covering all of it, so it
        /// counts as zoomed all out.
        /// </summary>
        public class DigitalZoomRectangle
        {
            Size _refSize;
            Rectangle _zoomRectangle;

            public DigitalZoomRectangle()
            {
                _refSize = new Size(1000, 1000);
                _zoomRectangle = new Rectangle(0, 0, 1000, 1000);

            }
            public DigitalZoomRectangle(Size refSize, Rectangle zoomRectangle)
            {
                _refSize = refSize;
                _zoomRectangle = zoomRectangle;
            }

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
            /// True when the rectangle starts at or before the origin and is at least as large as
            /// the reference. With RefSize 1000x1000, (0,0,1000,1000) is all out, while
            /// (100,0,900,1000) is not, because Left is above zero.
            /// </summary>
            public bool ZoomedAllOut
            {
                get
                {
                    if (_zoomRectangle.Left <= 0 &&
                        _zoomRectangle.Top <= 0 &&
                        _zoomRectangle.Width >= _refSize.Width &&
                        _zoomRectangle.Height >= _refSize.Height)
                        return true;
                    return false;
                }
            }

            /// <summary>
            /// Any two zoomed-all-out rectangles are equal even when their reference sizes differ.
            /// Otherwise, both reference sizes and all four rectangle values must match.
            /// </summary>
            public override bool Equals(object obj)
            {
                var test = obj as DigitalZoomRectangle;
                if (test == null)
                    return false;
                if (test == this)
                    return true;

                if (test.ZoomedAllOut && ZoomedAllOut)
                    return true;

                if (_refSize.Height != test._refSize.Height)
                    return false;
                if (_refSize.Width != test._refSize.Width)
                    return false;

                if (_zoomRectangle.Left != test._zoomRectangle.Left)
                    return false;
                if (_zoomRectangle.Top != test._zoomRectangle.Top)
                    return false;
                if (_zoomRectangle.Width != test._zoomRectangle.Width)
                    return false;
                if (_zoomRectangle.Height != test._zoomRectangle.Height)
                    return false;
                return true;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

        }

        public class CurrentDigitalZoomRectangleChangedEventArgs : EventArgs
        {
            public CurrentDigitalZoomRectangleChangedEventArgs(CameraViewItem cameraViewItem, DigitalZoomRectangle digitalZoomRectangle)
            {
                CameraViewItem = cameraViewItem;
                DigitalZoomRectangle = digitalZoomRectangle;
            }

            public virtual CameraViewItem CameraViewItem
            {
                get;
                private set;
            }

            public virtual DigitalZoomRectangle DigitalZoomRectangle
            {
                get;
                private set;
            }

        }
        public delegate void CurrentDigitalZoomRectangleChangedEventHandler(object sender, CurrentDigitalZoomRectangleChangedEventArgs e);


        public event CurrentDigitalZoomRectangleChangedEventHandler CurrentDigitalZoomRectangleChangedEvent;

        protected virtual void FireCurrentDigitalZoomRectangleChangedEvent(CurrentDigitalZoomRectangleChangedEventArgs e)
        {
            if (CurrentDigitalZoomRectangleChangedEvent != null)
                CurrentDigitalZoomRectangleChangedEvent(this, e);
        }

        /// <summary>
        /// True when nothing is selected, or when the selected item's content holder for this
        /// controller manager's window has no individual digital zoom setting. Otherwise it returns
        /// that holder's own choice.
        /// </summary>
        public bool UseGlobalDigitalZoomSettings
        {
            get
            {
                var viewItem = _controllerManager.ApplicationController.SelectedViewItem;

                if (viewItem != null)
                {
                    var windowId = _controllerManager.MultiWindowController.GetWindowIdForControllerManager(_controllerManager);

                    var holder = viewItem.GetContentHolder(windowId) as IIndividualDigitalZoomContentHolder;

                    if (holder != null)
                        return holder.UseGlobalDigitalZoomSetting;
                }

                return true;
            }
        }

        /// <summary>
        /// Only a real change of value updates the shared flag and raises the static changed event.
        /// </summary>
        public bool GlobalDigitalZoomEnabled
        {
            get { return _globalDigitalZoomEnabled; }

            set
            {
                if (_globalDigitalZoomEnabled != value)
                {
                    _globalDigitalZoomEnabled = value;
                    FireGlobalDigitalZoomEnabledChangedEvent(this);
                }
            }
        }

        /// <summary>
        /// Reads the per-item UseDigitalZoom when the selected item overrides the global setting,
        /// and falls back to the shared flag in every other case.
        /// </summary>
        public bool SelectedDigitalZoomEnabled
        {
            get
            {
                if (UseGlobalDigitalZoomSettings == false)
                {
                    var viewItem = _controllerManager.ApplicationController.SelectedViewItem;

                    if (viewItem != null)
                    {
                        var windowId = _controllerManager.MultiWindowController.GetWindowIdForControllerManager(_controllerManager);

                        var holder = viewItem.GetContentHolder(windowId) as IIndividualDigitalZoomContentHolder;

                        if (holder != null)
                            return holder.UseDigitalZoom ;
                    }
                }

                var result = GlobalDigitalZoomEnabled ;
                return result;
            }

            // With global settings in use, the value goes to the shared flag. Otherwise it is
            // written to the item's holder only when the selected item is a CameraViewItem with an
            // individual holder for this window; in any other case nothing is stored.
            set
            {
                if (UseGlobalDigitalZoomSettings == true)
                {
                    GlobalDigitalZoomEnabled = value;
                    return;
                }

                var viewItem = _controllerManager.ApplicationController.SelectedViewItem as CameraViewItem;

                if (viewItem != null)
                {
                    var windowId = _controllerManager.MultiWindowController.GetWindowIdForControllerManager(_controllerManager);

                    var holder = viewItem.GetContentHolder(windowId) as IIndividualDigitalZoomContentHolder;

                    if (holder != null && holder.UseDigitalZoom != value)
                    {
                        holder.UseDigitalZoom = value;
                    }
                }
            }
        }

        /// <summary>
        /// Assigns the field directly, so GlobalDigitalZoomEnabledChangedEvent is not raised for
        /// this reset.
        /// </summary>
        private void ApplicationController_LoginStateChangedEvent(object sender, ApplicationController.LoginStateChangedEventArgs e)
        {
            _globalDigitalZoomEnabled = true;
        }

        /// <summary>
        /// Raises the zoom PTZ event for subscribers first, then notifies the application
        /// controller that a PTZ command occurred.
        /// </summary>
        public void DigitalZoomPtz(PtzMoveRelativeTypes ptzMoveRelativeType)
        {
            FireDigitalZoomPtzEvent(ptzMoveRelativeType);
            FirePtzOccurred();
        }

        /// <summary>
        /// Returns null when no rectangle has been stored for the item or the stored value is of
        /// another type.
        /// </summary>
        public DigitalZoomRectangle GetCurrentDigitalZoomRectangle(CameraViewItem cameraViewItem)
        {
            var result = cameraViewItem.GetTemporaryProperty(DigitalZoomCurrentDigitalZoomRectangleKey);
            if (result is DigitalZoomRectangle)
                return (DigitalZoomRectangle)result;
            return null;

        }

        /// <summary>
        /// Skips storing and raising events when the new rectangle matches the stored one. For
        /// example, a stored (0,0,1000,1000) on a 1000x1000 reference and a new (-5,0,900,700) on
        /// an 800x600 reference are both zoomed all out, so nothing happens.
        /// </summary>
        public void SetCurrentDigitalZoomRectangle(CameraViewItem cameraViewItem, DigitalZoomRectangle digitalZoomRectangle)
        {
            var currentValue = cameraViewItem.GetTemporaryProperty(DigitalZoomCurrentDigitalZoomRectangleKey) as DigitalZoomRectangle;
            if (currentValue != null)
            {
                if (currentValue.ZoomedAllOut && digitalZoomRectangle.ZoomedAllOut)
                    return;
                // Size and Rectangle compare by value here, so equal coordinates count as
                // unchanged even when the instance is different.
                if (currentValue.RefSize == digitalZoomRectangle.RefSize && currentValue.ZoomRectangle == digitalZoomRectangle.ZoomRectangle)
                    return;
            }
            // Stores first, so handlers of the changed event that call
            // GetCurrentDigitalZoomRectangle see the new value.
            cameraViewItem.SetTemporaryProperty(DigitalZoomCurrentDigitalZoomRectangleKey, digitalZoomRectangle, true);
            FireCurrentDigitalZoomRectangleChangedEvent(new CurrentDigitalZoomRectangleChangedEventArgs(cameraViewItem, digitalZoomRectangle));
            FirePtzOccurred();
        }

        /// <summary>
        /// Does nothing when there is no controller manager or application controller to notify.
        /// </summary>
        private void FirePtzOccurred()
        {
            if (_controllerManager != null && _controllerManager.ApplicationController != null)
            {
                _controllerManager.ApplicationController.FirePtzCommandOccurredEvent(new ApplicationController.PtzOccurredEventArgs(true));
            }
        }


    }
}
