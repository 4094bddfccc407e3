/*
 * Shows a timeline of recorded data and detected activity for the selected camera while the
 * application is in browse mode, and hides it in other modes. Application and browse controller
 * events drive visibility, the item list and the current time. The timeline control's data
 * requests become asynchronous server commands, whose results are marshalled back onto the form's
 * UI thread. The component also subscribes to every camera item in the selected view so that a
 * changed camera id refreshes the timeline. `_enabled` follows the form's visibility and gates
 * most updates.
 */
extern alias Integration;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Common.API;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Proxy;
using VideoOS.Common.Proxy.Recorder;
using VideoOS.Diagnostics.Logging;
using System.Diagnostics;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using Size = System.Drawing.Size;
using CommandApiIDs = Integration::VideoOS.Common.Integration.CommandApiIDs;

namespace VideoOS.RemoteClient.Application.UI.Content.TimeLine
{
    public class ContentTimeLine : UIComponentBase
    {
        /// <summary>
        /// Set from the form's visibility after mode and system information changes; the handlers
        /// for item selection, browse time and camera id changes do nothing while it is false.
        /// </summary>
        bool _enabled = false;
        ContentTimeLineControl _contentTimeLineControl = null;
        /// <summary>
        /// Camera items of the selected view that this object has subscribed to, kept so their
        /// handlers can be detached when the view or view group changes.
        /// </summary>
        List<CameraViewItem> _cameraViewItems = new List<CameraViewItem>();
        /// <summary>
        /// The form starts hidden and only becomes visible when the application switches to browse
        /// mode.
        /// </summary>
        public ContentTimeLine(ControllerManager controllerManager): base(controllerManager, new ContentTimeLineForm())
        {
            ((ContentTimeLineForm) _uiComponentForm).Visible = false;

            _contentTimeLineControl = new ContentTimeLineControl(_controllerManager);
            ((ContentTimeLineForm)_uiComponentForm).SetTimeLineControl(_contentTimeLineControl);

            _controllerManager.ApplicationController.ApplicationModeChangedEvent += ApplicationController_ApplicationModeChangedEvent;
            _controllerManager.ApplicationController.SelectedViewChangedEvent += ApplicationController_SelectedViewChangedEvent;
            _controllerManager.ApplicationController.SelectedViewItemChangedEvent += ApplicationController_SelectedViewItemChangedEvent;
            _controllerManager.ApplicationController.ViewGroupModifiedEvent += ApplicationController_ViewGroupModifiedEvent;
			_controllerManager.BrowseController.browseTimeChangedEvent += BrowseController_browseTimeChangedEvent;
            _controllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;

            // The control raises these events to ask for timeline data and to report a time the
            // user picked; both lead back to the controllers.
            _contentTimeLineControl.NewTimeLineDataRequestEvent += _contentTimeLineControl_NewTimeLineDataRequestEvent;
            _contentTimeLineControl.TimeChangedEvent += _contentTimeLineControl_TimeChangedEvent;
        }

        public static Size PreferredSize
        {
            get { return ContentTimeLineForm.PreferredSize; }
        }

        /// <summary>
        /// Entering browse mode loads the selected view's items and camera only if the form was
        /// hidden. Any other mode hides the form and disables the timeline. Both paths resync
        /// `_enabled` at the end.
        /// </summary>
        void ApplicationController_ApplicationModeChangedEvent(object sender, ApplicationController.ApplicationModeChangedEventArgs e)
        {
            if (e.ApplicationMode == ApplicationController.ApplicationModeType.BrowseMode)
            {
                // Repeated browse mode notifications while already visible do not reload the item
                // list.
                if (!((ContentTimeLineForm)_uiComponentForm).Visible)
                {
                    ((ContentTimeLineForm)_uiComponentForm).Visible = true;
                    if (_controllerManager.ApplicationController.SelectedView != null)
                        _contentTimeLineControl.SetConfigurationItemList(_controllerManager.ApplicationController.SelectedView.ViewItems);
                    UpdateSelectedCamera();
                    if (((ContentTimeLineForm) _uiComponentForm).Width == 200) // Default collapse width
                        _contentTimeLineControl.EnableTimeLine = true;
                }
            }
            else
            {
                ((ContentTimeLineForm)_uiComponentForm).Visible = false;
                _contentTimeLineControl.EnableTimeLine = false;
            }
            _enabled = ((ContentTimeLineForm)_uiComponentForm).Visible;
        }

        /// <summary>
        /// Only a null system information is acted on: the timeline is hidden, disabled and its
        /// control reset.
        /// </summary>
        void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            if (_controllerManager.ApplicationController.SystemInformation == null)
            {
                ((ContentTimeLineForm)_uiComponentForm).Visible = false;
                _enabled = ((ContentTimeLineForm)_uiComponentForm).Visible;
                _contentTimeLineControl.Reset();
            }
        }

        void ApplicationController_SelectedViewItemChangedEvent(object sender, ApplicationController.SelectedViewItemChangedEventArgs e)
        {
            if (_enabled)
            {
                UpdateSelectedCamera();
            }
        }

        /// <summary>
        /// Camera subscriptions are rebuilt even while disabled, so camera id changes are tracked
        /// before browse mode starts. The control's item list is refreshed only when enabled.
        /// </summary>
        void ApplicationController_SelectedViewChangedEvent(object sender, ApplicationController.SelectedViewChangedEventArgs e)
        {
            UpdateCameraViewItemList();
            if (_enabled)
            {
                if (e.View != null)
                {
                    _contentTimeLineControl.SetConfigurationItemList(e.View.ViewItems);
                }
            }
        }
        void ApplicationController_ViewGroupModifiedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.ViewSelection.ViewGroupEventArgs e)
        {
            UpdateCameraViewItemList();
        }

        void BrowseController_browseTimeChangedEvent(object sender, Controllers.BrowseController.TimeEventArgs e)
        {
            // This event may arrive on a non-UI thread. The handler re-posts itself onto the
            // control's thread before touching the control.
            if (_contentTimeLineControl.InvokeRequired)
            {
                _contentTimeLineControl.BeginInvoke(new MethodInvoker(delegate { BrowseController_browseTimeChangedEvent(sender, e); }));
                return;
            }

            if (_enabled)
            {
                _contentTimeLineControl.CurrentTime = e.Time;
            }
        }

        /// <summary>
        /// Asks for activity and recorded-data information for one device. The last numeric
        /// argument is the span in whole minutes, truncated by the int cast. For example, 10:00 to
        /// 11:30 gives 90, while a 30.5-minute span sends 30. The check below runs after the
        /// request is sent, so it only logs the fraction.
        /// </summary>
        void _contentTimeLineControl_NewTimeLineDataRequestEvent(object sender, ContentTimeLineControl.NewTimeLineDataRequestEventArgs e)
        {
            _controllerManager.ServerCommandController.AsyncTimeLineInformationGet(e.deviceId, new Guid[]
                {
                    CommandApiIDs.TimeLineInformationTypeGuids.ActivitiesDetected,
                    CommandApiIDs.TimeLineInformationTypeGuids.RecordedDataAvailable,
                }, e.timeLineInformationBeginTime, e.timeLineInformationInterval, 
                (int)(e.timeLineInformationEndTime - e.timeLineInformationBeginTime).TotalMinutes, ServerCommandController_ResultCallback);

            // Check if interval is devisible by minute intervals
            double minutes = (e.timeLineInformationEndTime - e.timeLineInformationBeginTime).TotalMinutes;
           
            double remainder = minutes - (int) minutes;
            if (remainder != 0)
            {
                Trace.TraceError("Requested interval did not devide into whole minutes");
            }
        }

        void _contentTimeLineControl_TimeChangedEvent(object sender, ContentTimeLineControl.TimeChangedEventArgs e)
        {
            // A user-chosen time switches playback to custom mode before moving the browse time.
            _controllerManager.BrowseController.PlaybackMode = BrowseController.PlaybackModeType.Custom;
            _controllerManager.BrowseController.CustomIgnoreSkip = true; // Zoom => ignore skip speed
            _controllerManager.BrowseController.SetBrowseTime(e.time, false);
        }

        /// <summary>
        /// A camera item now points at another device, so the control's item list and selected
        /// device are reloaded.
        /// </summary>
        void CameraViewItem_CameraIdChangedEvent(object sender, EventArgs e)
        {
            if (_enabled && _controllerManager.ApplicationController.SelectedView != null)
            {
                _contentTimeLineControl.SetConfigurationItemList(_controllerManager.ApplicationController.SelectedView.ViewItems);
                UpdateSelectedCamera();
            }
        }

        /// <summary>
        /// Runs on whichever thread completes the server command. A result that is not a
        /// TimeLineInformationData array leaves `tlids` null, which later clears the timeline. Any
        /// exception here is logged and swallowed, and the timeline keeps its previous data.
        /// </summary>
        protected void ServerCommandController_ResultCallback(object sender, AsyncResultEventArgs args)
        {
            try
            {
                TimeLineInformationData[] tlids = null;
                
                if (args.Result is TimeLineInformationData[])
                {
                     tlids = (TimeLineInformationData[])args.Result;
                }
                else
                {
                
                    Trace.WriteLine("ServerCommandController_ResultCallback(): unexpected result received:\n" + args.Result.ToString());
                }

				LogManager.GetLogger("ClientLogger").LogDebug(string.Format("ServerCommandController_ResultCallback"));
               
                // Start GUI thread
                _uiComponentForm.BeginInvoke(new DispatchTimeLineDataDelegate(DispatchTimeLineData), new object[]{ tlids });
            }
            catch (Exception)
            {
				LogManager.GetLogger("ClientLogger").LogDebug(string.Format("ServerCommandController_ResultCallback EXCEPTION"));
            }
        }

        private delegate void DispatchTimeLineDataDelegate(TimeLineInformationData[] tlids);
        protected void DispatchTimeLineData(TimeLineInformationData[] tlids)
        {
            try
            {
                // Null, empty, or a first entry with an empty device id are all treated as no
                // data; only the first element is inspected.
                if (tlids == null || tlids.Length==0 || tlids[0].DeviceId == Guid.Empty)
                {
                    _contentTimeLineControl.SetTimeLineData(null); // empty data is represented by null
                }
                else
                {
                   _contentTimeLineControl.SetTimeLineData(tlids);
                }
            }
            catch (Exception e)
            {
                Trace.TraceError("DispatchTimeLineData(): " + e.Message);
            }
        }

        /// <summary>
        /// The selected device is the camera id when the selected item is a camera item. No
        /// selection or any other item type gives Guid.Empty.
        /// </summary>
        void UpdateSelectedCamera()
        {
            if (_controllerManager.ApplicationController.SelectedViewItem != null)
                if (_controllerManager.ApplicationController.SelectedViewItem is CameraViewItem)
                {
                    _contentTimeLineControl.SelectedDevice =
                        ((CameraViewItem) _controllerManager.ApplicationController.SelectedViewItem).CameraId;
                    return;
                }

            _contentTimeLineControl.SelectedDevice = Guid.Empty;
        }

        void UpdateCameraViewItemList()
        {
            // Old handlers are detached before the list is cleared, so items from a replaced view
            // no longer call back here.
            foreach (CameraViewItem cvi in _cameraViewItems)
            {
                cvi.CameraIdChangedEvent -= CameraViewItem_CameraIdChangedEvent;
            }
            _cameraViewItems.Clear();

            if (_controllerManager.ApplicationController.SelectedView != null)
            {
                foreach (ViewItemBase viewitem in _controllerManager.ApplicationController.SelectedView.ViewItems)
                {
                    if (viewitem is CameraViewItem)
                    {
                        ((CameraViewItem)viewitem).CameraIdChangedEvent += CameraViewItem_CameraIdChangedEvent;
                        _cameraViewItems.Add((CameraViewItem) viewitem);
                    }
                }
            }
        }
    }
}
