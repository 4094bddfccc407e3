/*
 * Lets a workroom switch digital zoom on or off and track each camera view item's current zoom
 * rectangle. For each call it decides whether the shared global setting or the selected view
 * item's own setting applies. The global controller is fetched once, through the workroom's window
 * manager, and consulted on every read and write. Zoom rectangles are stored as a temporary
 * property on the camera view item under a fixed key. A change is reported twice: through this
 * controller's own event and as a PTZ-occurred event on the application controller.
 */
using System;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Platform.SDK.Config;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.DigitalZoomController
{
    public class DigitalZoomController : IDigitalZoomController
    {
        public event EventHandler<DigitalZoomPtzEventArgs> DigitalZoomPtzEvent;
        public event EventHandler<CurrentDigitalZoomRectangleChangedEventArgs> CurrentDigitalZoomRectangleChangedEvent;

        /// <summary>
        /// Key under which the current rectangle is kept on each camera view item; shared by the
        /// setter and the static getter.
        /// </summary>
        public const string DigitalZoomCurrentDigitalZoomRectangleKey = "DigitalZoomCurrentDigitalZoomRectangle";

        [NotNull] private readonly IWorkroom _workroom;
        [NotNull] private readonly Controllers.ControllerManager.IControllerManager _controllerManager;
        [NotNull] private readonly IGlobalDigitalZoomController _globalDigitalZoomController;

        public DigitalZoomController([NotNull] IWorkroom workroom)
        {
            // The workroom must be non-null; its window manager supplies the controller manager
            // and, from that, the global zoom controller.
            workroom.NullCheck();

            _workroom = workroom;
            _controllerManager = _workroom.WindowManager.ControllerManager;
            _globalDigitalZoomController = _controllerManager.GlobalDigitalZoomController;
        }

        protected virtual void FireDigitalZoomPtzEvent(PtzMoveRelativeTypes ptzMoveRelativeType)
        {
            DigitalZoomPtzEvent?.Invoke(this, new DigitalZoomPtzEventArgs(ptzMoveRelativeType));
        }

        protected virtual void FireCurrentDigitalZoomRectangleChangedEvent(CurrentDigitalZoomRectangleChangedEventArgs e)
        {
            CurrentDigitalZoomRectangleChangedEvent?.Invoke(this, e);
        }

        public bool SelectedDigitalZoomEnabled
        {
            get
            {
                // Falls back to the global value when global settings apply, no view item is
                // selected, or the selected item's content holder in the selected workroom has no
                // individual zoom setting.
                if (!_globalDigitalZoomController.UseGlobalDigitalZoomSettings)
                {
                    // the selected ViewItem has precedence
                    var viewItem = _controllerManager.ApplicationController.GlobalViewSelection.SelectedViewItem;
                    if (viewItem != null)
                    {
                        var workroom = _controllerManager.ApplicationController.GlobalViewSelection.SelectedWorkroom;
                        var individualDigitalZoomContentHolder = viewItem.GetContentHolder(workroom) as IIndividualDigitalZoomContentHolder;
                        if (individualDigitalZoomContentHolder != null)
                            return individualDigitalZoomContentHolder.UseDigitalZoom;
                    }
                }

                // global Digital Zoom setting
                return _globalDigitalZoomController.GlobalDigitalZoomEnabled;
            }
            set
            {
                // Writes go to the setting the getter would read, except that the holder is
                // resolved against this controller's workroom rather than the selected one; with
                // no selected item or no individual holder nothing changes.
                if (_globalDigitalZoomController.UseGlobalDigitalZoomSettings)
                {
                    //global setting
                    _globalDigitalZoomController.GlobalDigitalZoomEnabled = value;
                    return;
                }

                // the selected ViewItem has precedence
                var viewItem = _controllerManager.ApplicationController.GlobalViewSelection.SelectedViewItem;

                var individualDigitalZoomContentHolder = viewItem?.GetContentHolder(_workroom) as IIndividualDigitalZoomContentHolder;
                if (individualDigitalZoomContentHolder != null)
                {
                    // Assigns only when the value differs.
                    if (individualDigitalZoomContentHolder.UseDigitalZoom != value)
                        individualDigitalZoomContentHolder.UseDigitalZoom = value;
                }
            }
        }

        public void DigitalZoomPtz(PtzMoveRelativeTypes ptzMoveRelativeType)
        {
            // Local subscribers hear about the move before the application-wide PTZ notification.
            FireDigitalZoomPtzEvent(ptzMoveRelativeType);
            FirePtzOccurred();
        }

        public void SetDigitalZoomEnabled(ContentHolderBase contentHolder, bool digitalZoomEnabled)
        {
            if (_globalDigitalZoomController.UseGlobalDigitalZoomSettings)
            {
                //global setting
                _globalDigitalZoomController.GlobalDigitalZoomEnabled = digitalZoomEnabled;
                return;
            }

            // Same rule as the property setter, but for the given content holder; a holder without
            // individual settings is left unchanged.
            var individualDigitalZoomContentHolder = contentHolder as IIndividualDigitalZoomContentHolder;
            if (individualDigitalZoomContentHolder != null)
            {
                if (individualDigitalZoomContentHolder.UseDigitalZoom != digitalZoomEnabled)
                    individualDigitalZoomContentHolder.UseDigitalZoom = digitalZoomEnabled;
            }
        }

        public void SetCurrentDigitalZoomRectangle(CameraViewItem cameraViewItem, DigitalZoomRectangle digitalZoomRectangle)
        {
            // Check if digital zoom rectangle has actually changed
            var currentRectangle = cameraViewItem.GetTemporaryProperty(DigitalZoomCurrentDigitalZoomRectangleKey) as DigitalZoomRectangle;
            // On the first call for an item nothing is stored yet, so the rectangle is always
            // recorded and the events raised.
            if (currentRectangle != null)
            {
                // Example: a stored 0,0,1000,1000 and a new -10,0,1200,1000, both on a 1000x1000
                // reference, are both zoomed all out, so nothing is stored or raised. Size and
                // Rectangle compare by value here.
                if ((currentRectangle.ZoomedAllOut && digitalZoomRectangle.ZoomedAllOut) || 
                    (currentRectangle.RefSize == digitalZoomRectangle.RefSize && currentRectangle.ZoomRectangle == digitalZoomRectangle.ZoomRectangle))
                {
                    // Same values, no need to post any Ptz event
                    return;
                }
            }

            // Storing before raising means handlers that call GetCurrentDigitalZoomRectangle see
            // the new rectangle.
            cameraViewItem.SetTemporaryProperty(DigitalZoomCurrentDigitalZoomRectangleKey, digitalZoomRectangle, true);
            FireCurrentDigitalZoomRectangleChangedEvent(new CurrentDigitalZoomRectangleChangedEventArgs(cameraViewItem, digitalZoomRectangle));
            FirePtzOccurred();
        }

        [NotNull]
        public static DigitalZoomRectangle GetCurrentDigitalZoomRectangle([NotNull] CameraViewItem cameraViewItem)
        {
            cameraViewItem.NullCheck();

            // Yields null when nothing is stored or the stored value is of another type.
            var digitalZoomRectangle = cameraViewItem.GetTemporaryProperty(DigitalZoomCurrentDigitalZoomRectangleKey);

            if (digitalZoomRectangle is DigitalZoomRectangle)
                return (DigitalZoomRectangle)digitalZoomRectangle;

            return null;
        }

        private void FirePtzOccurred()
        {
            // Called after both a relative digital-zoom move and a stored rectangle change, so
            // application controller listeners see digital zoom as PTZ activity.
            _controllerManager.ApplicationController.FirePtzCommandOccurredEvent(new PtzOccurredEventArgs(true));
        }
    }
}
