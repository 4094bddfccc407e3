/*
 * Shows a preview grid for the alarms or events selected in the alarm or event list of the same
 * window. The grid holds camera image viewers, decoded snapshot images, plug-in preview panels and
 * themed placeholders, with a shared playback control underneath. Init creates one playback
 * controller, copies the display flags from the manager and registers message receivers. Each
 * selection message replaces the preview items under `_alarmsLock` and calls UpdateUI. UpdateUI
 * gathers cameras, snapshots and plug-in panels, sizes the grid, then fills it and positions
 * playback. Close tears all of this down.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Client;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView.Common;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmSettings;
using System.Drawing;
using Message = VideoOS.Platform.Messaging.Message;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmPreView
{
    /// <summary>
    /// View item control whose grid content is rebuilt from `_items` whenever the selection, the
    /// manager's display flags or the theme changes. Image viewers are pooled and reused across
    /// rebuilds; all other cells are recreated each time.
    /// </summary>
    public class AlarmPreViewItemUserControl : ViewItemUserControl
    {
        /// <summary>
        /// Tokens returned by RegisterReceiver in Init. They are kept only so
        /// RemoveApplicationEventListeners can unregister the same receivers.
        /// </summary>
        private object _alarmCameraListReceiver;
        private object _eventCameraListReceiver;
        private AlarmPreviewItemManager _viewItemManager;
        private PlaybackUserControl _playbackUserControl;
        /// <summary>
        /// Playback controller generated in Init. Every pooled image viewer is bound to it, and
        /// Goto, PlayForward and PlayStop commands are addressed to it.
        /// </summary>
        private FQID _playbackFQID;
        /// <summary>
        /// Pool of image viewers, grown in SetImageViewer as more cameras are needed and emptied
        /// only in RemoveApplicationEventListeners. Index 0 is the viewer that carries the
        /// analytics overlay.
        /// </summary>
        private readonly List<ImageViewerControlWrapper> _imageViewerControls = new List<ImageViewerControlWrapper>();
        /// <summary>
        /// Attached to the first pooled viewer when that viewer is created. FindCameras feeds it
        /// the timestamp, objects and rules of the first item that contributed a camera.
        /// </summary>
        private readonly AnalyticsOverlay _analyticsOverlay = new AnalyticsOverlay(TimeSpan.FromSeconds(4));
        /// <summary>
        /// Placeholder bitmaps loaded once in the constructor and shared by every placeholder
        /// PictureBox. They are disposed only in RemoveApplicationEventListeners.
        /// </summary>
        private Bitmap _emptyImageDark;
        private Bitmap _emptyImageLight;

        /// <summary>
        /// These four flags mirror the manager's settings. They are copied in Init and again on
        /// every PropertyChangedEvent before the grid is rebuilt.
        /// </summary>
        private bool _showDuplicates = false;
        public bool ShowDuplicates
        {
            set { _showDuplicates = value; }
            get { return _showDuplicates; }
        }

        private bool _showOverlay = true;
        public bool ShowOverlay
        {
            set { _showOverlay = value; }
            get { return _showOverlay; }
        }

        private bool _showSource = true;
        public bool ShowSource
        {
            set { _showSource = value; }
            get { return _showSource; }
        }

        private bool _showRelated = true;
        public bool ShowRelated
        {
            set { _showRelated = value; }
            get { return _showRelated; }
        }
        /// <summary>
        /// Current selection converted to preview items. CameraListReceiver replaces it and
        /// UpdateUI reads it, both while holding `_alarmsLock`.
        /// </summary>
        private List<PreviewItem> _items = new List<PreviewItem>();
        private object _alarmsLock = new object();

        /// <summary>
        /// Viewer that receives the view item's Selected state. It is set to the viewer in the
        /// first grid cell on each rebuild and changed by clicks.
        /// </summary>
        private ImageViewerControl _selectedImageViewerControl;
        private object _themeChangedReceiver;
        private Color _defaultObjectPathColor = Color.Red;
        private Color _defaultRulePathColor = Color.Blue;
        private Color _defaultMotionPathColor = Color.Green;

        /// <summary>
        /// Seconds subtracted from the first camera's timestamp before playback starts, when no
        /// bounding box is shown. It is 0 until GetAlarmPreviewOffsetValue finds a value.
        /// </summary>
        private int _alarmPreviewOffset;

        #region ViewItemUserControl/Common

        /// <summary>
        /// Loads both placeholder images from resources embedded in the shared resources assembly.
        /// If a resource name does not match, GetManifestResourceStream returns null, the Bitmap
        /// cannot be built, and construction fails.
        /// </summary>
        public AlarmPreViewItemUserControl(AlarmPreviewItemManager viewItemManager)
        {
            _viewItemManager = viewItemManager;

            var assembly = Assembly.GetAssembly(typeof(StringResources));
            Stream imageStream = assembly.GetManifestResourceStream("VideoOS.EventServer.AlarmPlugin.Shared.Resources.Icons.ViewItemEmptyBackgroundLight.png");
            _emptyImageLight = new Bitmap(imageStream);

            imageStream = assembly.GetManifestResourceStream("VideoOS.EventServer.AlarmPlugin.Shared.Resources.Icons.ViewItemEmptyBackgroundDark.png");
            _emptyImageDark = new Bitmap(imageStream);

            InitializeComponent();
        }

        /// <summary>
        /// Full teardown, called only from Close. It unhooks handlers, disposes the panels, closes
        /// the playback control and releases its controller, detaches the overlay, then disconnects
        /// and disposes each pooled viewer. Last it unregisters the receivers and frees the
        /// placeholder bitmaps. Because the panels are disposed, the control cannot be used again
        /// afterwards.
        /// </summary>
        private void RemoveApplicationEventListeners()
        {
            _playbackUserControl.Click -= _playbackUserControl_Click;
            _playBackControlPanel.Controls.Clear();
            _playBackControlPanel.Dispose();

            // Snapshot and placeholder PictureBoxes were given a click handler when they were
            // created, so it is removed here before the table is cleared.
            foreach (Control control in _tableLayoutPanel.Controls)
            {
                if (control is PictureBox)
                {
                    control.Click -= ImageViewerUserControl_ClickEvent;
                }
            }
            _tableLayoutPanel.Controls.Clear();
            _tableLayoutPanel.Dispose();

            if (_playbackUserControl != null)
            {
                _playbackUserControl.Close();
                _playbackUserControl.Dispose();
            }
            // Releases the controller that Init obtained from GeneratePlaybackController.
            ClientControl.Instance.ReleasePlaybackController(_playbackFQID);
            if (_viewItemManager != null)
            {
                _viewItemManager.PropertyChangedEvent -= viewItemManager_PropertyChangedEvent;
            }

            // The overlay is detached from the first pooled viewer before that viewer is disposed
            // in the loop below.
            _analyticsOverlay.Detach();

            foreach (var control in _imageViewerControls.Select(i => i.ImageViewerControl))
            {
                control.ClickEvent -= ImageViewerUserControl_ClickEvent;
                control.DoubleClickEvent -= ImageViewerUserControl_DoubleClickEvent;
                control.Disconnect();
                control.Close();
                control.Dispose();
            }
            _imageViewerControls.Clear();

            // Stops selection and theme messages from reaching this instance. The fields are then
            // cleared so the tokens are not reused.
            EnvironmentManager.Instance.UnRegisterReceiver(_alarmCameraListReceiver);
            EnvironmentManager.Instance.UnRegisterReceiver(_eventCameraListReceiver);
            EnvironmentManager.Instance.UnRegisterReceiver(_themeChangedReceiver);
            _alarmCameraListReceiver = null;
            _eventCameraListReceiver = null;
            _themeChangedReceiver = null;

            if (_emptyImageDark != null)
            {
                _emptyImageDark.Dispose();
                _emptyImageDark = null;
            }
            if (_emptyImageLight != null)
            {
                _emptyImageLight.Dispose();
                _emptyImageLight = null;
            }
        }


        /// <summary>
        /// Order matters: the playback controller must exist before the playback control is
        /// initialised and before any viewer is created, because SetImageViewer binds each viewer
        /// to `_playbackFQID`. The flags are copied before the first UpdateUI, which runs with no
        /// items yet and so shows one placeholder cell with the playback panel collapsed.
        /// </summary>
        public override void Init()
        {
            base.Init();

            _playbackFQID = ClientControl.Instance.GeneratePlaybackController();
            _playbackUserControl = ClientControl.Instance.GeneratePlaybackUserControl();

            _playbackUserControl.Init(_playbackFQID);
            _playbackUserControl.Dock = DockStyle.Fill;
            _playBackControlPanel.Controls.Add(_playbackUserControl);

            _showDuplicates = _viewItemManager.ShowDuplicates;
            _showSource = _viewItemManager.ShowSource;
            _showRelated = _viewItemManager.ShowRelated;
            _showOverlay = _viewItemManager.ShowOverlay;
            _viewItemManager.PropertyChangedEvent += viewItemManager_PropertyChangedEvent;

            _playbackUserControl.Click += _playbackUserControl_Click;

            // each instance of a view item should have its own receiver.
            // We use WindowID to individualize!
            string windowId = AlarmManagementMessageRetriever.BuildRetrieverId(WindowInformation);

            // Both lists feed the same handler. Because the window ID is appended to the message
            // ID, only selections made in this window's alarm list or event list are delivered
            // here.
            _alarmCameraListReceiver =
                EnvironmentManager.Instance.RegisterReceiver(CameraListReceiver,
                    new MessageIdFilter("AlarmList.ObjectSelected.Information" + windowId));
            _eventCameraListReceiver =
                EnvironmentManager.Instance.RegisterReceiver(CameraListReceiver,
                    new MessageIdFilter("EventList.ObjectSelected.Information" + windowId));
            // Theme changes only swap placeholder bitmaps; they do not rebuild the grid.
            _themeChangedReceiver = EnvironmentManager.Instance.RegisterReceiver(ThemeChangeHandler, new MessageIdFilter(MessageId.SmartClient.ThemeChangedIndication));
            UpdateUI();
        }

        /// <summary>
        /// Reads the offset from the alarm options configuration. The XPath selects the value
        /// attribute of the first element named property whose name attribute is
        /// AlarmPreviewOffset, anywhere under the options node. If the node or attribute is
        /// missing, the previous value stays. Non-numeric text makes Convert.ToInt32 throw.
        /// </summary>
        private void GetAlarmPreviewOffsetValue()
        {
            var optionsNode = VideoOS.Platform.Configuration.Instance.GetOptionsConfiguration(AlarmSettingsPanelPlugin.AlarmOptionsDialogPluginId, true);
            if (optionsNode != null)
            {
                var alarmPreviewOffsetStr = "//property[@name='AlarmPreviewOffset']//@value";
                var xmlNode = optionsNode.SelectSingleNode(alarmPreviewOffsetStr);

                if (xmlNode != null)
                {
                    this._alarmPreviewOffset = Convert.ToInt32(xmlNode.InnerXml);
                }
            }
        }

        /// <summary>
        /// Forwards clicks on the playback control so the hosting view treats them as clicks on
        /// this view item.
        /// </summary>
        private void _playbackUserControl_Click(object sender, EventArgs e)
        {
            FireClickEvent();
        }

        public override void Close()
        {
            RemoveApplicationEventListeners();

            base.Close();
        }

        /// <summary>
        /// Any property change copies all four flags again and rebuilds the whole grid from the
        /// current items.
        /// </summary>
        private void viewItemManager_PropertyChangedEvent(object sender, EventArgs e)
        {
            _showDuplicates = _viewItemManager.ShowDuplicates;
            _showSource = _viewItemManager.ShowSource;
            _showRelated = _viewItemManager.ShowRelated;
            _showOverlay = _viewItemManager.ShowOverlay;
            UpdateUI();
        }

        /// <summary>
        /// Viewers, snapshot and placeholder PictureBoxes, and the table panel itself all route
        /// here. Only an ImageViewerControl moves the selection highlight from the previous viewer
        /// to the clicked one. The click is forwarded in every case.
        /// </summary>
        private void ImageViewerUserControl_ClickEvent(object sender, EventArgs e)
        {
            if (sender is ImageViewerControl)
            {
                if (_selectedImageViewerControl != null)
                {
                    _selectedImageViewerControl.Selected = false;
                }
                _selectedImageViewerControl = sender as ImageViewerControl;
                _selectedImageViewerControl.Selected = true;
            }
            FireClickEvent();
        }

        private void ImageViewerUserControl_DoubleClickEvent(object sender, EventArgs e)
        {
            FireDoubleClickEvent();
        }

        /// <summary>
        /// Selection messages carry either a List of Alarm or a List of BaseEvent. Items are
        /// rebuilt under the lock, and UpdateUI then takes the same lock itself. Data of any other
        /// type leaves `_items` as it was, but the grid is still rebuilt. Returns null as the
        /// receiver's reply.
        /// </summary>
        private object CameraListReceiver(Message message, FQID destination, FQID source)
        {
            lock (_alarmsLock)
            {
                if (message.Data is List<Alarm>)
                {
                    if (message.Data is List<Alarm> alarms)
                    {
                        // The selection replaces the previous items rather than being merged with
                        // them. An empty list therefore leaves no items, and the next rebuild
                        // shows the placeholder.
                        _items.Clear();
                        foreach (var alarm in alarms)
                        {
                            _items.Add(new AlarmPreviewItem(alarm));
                        }
                    }
                    else
                    {
                        _items.Clear();
                    }
                } else if (message.Data is List<BaseEvent>)
                {
                    if (message.Data is List<BaseEvent> events)
                    {
                        _items.Clear();
                        foreach (var e in events)
                        {
                            _items.Add(new EventPreviewItem(e));
                        }
                    }
                    else
                    {
                        _items.Clear();
                    }
                }
            }
            UpdateUI();
            return null;
        }

        /// <summary>
        /// Assigns the dark or light shared bitmap to each PictureBox currently in the grid,
        /// according to the new theme type.
        /// </summary>
        private object ThemeChangeHandler(Message meassage, FQID dest, FQID source)
        {
            foreach (var control in _tableLayoutPanel.Controls)
            {
                if (control is PictureBox)
                {
                    if (ClientControl.Instance.Theme.ThemeType == ThemeType.Dark)
                    {
                        (control as PictureBox).Image = _emptyImageDark;
                    }
                    else
                    {
                        (control as PictureBox).Image = _emptyImageLight;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Runs entirely under `_alarmsLock` so the items cannot change between gathering content
        /// and filling cells. Layout is suspended on both the table and this control while cells
        /// are removed and added.
        /// </summary>
        private void UpdateUI()
        {
            lock (_alarmsLock)
            {
                var cameraIDs = FindCameras();
                var snapshots = FindSnapshots();
                var pluginFQIDUserControls = FindPluginFQID();
                _tableLayoutPanel.SuspendLayout();
                SuspendLayout();
                // The grid is sized for cameras, plug-in panels and snapshots together, not only
                // for cameras. For example, 2 cameras, 1 snapshot and 1 plug-in panel give 4
                // cells.
                CreateLayout(cameraIDs.Keys.Count + pluginFQIDUserControls.Count + snapshots.Count);
                SetImageViewer(cameraIDs, snapshots, pluginFQIDUserControls);
                _tableLayoutPanel.ResumeLayout(true);
                ResumeLayout(true);
            }
        }

        /// <summary>
        /// Collects decoded snapshot images from every item, in item order. Items without a
        /// snapshot list contribute nothing, and images that cannot be decoded are skipped.
        /// </summary>
        private List<Image> FindSnapshots()
        {
            var result = new List<Image>();
            foreach (var item in _items)
            {
                if (item.SnapshotList != null)
                {
                    foreach (Snapshot snapshot in (List<Snapshot>)item.SnapshotList)
                    {
                        Image image = GetImageFromSnapshot(snapshot);
                        if (image != null)
                        {
                            result.Add(image);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null when the snapshot has no bytes or when Image.FromStream rejects the bytes
        /// with an ArgumentException. Either way the snapshot simply does not get a cell.
        /// </summary>
        private Image GetImageFromSnapshot(Snapshot snapshot)
        {
            if (snapshot.Image != null)
            {
                using (var stream = new MemoryStream(snapshot.Image))
                {
                    try
                    {
                        return Image.FromStream(stream);
                    }
                    catch (ArgumentException)
                    {
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Maps each camera to show onto the timestamp of the item it came from. The item's own
        /// FQID is used when ShowSource is set and the item is a camera. Reference entries are used
        /// when ShowRelated is set, but only if their Kind is Camera and their FolderType is No. A
        /// later item overwrites an earlier timestamp for the same camera. For example, A(t1) with
        /// source C1 and reference C2, then B(t2) referencing C2, gives C1→t1 and C2→t2.
        /// </summary>
        private Dictionary<FQID, DateTime> FindCameras()
        {
            Dictionary<FQID, DateTime> cameras = new Dictionary<FQID, DateTime>();
            if (_items.Count > 0)
            {
                PreviewItem analyticsPreview = null;

                for (int i = 0; i < _items.Count; i++)
                {
                    PreviewItem item = _items[i];
                    if (ShowSource && item.IsCamera())
                    {
                        cameras[item.FQID] = item.Timestamp;
                        if (analyticsPreview == null)
                        {
                            analyticsPreview = item;
                        }
                    }
                    if (ShowRelated && item != null && item.ReferenceList != null)
                    {
                        foreach (FQID eventCameraID in item.ReferenceList)
                        {
                            if (eventCameraID != null && eventCameraID.Kind == Kind.Camera && eventCameraID.FolderType == FolderType.No)
                            {
                                cameras[eventCameraID] = item.Timestamp;
                                if (analyticsPreview == null)
                                {
                                    analyticsPreview = item;
                                }
                            }
                        }
                    }

                    // Runs once per item. Until some item has contributed a camera, the overlay is
                    // cleared. From then on it is set from that first contributing item. With no
                    // items at all, the overlay is left untouched.
                    if (analyticsPreview != null)
                    {
                        _analyticsOverlay.SetOverlay(analyticsPreview.Timestamp, analyticsPreview.ObjectList, analyticsPreview.RuleList);
                    }
                    else
                    {
                        _analyticsOverlay.ClearOverlay();
                    }
                }

                if (!_showDuplicates)
                {
                    Dictionary<FQID, DateTime> result = new Dictionary<FQID, DateTime>();
                    foreach (FQID fqid in cameras.Keys)
                    {
                        if (!result.ContainsKey(fqid))
                        {
                            result.Add(fqid, cameras[fqid]);
                        }
                    }
                    cameras = result;
                }
            }

            return cameras;
        }

        /// <summary>
        /// Gathers plug-in preview panels, but only for the first item. Its own FQID counts when
        /// ShowSource is set and it is not a camera. Reference FQIDs of any kind count when
        /// ShowRelated is set. Each plug-in definition is also asked for a WPF preview. The
        /// returned list puts the WPF previews first, then the FQID-based panels. A repeated FQID
        /// keeps the panel generated last.
        /// </summary>
        private List<UserControl> FindPluginFQID()
        {
            Dictionary<FQID, UserControl> userControls = new Dictionary<FQID, UserControl>();
            List<UserControl> previewUserControls = new List<UserControl>();
            if (_items.Count > 0)
            {
                PreviewItem alarmAlert = _items[0];
                if (alarmAlert != null)
                {
                    UserControl preview = null;
                    if (ShowSource && !alarmAlert.IsCamera() && IsPluginWithPreview(alarmAlert.FQID, out preview, alarmAlert.AlarmOrEvent))
                    {
                        userControls[alarmAlert.FQID] = preview;
                    }
                    if (ShowRelated && alarmAlert.ReferenceList != null)
                    {
                        foreach (FQID eventFQID in alarmAlert.ReferenceList)
                        {
                            preview = null;
                            if (eventFQID != null && IsPluginWithPreview(eventFQID, out preview, alarmAlert.AlarmOrEvent))
                            {
                                userControls[eventFQID] = preview;
                            }
                        }
                    }

                    foreach (var pluginDefinition in EnvironmentManager.Instance.AllPluginDefinitions)
                    {
                        var wpfUserControl = pluginDefinition.GenerateAlarmPreviewWpfUserControl(alarmAlert.AlarmOrEvent);
                        if (wpfUserControl != null)
                        {
                            // A WPF control cannot be placed directly in the WinForms table, so it
                            // is hosted in an ElementHost inside a docked UserControl.
                            var elementHost = new System.Windows.Forms.Integration.ElementHost();
                            elementHost.Child = wpfUserControl;

                            elementHost.Dock = DockStyle.Fill;

                            var wpfPreview = new UserControl();
                            wpfPreview.Dock = DockStyle.Fill;
                            wpfPreview.Controls.Add(elementHost);

                            previewUserControls.Add(wpfPreview);
                        }
                    }
                }

                if (!_showDuplicates)
                {
                    Dictionary<FQID, UserControl> result = new Dictionary<FQID, UserControl>();
                    foreach (FQID fqid in userControls.Keys)
                    {
                        if (!result.ContainsKey(fqid))
                        {
                            result.Add(fqid, userControls[fqid]);
                        }
                    }
                    userControls = result;
                }
            }

            previewUserControls.AddRange(userControls.Values);
            return previewUserControls;
        }

        /// <summary>
        /// Finds the plug-in that owns the FQID's Kind and asks its item manager for a preview
        /// control. Any exception is passed to the environment's exception handler and treated as
        /// "no preview". Returns true only when a control was produced, and that control is docked
        /// to fill its cell.
        /// </summary>
        private static bool IsPluginWithPreview(FQID fqid, out UserControl userControl, object alarmOrEvent)
        {
            userControl = null;
            try
            {
                ItemNode itemNode = VideoOS.Platform.Util.PluginManager.GetItemNode(fqid.Kind);
                if (itemNode != null && itemNode.ItemManager != null)
                {
                    userControl = itemNode.ItemManager.GenerateAlarmPreviewUserControl(fqid, alarmOrEvent);
                    if (userControl != null)
                    {
                        userControl.Dock = DockStyle.Fill;
                    }
                }
            }
            catch (Exception exc)
            {
                EnvironmentManager.Instance.ExceptionHandler("AlarmPreviewUserControl", exc);
            }

            return (userControl != null);
        }

        /// <summary>
        /// Removes every cell and disposes all non-viewer cells from the previous rebuild. Viewers
        /// are only removed because they come from the pool. The count then picks the grid size: 0
        /// or 1 gives 1x1, 2 gives 2x1, 3–4 give 2x2, 5–6 give 3x2, 7–9 give 3x3, 10–12 give 4x3,
        /// and 13 or more give 4x4. For example, 5 items give 6 cells, so one cell becomes a
        /// placeholder. Items beyond the 16th get no cell.
        /// </summary>
        private void CreateLayout(int cameraCount)
        {
            // Image viewers are reused across updates; snapshots, plug-in panels and placeholders are rebuilt.
            var removedControls = _tableLayoutPanel.Controls.Cast<Control>().Where(c => !(c is ImageViewerControl)).ToList();
            _tableLayoutPanel.Controls.Clear();
            foreach (var control in removedControls)
            {
                control.Dispose();
            }

            if (cameraCount <= 0)
            {
                _tableLayoutPanel.ColumnCount = 1;
                _tableLayoutPanel.RowCount = 1;
            }
            else if (cameraCount == 1)
            {
                _tableLayoutPanel.ColumnCount = 1;
                _tableLayoutPanel.RowCount = 1;
            }
            else if (cameraCount == 2)
            {
                _tableLayoutPanel.ColumnCount = 2;
                _tableLayoutPanel.RowCount = 1;
            }
            else if (cameraCount < 5)
            {
                _tableLayoutPanel.ColumnCount = 2;
                _tableLayoutPanel.RowCount = 2;
            }
            else if (cameraCount < 7)
            {
                _tableLayoutPanel.ColumnCount = 3;
                _tableLayoutPanel.RowCount = 2;
            }
            else if (cameraCount < 10)
            {
                _tableLayoutPanel.ColumnCount = 3;
                _tableLayoutPanel.RowCount = 3;
            }
            else if (cameraCount < 13)
            {
                _tableLayoutPanel.ColumnCount = 4;
                _tableLayoutPanel.RowCount = 3;
            }
            else
            {
                _tableLayoutPanel.ColumnCount = 4;
                _tableLayoutPanel.RowCount = 4;
            }

            // Styles are rebuilt to match the new counts, giving every column the same percent
            // share and every row the same percent share.
            _tableLayoutPanel.ColumnStyles.Clear();
            _tableLayoutPanel.RowStyles.Clear();

            for (int i = 0; i < _tableLayoutPanel.ColumnCount; i++)
                _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent,
                    (float)(100 / _tableLayoutPanel.ColumnCount)));
            for (int i = 0; i < _tableLayoutPanel.RowCount; i++)
                _tableLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, (float)(100 / _tableLayoutPanel.RowCount)));
        }

        /// <summary>
        /// Fills cells in a fixed order: cameras, then snapshots, then plug-in panels, then
        /// placeholders for any leftover cells. Every pooled viewer is disconnected first; only the
        /// viewers placed in this pass are reconnected. For example, 2 cameras, 1 snapshot and 1
        /// plug-in panel in a 2x2 grid put cameras at cells 0–1, snapshot 0 at cell 2 and plug-in
        /// panel 0 at cell 3.
        /// </summary>
        private void SetImageViewer(Dictionary<FQID, DateTime> cameraIDs, List<Image> snapshots, List<UserControl> pluginFQIDUserControls)
        {
            foreach (var control in _imageViewerControls.Select(i => i.ImageViewerControl))
                control.Disconnect();

            if ((cameraIDs.Count + pluginFQIDUserControls.Count + snapshots.Count) == 0)
            {
                var pb = GetEmptyImage();
                _tableLayoutPanel.Controls.Add(pb);
            }
            else
            {
                // Grows the pool on demand up to 17 viewers. New viewers are bound to the shared
                // playback controller and themed automatically.
                while (_imageViewerControls.Count < cameraIDs.Count && _imageViewerControls.Count < 17)
                {
                    var i = ClientControl.Instance.GenerateImageViewerControl();
                    i.InfoText = StringResources.AlarmPreview_NoCamera;
                    i.ClickEvent += ImageViewerUserControl_ClickEvent;
                    i.DoubleClickEvent += ImageViewerUserControl_DoubleClickEvent;
                    i.PlaybackControllerFQID = _playbackFQID;
                    ClientControl.Instance.RegisterUIControlForAutoTheming(i);

                    // Only the very first viewer ever created gets the overlay. That viewer always
                    // stays at index 0, so the overlay is always on the first grid cell.
                    if (_imageViewerControls.Count == 0)
                    {
                        _analyticsOverlay.Attach(i);
                    }


                    _imageViewerControls.Add(new ImageViewerControlWrapper(i));
                }

                List<FQID> fqids = new List<FQID>(cameraIDs.Keys);
                // The playback control receives every camera in the dictionary, even those that
                // get no grid cell.
                _playbackUserControl.SetCameras(new List<FQID>(cameraIDs.Keys));

                // The offset is re-read on every rebuild, so a changed option takes effect on the
                // next selection.
                GetAlarmPreviewOffsetValue();
                for (int j = 0; j < (_tableLayoutPanel.ColumnCount * _tableLayoutPanel.RowCount); j++)
                {
                    if (j < cameraIDs.Count)
                    {
                        _tableLayoutPanel.Controls.Add(_imageViewerControls[j].ImageViewerControl);
                        _imageViewerControls[j].ImageViewerControl.Dock = DockStyle.Fill;
                        _imageViewerControls[j].ImageViewerControl.CameraFQID = fqids[j];
                        if (j == 0)
                        {
                            _selectedImageViewerControl = _imageViewerControls[j].ImageViewerControl;
                        }
                        // Initialize runs once per pooled viewer through the wrapper. Connect runs
                        // on every rebuild because every viewer was disconnected above.
                        _imageViewerControls[j].InitializeIfUninitialized();
                        _imageViewerControls[j].ImageViewerControl.Connect();
                        // Playback follows the first camera's timestamp. With a bounding box,
                        // playback stops on the exact timestamp. Otherwise it jumps back by the
                        // offset and plays forward; for example, an offset of 10 and an alarm at
                        // 12:00:30 give Goto 12:00:20, then PlayForward.
                        if (j == 0)
                        {
                            if (_analyticsOverlay.ContainsBoundingBox)
                            {
                                SendStopMessage();
                                SendGoToMessage(cameraIDs[fqids[j]]);
                            }
                            else
                            {
                                SendGoToMessage(cameraIDs[fqids[j]].AddSeconds(-this._alarmPreviewOffset));
                                SendPlayMessage();
                            }
                        }
                    }
                    else if (j < (cameraIDs.Count + snapshots.Count))
                    {
                        var pb = new PictureBox();
                        pb.Dock = DockStyle.Fill;
                        pb.SizeMode = PictureBoxSizeMode.Zoom;
                        pb.Image = snapshots[j - cameraIDs.Count];
                        pb.Click += ImageViewerUserControl_ClickEvent;
                        _tableLayoutPanel.Controls.Add(pb);
                    }
                    else if (j < (cameraIDs.Count + snapshots.Count + pluginFQIDUserControls.Count))
                    {
                        _tableLayoutPanel.Controls.Add(pluginFQIDUserControls[j - (cameraIDs.Count + snapshots.Count)]);
                    }
                    else
                    {
                        var pb = GetEmptyImage();
                        _tableLayoutPanel.Controls.Add(pb);
                    }
                }
            }

            // The playback panel is shown only when some pooled viewer reports ShowImageViewer and
            // there is at least one camera. Otherwise it is collapsed and playback is stopped.
            if (CameraActive(_imageViewerControls.Select(i => i.ImageViewerControl)) == false || cameraIDs.Count == 0)
            {
                _previewSplitContainer.Panel2Collapsed = true;

                SendStopMessage();
            }
            else
            {
                _previewSplitContainer.Panel2Collapsed = false;
            }

        }

        /// <summary>
        /// True as soon as any viewer reports ShowImageViewer. An empty sequence gives false.
        /// </summary>
        private bool CameraActive(IEnumerable<ImageViewerControl> controls)
        {
            bool active = false;
            foreach (ImageViewerControl control in controls)
            {
                if (control.ShowImageViewer)
                {
                    active = true;
                    break;
                }
            }
            return active;
        }


        /// <summary>
        /// Builds a placeholder cell using the shared bitmap for the current theme. It is stretched
        /// to fill the cell, and its clicks are routed like viewer clicks.
        /// </summary>
        private PictureBox GetEmptyImage()
        {
            var pb = new PictureBox();
            if (ClientControl.Instance.Theme.ThemeType == ThemeType.Dark)
            {
                pb.Image = _emptyImageDark;
            }
            else
            {
                pb.Image = _emptyImageLight;
            }
            pb.Dock = DockStyle.Fill;
            pb.SizeMode = PictureBoxSizeMode.StretchImage;
            pb.Click += ImageViewerUserControl_ClickEvent;
            return pb;
        }
        #endregion

        #region PlaybackCommands 
        /// <summary>
        /// Playback commands are sent as SmartClient.PlaybackCommand messages addressed to this
        /// control's own controller, so other view items' playback is not affected.
        /// </summary>
        private void SendGoToMessage(DateTime alarmTime)
        {
            Message goToMessage = new Message("SmartClient.PlaybackCommand");
            goToMessage.Data = new PlaybackCommandData { Command = "Goto", DateTime = alarmTime };
            EnvironmentManager.Instance.SendMessage(goToMessage, _playbackFQID);
        }

        private void SendPlayMessage()
        {
            Message playMessage = new Message("SmartClient.PlaybackCommand");
            playMessage.Data = new PlaybackCommandData { Command = "PlayForward" };
            EnvironmentManager.Instance.SendMessage(playMessage, _playbackFQID);
        }

        private void SendStopMessage()
        {
            Message stopMessage = new Message("SmartClient.PlaybackCommand");
            stopMessage.Data = new PlaybackCommandData { Command = "PlayStop" };
            EnvironmentManager.Instance.SendMessage(stopMessage, _playbackFQID);
        }
        #endregion
        #region Generated Components Designer Code

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        private System.ComponentModel.IContainer components;

        private TableLayoutPanel _tableLayoutPanel;
        private Panel _playBackControlPanel;
        private SplitContainer _previewSplitContainer;

        /// <summary>
        /// The table sits in Panel1 and the playback panel in Panel2. Panel2 is the fixed panel, so
        /// resizing the view changes only the grid. Clicks on empty table space reach the same
        /// handlers as clicks on cells.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmPreViewItemUserControl));
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._playBackControlPanel = new System.Windows.Forms.Panel();
            this._previewSplitContainer = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this._previewSplitContainer)).BeginInit();
            this._previewSplitContainer.Panel1.SuspendLayout();
            this._previewSplitContainer.Panel2.SuspendLayout();
            this._previewSplitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            resources.ApplyResources(this._tableLayoutPanel, "_tableLayoutPanel");
            this._tableLayoutPanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.AddColumns;
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.Click += new System.EventHandler(this.ImageViewerUserControl_ClickEvent);
            this._tableLayoutPanel.DoubleClick += new System.EventHandler(this.ImageViewerUserControl_DoubleClickEvent);
            // 
            // _playBackControlPanel
            // 
            resources.ApplyResources(this._playBackControlPanel, "_playBackControlPanel");
            this._playBackControlPanel.Name = "_playBackControlPanel";
            // 
            // _previewSplitContainer
            // 
            resources.ApplyResources(this._previewSplitContainer, "_previewSplitContainer");
            this._previewSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this._previewSplitContainer.Name = "_previewSplitContainer";
            // 
            // _previewSplitContainer.Panel1
            // 
            this._previewSplitContainer.Panel1.Controls.Add(this._tableLayoutPanel);
            // 
            // _previewSplitContainer.Panel2
            // 
            this._previewSplitContainer.Panel2.Controls.Add(this._playBackControlPanel);
            // 
            // AlarmPreViewItemUserControl
            // 
            this.Controls.Add(this._previewSplitContainer);
            this.Name = "AlarmPreViewItemUserControl";
            resources.ApplyResources(this, "$this");
            this._previewSplitContainer.Panel1.ResumeLayout(false);
            this._previewSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._previewSplitContainer)).EndInit();
            this._previewSplitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region ImageViewerControlWrapper

        /// <summary>
        /// Keeps Initialize from running more than once on a pooled viewer, since the same viewer
        /// is placed and connected again on every rebuild.
        /// </summary>
        private class ImageViewerControlWrapper
        {
            private bool _isInitialized = false;
            public ImageViewerControl ImageViewerControl { get; set; }

            public ImageViewerControlWrapper(ImageViewerControl imageViewerControl)
            {
                this.ImageViewerControl = imageViewerControl;
            }

            public void InitializeIfUninitialized()
            {
                if (!_isInitialized)
                {
                    this.ImageViewerControl.Initialize();
                    _isInitialized = true;
                }
            }
        }

        #endregion

        public override bool Maximizable
        {
            get
            {
                return true;
            }
        }
        public override bool ShowToolbar
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Passes the view item's selection state on to whichever viewer is currently marked as
        /// selected, if there is one.
        /// </summary>
        public override bool Selected
        {
            get { return base.Selected; }
            set
            {
                base.Selected = value;
                if (_selectedImageViewerControl != null)
                {
                    _selectedImageViewerControl.Selected = value;
                }
            }
        }

        public override bool Selectable
        {
            get { return true; }
        }
        /// <summary>
        /// Only the setter is overridden; it assigns to the base property only when the value
        /// actually changes.
        /// </summary>
        public override bool Maximized
        {
            set
            {

                if (base.Maximized != value)
                {
                    base.Maximized = value;
                }
            }
        }
    }
}
