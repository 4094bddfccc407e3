/*
 * Lists the recorded trigger sequences of the camera in the selected view item as a tree, previews
 * a hovered alarm after a short delay, and moves the browse time to a clicked alarm or timestamp.
 * A fetch starts when the form raises its get-alarms event. The server answers asynchronously, the
 * answer is marshalled to the UI thread, and the tree is rebuilt only if the selection still
 * matches the request. The request fields, the hovered alarm and the preview timer are shared
 * between the handlers. Selection-change handlers enable the fetch only for cameras whose access
 * allows getting sequences.
 */
using System;
using System.Windows.Forms;
using VideoOS.Common.API;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Proxy.Recorder;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.UI.ComponentForm;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    /// <summary>
    /// Class for handling PanelControl component
    /// </summary>
    public class AlarmsPanelControl : PanelControlBase
    {
        /// <summary>
        /// Wires the form's fetch, hover and selection events, plus the application's view and
        /// view-item change events, to this control.
        /// </summary>
        public AlarmsPanelControl(ControllerManager controllerManager)
            : base(controllerManager, new AlarmsPanelControlForm())
        {
            ((AlarmsPanelControlForm)_uiComponentForm).GetAlarmsEvent += new EventHandler(AlarmsPanelControl_GetAlarmsEvent);
            ((AlarmsPanelControlForm)_uiComponentForm).MouseHoveringTreeNodeEvent += new TreeViewEventHandler(AlarmsPanelControl_MouseHoveringTreeNodeEvent);
            ((AlarmsPanelControlForm)_uiComponentForm).TreeNodeSelectedEvent += new TreeViewEventHandler(AlarmsPanelControl_TreeNodeSelectedEvent);


            _controllerManager.ApplicationController.SelectedViewItemChangedEvent += new ApplicationController.SelectedViewItemChangedEventHandler(ApplicationController_SelectedViewItemChangedEvent);
            _controllerManager.ApplicationController.SelectedViewChangedEvent += new ApplicationController.SelectedViewChangedEventHandler(ApplicationController_SelectedViewChangedEvent);
            // Setting Enabled to true starts the 500 ms timer at once. Its first tick only stops
            // it, because no alarm is hovered yet.
            _previewStartTimer.Stop();
            _previewStartTimer.Interval = 500;
            _previewStartTimer.Enabled = true;
            _previewStartTimer.Tick += new EventHandler(_previewStartTimer_Tick);
        }

        /// <summary>
        /// A new view discards the tree, so alarms of a camera from the old view do not stay
        /// listed.
        /// </summary>
        void ApplicationController_SelectedViewChangedEvent(object sender, ApplicationController.SelectedViewChangedEventArgs e)
        {
            ((AlarmsPanelControlForm)_uiComponentForm).AlarmsTreeView.Nodes.Clear();
        }

        /// <summary>
        /// Fetches only when the selected view item is a camera found in the server configuration;
        /// otherwise the tree is left unchanged.
        /// </summary>
        void AlarmsPanelControl_GetAlarmsEvent(object sender, EventArgs e)
        {
            if (!(_controllerManager.ApplicationController.SelectedViewItem is CameraViewItem))
                return;

            CameraViewItem viewItem = (CameraViewItem)_controllerManager.ApplicationController.SelectedViewItem;
            Camera device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(viewItem.CameraId);
            if (device == null)
                return;

            ((AlarmsPanelControlForm)_uiComponentForm).AlarmsTreeView.Nodes.Clear();
            ((AlarmsPanelControlForm)_uiComponentForm).ShowRetrievingAlarmsText = true;
            // Remembers which camera and view item this request is for. A later request overwrites
            // both, so results from older requests are filtered out in the callback and in
            // HandleCommandServiceAsyncResult.
            _alarmsRequestDevice = device;
            _alarmsRequestViewItem = viewItem;

            // Asks for recording-with-trigger sequences near the current browse time, passing two
            // 24-hour spans with a count of 20 each. The anonymous callback captures this
            // request's camera.
            _controllerManager.ServerCommandController.AsyncSequencesGetAroundWithSpan(device.DeviceId, CommandApiIDs.SequenceTypeGuids.RecordingWithTriggerSequence, _controllerManager.BrowseController.BrowseTime, new TimeSpan(24, 0, 0), 20, new TimeSpan(24, 0, 0), 20, new ServerCommandController.ResultCallbackEventHandler(delegate(object s, AsyncResultEventArgs a)
                {
                    // Passes the result on only when the captured camera is still the camera of
                    // the latest request.
                    if (_alarmsRequestDevice == device)
                        ServerCommandController_ResultCallback(s, a);
                }));
        }

        /// <summary>
        /// Signature used to call HandleCommandServiceAsyncResult through BeginInvoke.
        /// </summary>
        private delegate void HandleCommandServiceAsyncResultDelegate(SequenceEntry[] sequences);

        /// <summary>
        /// Runs on whatever thread the asynchronous result arrives on. It only checks the result
        /// type and hands the work to the UI thread, so no controls are touched here.
        /// </summary>
        private void ServerCommandController_ResultCallback(object sender, AsyncResultEventArgs args)
        {
            try
            {
                if (!(args.Result is SequenceEntry[]))
                    return;

                // BeginInvoke queues HandleCommandServiceAsyncResult on the thread that owns the
                // form and returns without waiting. The object array holds its single sequences
                // argument.
                _uiComponentForm.BeginInvoke(new HandleCommandServiceAsyncResultDelegate(HandleCommandServiceAsyncResult), new object[] { args.Result });
            }
            catch (Exception)
            {
            }
        }

        private void HandleCommandServiceAsyncResult(SequenceEntry[] sequences)
        {
            ((AlarmsPanelControlForm)_uiComponentForm).ShowRetrievingAlarmsText = false;
            // The selected view item can change while the request is in flight, so the camera is
            // looked up again here and the result is dropped unless it still matches the request.
            if (!(_controllerManager.ApplicationController.SelectedViewItem is CameraViewItem))
                return;

            CameraViewItem viewItem = (CameraViewItem)_controllerManager.ApplicationController.SelectedViewItem;
            Camera device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(viewItem.CameraId);
            // Beyond the existing check, the result also needs the same view item object as the
            // request and a camera whose DeviceId equals the requested one. A camera swapped
            // inside the same view item therefore drops the result.
            if (device == null || viewItem != _alarmsRequestViewItem || _alarmsRequestDevice == null || !object.Equals(device.DeviceId, _alarmsRequestDevice.DeviceId))
                return;

            TreeView alarmsTreeView = ((AlarmsPanelControlForm)_uiComponentForm).AlarmsTreeView;
            // BeginUpdate suspends repainting while the tree is cleared and refilled. It is
            // balanced by EndUpdate at the end of the method.
            alarmsTreeView.BeginUpdate();
            alarmsTreeView.Nodes.Clear();
            // The root node shows the camera name with image index 0 and has no Tag, so hovering
            // or selecting it does nothing.
            TreeNode cameraNode = new TreeNode(device.Name, 0, 0);
            alarmsTreeView.Nodes.Add(cameraNode);
            // Walks the array from its last entry to its first, so the last sequence becomes the
            // first child. For entries a, b, c the children appear as c, b, a.
            for (int i=sequences.Length-1;i>=0;i--)
            {
                SequenceEntry sequenceEntry = sequences[i];

                // The second format argument is the sequence length in whole seconds, rounded up.
                // For example, a begin of 10:00:00 and an end of 10:00:12.3 give 12.3 seconds,
                // shown as 13.
                String alarmInfoText = String.Format(AlarmsPanelControlResources.AlarmInfoNodeText, sequenceEntry.TimeTrigged.ToShortDateString() + " " + sequenceEntry.TimeTrigged.ToLongTimeString(), Math.Ceiling(new TimeSpan(sequenceEntry.TimeEnd.Ticks - sequenceEntry.TimeBegin.Ticks).TotalSeconds));
                TreeNode alarmInfoNode = new TreeNode(alarmInfoText, 1, 1);
                AlarmInfo alarmInfo = new AlarmInfo(device, viewItem, sequenceEntry.TimeBegin, sequenceEntry.TimeTrigged, sequenceEntry.TimeEnd);
                // The AlarmInfo tag is how the hover and selection handlers recognise an alarm
                // node and find its camera and times.
                alarmInfoNode.Tag = alarmInfo;
                cameraNode.Nodes.Add(alarmInfoNode);

                String alarmEndNodeText = String.Format(AlarmsPanelControlResources.AlarmeEndNodeText, sequenceEntry.TimeEnd.ToShortDateString() + " " + sequenceEntry.TimeEnd.ToLongTimeString());
                TreeNode alarmEndNode = new TreeNode(alarmEndNodeText, 2, 2);
                // Each child carries a DateTime tag, so selecting it jumps the browse time to
                // exactly that moment. Children are added in end, trigger, start order.
                alarmEndNode.Tag = sequenceEntry.TimeEnd;
                alarmInfoNode.Nodes.Add(alarmEndNode);

                String alarmNodeText = String.Format(AlarmsPanelControlResources.AlarmeAlarmNodeText, sequenceEntry.TimeTrigged.ToShortDateString() + " " + sequenceEntry.TimeTrigged.ToLongTimeString());
                TreeNode alarmNode = new TreeNode(alarmNodeText, 2, 2);
                alarmNode.Tag = sequenceEntry.TimeTrigged;
                alarmInfoNode.Nodes.Add(alarmNode);

                String alarmStartNodeText = String.Format(AlarmsPanelControlResources.AlarmeStartNodeText, sequenceEntry.TimeBegin.ToShortDateString() + " " + sequenceEntry.TimeBegin.ToLongTimeString());
                TreeNode alarmStartNode = new TreeNode(alarmStartNodeText, 2, 2);
                alarmStartNode.Tag = sequenceEntry.TimeBegin;
                alarmInfoNode.Nodes.Add(alarmStartNode);
            }
            // Expanding the root makes the alarm nodes visible without a click. EndUpdate then
            // repaints the rebuilt tree once.
            cameraNode.Expand();
            alarmsTreeView.EndUpdate();
        }

        /// <summary>
        /// Every hover first closes any open preview and cancels a pending one, so at most one
        /// preview exists at a time.
        /// </summary>
        void AlarmsPanelControl_MouseHoveringTreeNodeEvent(object sender, TreeViewEventArgs e)
        {
            if (_alarmPreviewForm != null)
            {
                _alarmPreviewForm.Close();
                _alarmPreviewForm = null;
            }
            _currentHoveredAlarmInfo = null;
            _previewStartTimer.Stop();


            // Only alarm nodes restart the delay, and only while the form has previews enabled.
            // Moving from one alarm node to another restarts the full 500 ms.
            if (e.Node != null && e.Node.Tag is AlarmInfo && ((AlarmsPanelControlForm)_uiComponentForm).AlarmPreviewEnabled)
            {
                _currentHoveredAlarmInfo = (AlarmInfo)e.Node.Tag;
                _previewStartTimer.Start();                
            }
        }

        /// <summary>
        /// Runs on the UI thread because the timer is a Windows Forms timer.
        /// </summary>
        private void _previewStartTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes each hover produce at most one preview.
            _previewStartTimer.Stop();
            // A null value means the pointer moved to a non-alarm node before the delay ran out.
            if (_currentHoveredAlarmInfo != null)
            {
                _alarmPreviewForm = new AlarmPreviewForm();
                _alarmPreviewForm.ControllerManager = _controllerManager;
                _alarmPreviewForm.CameraDevice = _currentHoveredAlarmInfo.Device;
                _alarmPreviewForm.CameraViewItem = _currentHoveredAlarmInfo.CameraViewItem;
                _alarmPreviewForm.StartDateTime = _currentHoveredAlarmInfo.AlarmStartTime;
                _alarmPreviewForm.AlarmDateTime = _currentHoveredAlarmInfo.AlarmAlarmTime;
                _alarmPreviewForm.EndDateTime = _currentHoveredAlarmInfo.AlarmEndTime;
                // Places the preview 15 pixels right of the parent form's left edge and 40 pixels
                // below the cursor's screen Y. StartPosition Manual makes the form keep this
                // Location.
                _alarmPreviewForm.Location = new System.Drawing.Point(_uiComponentForm.ParentForm.Location.X + 15, Control.MousePosition.Y + 40);
                _alarmPreviewForm.StartPosition = FormStartPosition.Manual;
                _alarmPreviewForm.Show();
                _currentHoveredAlarmInfo = null;
            }
        }

        /// <summary>
        /// An alarm node moves browsing to its trigger time, and a child node moves it to its own
        /// tagged time. The untagged camera node is ignored.
        /// </summary>
        void AlarmsPanelControl_TreeNodeSelectedEvent(object sender, TreeViewEventArgs e)
        {
            if (e.Node != null && e.Node.Tag is AlarmInfo)
            {
                _controllerManager.BrowseController.SetBrowseTime(((AlarmInfo)e.Node.Tag).AlarmAlarmTime, true);
            }
            else if (e.Node != null && e.Node.Tag is DateTime)
            {
                _controllerManager.BrowseController.SetBrowseTime((DateTime)e.Node.Tag, true);
            }
        }

        /// <summary>
        /// Unsubscribes from the previous camera item before subscribing to the new one, so only
        /// the current item can raise CameraIdChanged here. Removing with a new delegate works
        /// because delegates with the same target and method compare equal.
        /// </summary>
        void ApplicationController_SelectedViewItemChangedEvent(object sender, ApplicationController.SelectedViewItemChangedEventArgs e)
        {
            if (_selectedCameraViewItem != null)
            {
                _selectedCameraViewItem.CameraIdChangedEvent -= new EventHandler(_selectedCameraViewItem_CameraIdChangedEvent);
            }
            if (e.ViewItem is CameraViewItem)
            {
                _selectedCameraViewItem = (CameraViewItem) e.ViewItem;
                _selectedCameraViewItem.CameraIdChangedEvent += new EventHandler(_selectedCameraViewItem_CameraIdChangedEvent);                
            }
            else
                _selectedCameraViewItem = null;

            UpdateControls();
        }

        /// <summary>
        /// A camera swapped inside the same view item can change whether getting sequences is
        /// allowed, so the enable state is recomputed.
        /// </summary>
        void _selectedCameraViewItem_CameraIdChangedEvent(object sender, EventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// The fetch stays disabled unless a camera item is selected, its camera exists in the
        /// server configuration, and that camera's access allows GetSequences.
        /// </summary>
        private void UpdateControls()
        {
            bool getEnabled = false;
            if (_selectedCameraViewItem!=null)
            {
                Camera cam = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_selectedCameraViewItem.CameraId);
                if (cam != null)
                    if (cam.CameraAccess.GetSequences)
                    {
                        getEnabled = true;
                    }
            }
            ((AlarmsPanelControlForm)_uiComponentForm).GetAlarmsEnabled = getEnabled;
        }

        /// <summary>
        /// Camera view item whose CameraIdChanged event is currently subscribed; null when the
        /// selection is not a camera.
        /// </summary>
        private VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem _selectedCameraViewItem = null;
        private Camera _alarmsRequestDevice = null;
        private CameraViewItem _alarmsRequestViewItem = null;
        /// <summary>
        /// Preview window currently shown for a hovered alarm, or null.
        /// </summary>
        internal AlarmPreviewForm _alarmPreviewForm = null;
        /// <summary>
        /// Delays the preview so that only a pointer resting 500 ms on an alarm node opens one.
        /// </summary>
        protected System.Windows.Forms.Timer _previewStartTimer = new Timer();

        /// <summary>
        /// Holds info about alarm
        /// </summary>
        protected class AlarmInfo
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="AlarmInfo"/> class.
            /// </summary>
            /// <param name="device">The camera device.</param>
            /// <param name="cameraViewItem">The camera view item.</param>
            /// <param name="alarmStartTime">The alarm start time.</param>
            /// <param name="alarmAlarmTime">The alarm time.</param>
            /// <param name="alarmEndTime">The alarm end time.</param>
            public AlarmInfo(Camera device, CameraViewItem cameraViewItem, DateTime alarmStartTime, DateTime alarmAlarmTime, DateTime alarmEndTime)
            {
                // Copies the camera, view item and the sequence's begin, trigger and end times
                // taken from one SequenceEntry.
                _device = device;
                _cameraViewItem = cameraViewItem;
                _alarmStartTime = alarmStartTime;
                _alarmAlarmTime = alarmAlarmTime;
                _alarmEndTime = alarmEndTime;
            }

            /// <summary>
            /// Gets or sets the device.
            /// </summary>
            /// <value>The device.</value>
            public Camera Device { get { return _device; } set { _device = value; } }
            /// <summary>
            /// Gets or sets the camera view item.
            /// </summary>
            /// <value>The camera view item.</value>
            public CameraViewItem CameraViewItem { get { return _cameraViewItem; } set { _cameraViewItem = value; } }
            /// <summary>
            /// Gets or sets the alarm start time.
            /// </summary>
            /// <value>The alarm start time.</value>
            public DateTime AlarmStartTime { get { return _alarmStartTime; } set { _alarmStartTime = value; } }
            /// <summary>
            /// Gets or sets the alarm time.
            /// </summary>
            /// <value>The alarm time.</value>
            public DateTime AlarmAlarmTime { get { return _alarmAlarmTime; } set { _alarmAlarmTime = value; } }
            /// <summary>
            /// Gets or sets the alarm end time.
            /// </summary>
            /// <value>The alarm end time.</value>
            public DateTime AlarmEndTime { get { return _alarmEndTime; } set { _alarmEndTime = value; } }

            protected VideoOS.Shared.ServerAPI.Camera _device = null;
            protected VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem _cameraViewItem = null;
            protected DateTime _alarmStartTime;
            protected DateTime _alarmAlarmTime;
            protected DateTime _alarmEndTime;
        }

        /// <summary>
        /// Alarm waiting for the preview timer to fire. It is cleared on each hover and after a
        /// preview opens.
        /// </summary>
        protected AlarmInfo _currentHoveredAlarmInfo = null;
    }
}
