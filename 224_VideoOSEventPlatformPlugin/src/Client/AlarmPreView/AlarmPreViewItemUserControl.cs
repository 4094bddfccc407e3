/*
 * Shows a grid of live or recorded camera views and plug-in preview panels for the alarms or
 * events selected in the Smart Client alarm or event list. Selections arrive as messages in
 * CameraListReceiver, which rebuilds _items; UpdateUI then collects camera and plug-in sources,
 * sizes the grid in CreateLayout and fills it in SetImageViewer. All viewers and the embedded
 * playback panel share one playback controller, so Goto, PlayForward and PlayStop commands move
 * them together. Frames from the first viewer drive SetOverlay, which draws the first
 * camera-bearing item's analytics rules and objects over frames near its timestamp. Init must run
 * before any message arrives, and Close undoes everything Init and later updates registered.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using VideoOS.Event.PlatformPlugin.Resources.Strings;
using VideoOS.Event.PlatformPlugin.Shared;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Client;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;
using Message = VideoOS.Platform.Messaging.Message;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmPreView
{
    public partial class AlarmPreViewItemUserControl : ViewItemUserControl
    {
        /// <summary>
        /// Width, in seconds on either side of the item's timestamp, of the window in which the
        /// analytics overlay is shown; a frame 1.5 s after the alarm shows it, and one 3 s after
        /// clears it.
        /// </summary>
        private const int _showOverlayTime = 2; //Show overlay X seconds
        /// <summary>
        /// The same id is passed to SetOverlay and ClearOverlay on the first viewer, so clearing
        /// removes exactly the overlay this control drew.
        /// </summary>
        private const int _overlayId = 12;

        /// <summary>
        /// Pool of image viewers kept across updates and only grown, never shrunk, until Close;
        /// index 0 is the one whose recorded frames drive the overlay.
        /// </summary>
        private List<ImageViewerControl> _imageViewerControls = new List<ImageViewerControl>();
        /// <summary>
        /// Preview items from the most recent selection message, read and replaced under
        /// _alarmsLock.
        /// </summary>
        private List<PreviewItem> _items = new List<PreviewItem>();
        /// <summary>
        /// Guards _items and the overlay state, which are touched from message receivers, frame
        /// events and UpdateUI.
        /// </summary>
        private object _alarmsLock = new object();

        /// <summary>
        /// Registration handles returned by EnvironmentManager, kept so Close can unregister them.
        /// </summary>
        private object _alarmCameraListReceiver;
        private object _eventCameraListReceiver;
        private bool _showOverlay = true;
        private bool _showSource = true;
        private bool _showRelated = true;
        private AlarmPreViewItemManager _viewItemManager;
        private PlaybackUserControl  _playbackUserControl;
        private FQID _playbackFQID;
        private Bitmap _emptyImageDark;
        private Bitmap _emptyImageLight;
        /// <summary>
        /// Lazily built overlay: source FQID, drawn bitmap, item timestamp used as the time
        /// reference, and the viewer it belongs to; null until a frame arrives after each UpdateUI.
        /// </summary>
        private Tuple<FQID, Bitmap, DateTime, ImageViewerControl> _overlayInfo;
        private Color _defaultObjectPathColor = Color.Red;
        private Color _defaultRulePathColor = Color.Blue;
        private Color _defaultMotionPathColor = Color.Green;

        /// <summary>
        /// These flags mirror the view item manager; they are copied in Init and again on every
        /// manager property change.
        /// </summary>
        private bool _showDuplicates;
        private ImageViewerControl _selectedImageViewerControl;
        private object _themeChangedReceiver;
        /// <summary>
        /// Tracks whether the overlay is currently on the first viewer, so it is set once per entry
        /// into the time window and cleared once on leaving it.
        /// </summary>
        private bool _overLayDrawn;
        /// <summary>
        /// Index in _items of the first item that contributed a camera, or -1 when none did; it
        /// picks the alarm whose time playback jumps to and whose analytics are overlaid.
        /// </summary>
        private int _firstAlarmWithCamera;

        #region Public Properties

        /// <summary>
        /// Setting these properties only stores the flag; the grid is not refreshed until the next
        /// UpdateUI, and Init or a manager change overwrites them.
        /// </summary>
        public bool ShowDuplicates
        {
            get
            {
                return _showDuplicates;
            }
            set
            {
                _showDuplicates = value;
            }
        }

        public bool ShowOverlay 
        {
            get
            {
                return _showOverlay;
            }
            set
            {
                _showOverlay = value;
            }
        }

        public bool ShowSource
        {
            get
            {
                return _showSource;
            }
            set
            {
                _showSource = value;
            }
        }

        public bool ShowRelated
        {
            get
            {
                return _showRelated;
            }
            set
            {
                _showRelated = value;
            }
        }

        public override bool Maximizable
        {
            get { return true; }
        }

        public override bool ShowToolbar
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Forwards selection to the viewer last clicked (or the first camera viewer after an
        /// update), so the highlighted tile follows the view item's selection.
        /// </summary>
        public override bool Selected
        {
            set
            {
                base.Selected = value;

                if(_selectedImageViewerControl != null)
                {
                    _selectedImageViewerControl.Selected = value;
                }
            }

            get
            {
                return base.Selected;
            }
        }

        public override bool Selectable
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Forwards to the base only when the value actually changes, avoiding a redundant maximize
        /// or restore.
        /// </summary>
        public override bool Maximized
        {
            set
            {
                if (Maximized != value)
                {
                    base.Maximized = value;
                }
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Loads both placeholder images from embedded resources before InitializeComponent; they
        /// are shared by every placeholder PictureBox and swapped on theme changes.
        /// </summary>
        public AlarmPreViewItemUserControl(AlarmPreViewItemManager viewItemManager)
        {
            _viewItemManager = viewItemManager;
            var assembly = Assembly.GetExecutingAssembly();
            var stream = assembly.GetManifestResourceStream("VideoOS.Event.PlatformPlugin.Resources.Icons.ViewItemEmptyBackgroundLight.png");
            _emptyImageLight = new Bitmap(stream);
            stream = assembly.GetManifestResourceStream("VideoOS.Event.PlatformPlugin.Resources.Icons.ViewItemEmptyBackgroundDark.png");
            _emptyImageDark = new Bitmap(stream);
            InitializeComponent();
        }

        /// <summary>
        /// Teardown for Close: disposes the layout panels and playback control, releases the shared
        /// playback controller, detaches every handler attached in Init and SetImageViewer, and
        /// unregisters the message receivers.
        /// </summary>
        private void RemoveApplicationEventListeners()
        {
            //Baffled, the diposable you have to make.
            _playBackControlPanel.Controls.Clear();
            _playBackControlPanel.Dispose();
            _tableLayoutPanel.Controls.Clear();
            _tableLayoutPanel.Dispose();
            if (_playbackUserControl != null)
            {
                _playbackUserControl.Close();
                _playbackUserControl.Dispose();
            }
            ClientControl.Instance.ReleasePlaybackController(_playbackFQID);
            if(_viewItemManager != null)
                _viewItemManager.PropertyChangedEvent -= viewItemManager_PropertyChangedEvent;
            // Only the first viewer ever subscribes to recorded-image events, so only it is
            // unsubscribed here.
            if (_imageViewerControls != null && _imageViewerControls.Count > 0 && _imageViewerControls[0] != null)
            {
                _imageViewerControls[0].RecordedImageReceivedEvent -= AlarmPreViewItemUserControl_RecordedImageReceivedEvent;
            }
            foreach (var imageViewerControl in _imageViewerControls)
            {
                imageViewerControl.ClickEvent -= ImageViewerUserControl_ClickEvent;
                imageViewerControl.DoubleClickEvent -= ImageViewerUserControl_DoubleClickEvent;
                imageViewerControl.Disconnect();
                imageViewerControl.Close();
                imageViewerControl.Dispose();
            }
            _imageViewerControls.Clear();
            EnvironmentManager.Instance.UnRegisterReceiver(_alarmCameraListReceiver);
            EnvironmentManager.Instance.UnRegisterReceiver(_eventCameraListReceiver);
            EnvironmentManager.Instance.UnRegisterReceiver(_themeChangedReceiver);
            _alarmCameraListReceiver = null;
            _eventCameraListReceiver = null;
            _themeChangedReceiver = null;
            // The placeholder bitmaps are disposed last, after the panels holding the PictureBoxes
            // that show them have been disposed.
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
        /// One playback controller is generated per view item; its FQID is handed to the playback
        /// panel here and to every image viewer later, which is what keeps them time-synchronised.
        /// </summary>
        public override void Init()
        {
            base.Init();

            _playbackFQID = ClientControl.Instance.GeneratePlaybackController();
            _playbackUserControl = ClientControl.Instance.GeneratePlaybackUserControl();
            _playbackUserControl.Init(_playbackFQID);
            _playbackUserControl.Dock = DockStyle.Fill;

            _playBackControlPanel.Controls.Add(_playbackUserControl);

            // Display options start from the view item manager's saved settings, and the handler
            // below keeps them in step afterwards.
            _showDuplicates = _viewItemManager.ShowDuplicates;
            _showSource = _viewItemManager.ShowSource;
            _showRelated = _viewItemManager.ShowRelated;
            _showOverlay = _viewItemManager.ShowOverlay;
            _viewItemManager.PropertyChangedEvent += viewItemManager_PropertyChangedEvent;

            //Setup listener for "alarm/event list selection - Information"

            //Get correct message id
            var messageId = Shared.Util.BuildAlarmManagementMessageRetrieverId(this.WindowInformation);
            
            // The id suffix from BuildAlarmManagementMessageRetrieverId ties these receivers to
            // the alarm and event lists of this window, so selections in other windows are not
            // picked up; both lists feed the same handler.
            _alarmCameraListReceiver = EnvironmentManager.Instance.RegisterReceiver(
                CameraListReceiver,
                new MessageIdFilter("AlarmList.ObjectSelected.Information" + messageId));
            _eventCameraListReceiver = EnvironmentManager.Instance.RegisterReceiver(
                CameraListReceiver,
                new MessageIdFilter("EventList.ObjectSelected.Information" + messageId));
            _themeChangedReceiver = EnvironmentManager.Instance.RegisterReceiver(ThemeChangeHandler, new MessageIdFilter(MessageId.SmartClient.ThemeChangedIndication));
            // _items is still empty here, so this first pass shows only the placeholder image and
            // collapses the playback panel.
            UpdateUI();
        }

        public override void Close()
        {
            //Remove application event listeners
            RemoveApplicationEventListeners();
            base.Close();
        }

        

        #endregion
        #region Private Methods
        /// <summary>
        /// Any change in the manager's settings re-reads all four flags and rebuilds the grid with
        /// the current items.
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
        /// Clicks on an image viewer move the highlight to it; clicks on the table itself only
        /// raise the view item click.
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
        /// Each recorded frame from the first viewer re-evaluates whether its time lies inside the
        /// overlay window.
        /// </summary>
        private void AlarmPreViewItemUserControl_RecordedImageReceivedEvent(object sender, RecordedImageReceivedEventArgs e)
        {
            lock (_alarmsLock)
            {
                SetOverlay(e.DateTime);
            }
        }

        /// <summary>
        /// Replaces the item list with the payload of an alarm or event selection; a null list of
        /// the right type clears the grid, while payloads of any other type leave _items unchanged
        /// but still trigger a refresh.
        /// </summary>
        private object CameraListReceiver(Message message, FQID destination, FQID source)
        {
            lock (_alarmsLock)
            {
                if (message.Data is List<Alarm>)
                {
                    var alarms = message.Data as List<Alarm>;
                    if (alarms != null)
                    {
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
                }
                else if (message.Data is List<BaseEvent>)
                {
                    var baseEvents = message.Data as List<BaseEvent>;
                    if (baseEvents != null)
                    {
                        _items.Clear();
                        foreach (var item in baseEvents)
                        {
                            _items.Add(new EventPreviewItem(item));
                        }
                    }
                    else
                    {
                        _items.Clear();
                    }
                }
            }
            // Called after the lock is released; UpdateUI takes the lock again itself.
            UpdateUI();                      
            return null;
        }

        /// <summary>
        /// Only placeholder PictureBoxes are touched; image viewers follow the theme through
        /// RegisterUIControlForAutoTheming.
        /// </summary>
        private object ThemeChangeHandler(Message meassage, FQID dest, FQID source)
        {
            foreach(Control control in _tableLayoutPanel.Controls)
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
        /// When ever there is new data inc the list of alarms or the show source/show duplicate
        /// changes this method will update the UI to reflect the changes.
        /// </summary>
        private void UpdateUI()
        {
            // Rebuilds the whole grid: resets the overlay so it is recreated for the new first
            // alarm, collects sources, sizes the grid for cameras plus plug-in panels, then fills
            // it, with layout suspended so the table is laid out once.
            lock (_alarmsLock)
            {
                _overlayInfo = null;
                _overLayDrawn = false;
                Dictionary<FQID, DateTime> cameraIDs = FindCameras();
                List<UserControl> pluginFQIDUserControls = FindPluginFQID();
                _tableLayoutPanel.SuspendLayout();
                SuspendLayout();
                CreateLayout(cameraIDs.Keys.Count + pluginFQIDUserControls.Count);
                SetImageViewer(cameraIDs, pluginFQIDUserControls);
                _tableLayoutPanel.ResumeLayout(true);
                ResumeLayout(true);
            }
        }

        /// <summary>
        /// Collects cameras from every item: the item itself when it is a camera and ShowSource is
        /// on, and camera references that are not folders when ShowRelated is on. Each camera maps
        /// to the timestamp of the last item that named it, and _firstAlarmWithCamera records the
        /// first item that named any.
        /// </summary>
        private Dictionary<FQID, DateTime> FindCameras()
        {
            Dictionary<FQID, DateTime> filteredCameraIDs = new Dictionary<FQID, DateTime>();
            _firstAlarmWithCamera = -1;
            if (_items.Count > 0)
            {
                for (var i = 0; i < _items.Count; i++)
                {
                    PreviewItem item = _items[i];
                    if (ShowSource && item.IsCamera())
                    {
                        filteredCameraIDs[item.FQID] = item.Timestamp;
                        if (_firstAlarmWithCamera == -1)
                        {
                            _firstAlarmWithCamera = i;
                        }
                    }
                    if (ShowRelated && item != null && item.ReferenceList != null)
                    {
                        foreach (Reference reference in item.ReferenceList)
                        {
                            if (reference.FQID != null)
                            {
                                if (reference.FQID.Kind == Kind.Camera && reference.FQID.FolderType == FolderType.No)
                                {
                                    filteredCameraIDs[reference.FQID] = item.Timestamp;
                                    if (_firstAlarmWithCamera == -1)
                                    {
                                        _firstAlarmWithCamera = i;
                                    }
                                }
                            }
                            
                        }
                    }
                }

                if (!_showDuplicates)
                {
                    //Remove duplicates from the list
                    var tmpList = new Dictionary<FQID, DateTime>();
                    foreach (var item in filteredCameraIDs.Keys)
                    {
                        if (!tmpList.ContainsKey(item))
                        {
                            tmpList.Add(item, filteredCameraIDs[item]);
                        }
                    }
                    filteredCameraIDs = tmpList;
                }
            }
            return filteredCameraIDs;
        }

        /// <summary>
        /// Unlike FindCameras, only the first item is examined; its non-camera source and its
        /// references are offered to their plug-ins, and each reference for which a plug-in returns
        /// a preview control becomes one panel.
        /// </summary>
        private List<UserControl> FindPluginFQID()
        {
            Dictionary<FQID, UserControl> filteredPluginFQIDUserControl = new Dictionary<FQID, UserControl>();
            if (_items.Count > 0)
            {
                PreviewItem item = _items[0];

                if (item != null)
                {
                    UserControl pluginFQIDUserControl = null;
                    if (ShowSource && !item.IsCamera() && IsPluginWithPreview(item.FQID, out pluginFQIDUserControl, item.AlarmOrEvent))
                    {
                        filteredPluginFQIDUserControl[item.FQID] = pluginFQIDUserControl;
                    }
                    if (ShowRelated && item.ReferenceList != null)
                    {
                        foreach (Reference reference in item.ReferenceList)
                        {
                            pluginFQIDUserControl = null;
                            if (reference.FQID != null && IsPluginWithPreview(reference.FQID, out pluginFQIDUserControl, item.AlarmOrEvent))
                            {
                                filteredPluginFQIDUserControl[reference.FQID] = pluginFQIDUserControl;
                            }
                        }
                    }
                }

                if (!_showDuplicates)
                {
                    //Remove duplicates from the list
                    var tmpList = new Dictionary<FQID, UserControl>();
                    foreach (var item in filteredPluginFQIDUserControl.Keys)
                    {
                        if (!tmpList.ContainsKey(item))
                        {
                            tmpList.Add(item, filteredPluginFQIDUserControl[item]);
                        }
                    }
                    filteredPluginFQIDUserControl = tmpList;
                }
            }
            return new List<UserControl>(filteredPluginFQIDUserControl.Values);
        }

        /// <summary>
        /// Looks up the plug-in registered for the FQID's kind and asks it for an alarm preview
        /// control; an exception is passed to the environment exception handler and treated as no
        /// preview. Returns true only when a control was produced, which is then docked to fill its
        /// cell.
        /// </summary>
        private static bool IsPluginWithPreview(FQID fqid, out UserControl userControl, Object alarmOrEvent)
        {
            userControl = null;
            try
            {
                ItemNode node =  PluginManager.GetItemNode(fqid.Kind);
                if (node != null && node.ItemManager != null)
                {
                    userControl = node.ItemManager.GenerateAlarmPreviewUserControl(fqid, alarmOrEvent);
                    if (userControl != null)
                    {
                        userControl.Dock = DockStyle.Fill;
                    }
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler("AlarmPreviewUserControl", ex);
            }
            return (userControl != null);
        }

        /// <summary>
        /// The count covers cameras plus plug-in panels; 0 or 1 gives 1x1, 2 gives 2x1, 3-4 give
        /// 2x2, 5-6 give 3x2, 7-9 give 3x3, 10-12 give 4x3 and anything larger 4x4, so at most 16
        /// cells are shown.
        /// </summary>
        private void CreateLayout(int cameraCount)
        {
            // Image viewers are reused across updates; plug-in panels and placeholders are rebuilt.
            var removedControls = new List<Control>();
            // Non-viewer controls (placeholders and plug-in previews) are disposed because they
            // are recreated on every update, while viewers are only removed from the table and
            // kept in the pool.
            foreach (Control control in _tableLayoutPanel.Controls)
            {
                if (!(control is ImageViewerControl))
                {
                    removedControls.Add(control);
                }
            }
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

            _tableLayoutPanel.ColumnStyles.Clear();
            _tableLayoutPanel.RowStyles.Clear();

            // Integer division gives each column an equal share, for example 100 / 3 = 33 percent
            // for each of three columns; equal percentages split the space evenly.
            for (int i = 0; i < _tableLayoutPanel.ColumnCount; ++i)
                _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, (float)(100 / _tableLayoutPanel.ColumnCount)));

            for (int i = 0; i < _tableLayoutPanel.RowCount; ++i)
                _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, (float) (100 / _tableLayoutPanel.RowCount)));
        }

        /// <summary>
        /// Fills the grid cell by cell: camera viewers first, then plug-in panels, then
        /// placeholders for any leftover cells, and finally shows or hides the playback panel.
        /// </summary>
        private void SetImageViewer(Dictionary<FQID, DateTime> cameraIDs, List<UserControl> pluginFQIDUserControls)
        {
            // Every pooled viewer is disconnected first, so viewers not reused for this selection
            // stop streaming.
            foreach (var imageViewerControl in _imageViewerControls)
            {
                imageViewerControl.Disconnect();
            }
            if (cameraIDs.Count + pluginFQIDUserControls.Count == 0)
            {
                var picture = GetEmptyImage();
                _tableLayoutPanel.Controls.Add(picture);
            }
            else
            {
                // The pool grows only as far as needed, up to 17 viewers; new viewers share the
                // playback controller so they follow the playback panel's time.
                while (_imageViewerControls.Count < cameraIDs.Count && _imageViewerControls.Count < 17)
                {
                    ImageViewerControl imageViewerControl = ClientControl.Instance.GenerateImageViewerControl();
                    imageViewerControl.InfoText = StringResources.AlarmPreview_NoCamera;
                    imageViewerControl.ClickEvent += ImageViewerUserControl_ClickEvent;
                    imageViewerControl.DoubleClickEvent += ImageViewerUserControl_DoubleClickEvent;
                    imageViewerControl.PlaybackControllerFQID = _playbackFQID;
                    ClientControl.Instance.RegisterUIControlForAutoTheming(imageViewerControl);
                    // Only the first viewer ever created subscribes to recorded frames, matching
                    // the overlay logic that always uses index 0.
                    if (_imageViewerControls.Count == 0)
                    {
                        imageViewerControl.RecordedImageReceivedEvent += AlarmPreViewItemUserControl_RecordedImageReceivedEvent;
                    }
                    _imageViewerControls.Add(imageViewerControl);
                }
                var cameraList = new List<FQID>(cameraIDs.Keys);
                _playbackUserControl.SetCameras(new List<FQID>(cameraIDs.Keys));
                int i = 0;
                // With 3 cameras and no plug-ins the grid is 2x2, so cells 0-2 get viewers and
                // cell 3 a placeholder; items beyond the cell count are not shown.
                for (; i < _tableLayoutPanel.ColumnCount * _tableLayoutPanel.RowCount; ++i)
                {
                    if (i < cameraIDs.Count)
                    {
                        _tableLayoutPanel.Controls.Add(_imageViewerControls[i]);
                        _imageViewerControls[i].Dock = DockStyle.Fill;
                        _imageViewerControls[i].CameraFQID = cameraList[i];
                        // The first viewer, when some item contributed a camera, becomes the
                        // selected one and reports displayed recorded images, which feeds the
                        // overlay.
                        if (i == 0 && _firstAlarmWithCamera >= 0 && _firstAlarmWithCamera < _items.Count && _items[_firstAlarmWithCamera] != null)
                        {
                            _imageViewerControls[i].EnableRecordedImageDisplayedEvent = true;
                            _selectedImageViewerControl = _imageViewerControls[i];
                        }
                        // Initialize and Connect must follow setting CameraFQID so the viewer
                        // starts on the new camera.
                        _imageViewerControls[i].Initialize();
                        _imageViewerControls[i].Connect();
                        // After connecting, the old overlay is cleared and the shared controller
                        // is sent to the alarm time of the first camera and started, so all
                        // viewers play from the alarm.
                        if (i == 0 && _firstAlarmWithCamera >= 0 && _firstAlarmWithCamera < _items.Count && _items[_firstAlarmWithCamera] != null)
                        {
                            _imageViewerControls[i].ClearOverlay(_overlayId);
                            SendGoToMessage(cameraIDs[cameraList[i]]);
                            SendPlayMessage();
                        }                        
                    }
                    else if (i < cameraIDs.Count + pluginFQIDUserControls.Count)
                    {
                        _tableLayoutPanel.Controls.Add(pluginFQIDUserControls[i - cameraIDs.Count]);
                    }
                    else
                    {
                        var picture = GetEmptyImage();
                        _tableLayoutPanel.Controls.Add(picture);
                    }
                }
            }

            // The playback panel is shown only when a camera came from the items and at least one
            // viewer is displaying an image.
            if (_firstAlarmWithCamera >= 0 && CameraActive(_imageViewerControls))
            {
                _previewSplitContainer.Panel2Collapsed = false;
            }
            else
            {
                _previewSplitContainer.Panel2Collapsed = true;
                //Failure to stop will result in the camera starting to play back on its own for no reason after this window
                //is closed and reopen again with a normal camera in it
                SendStopMessage();
            }

        }

        //Multiple controls may be active, need to check in all.
        //Otherwise "goto" does not work every second time the view
        //is opened.
        private bool CameraActive(List<ImageViewerControl> controls)
        {
            // Returns true as soon as one viewer shows its image; an empty list gives false.
            var ret = false;
            foreach (var control in controls)
            {
                if (control.ShowImageViewer)
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Each call makes a new PictureBox stretched over its cell, showing the shared bitmap for
        /// the current theme; CreateLayout disposes the box, not the bitmap.
        /// </summary>
        private PictureBox GetEmptyImage()
        {
            var picture = new PictureBox();

            if (ClientControl.Instance.Theme.ThemeType == ThemeType.Dark)
            {
                picture.Image = _emptyImageDark;
            }
            else
            {
                picture.Image = _emptyImageLight;
            }
            picture.Dock = DockStyle.Fill;
            picture.SizeMode = PictureBoxSizeMode.StretchImage;
            return picture;
        }

        /// <summary>
        /// All playback commands are addressed to this view item's own controller FQID, so other
        /// views are unaffected.
        /// </summary>
        private void SendGoToMessage(DateTime alarmTime)
        {
            //Goto the time of first alarm.
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.PlaybackCommand)
            {
                Data = new PlaybackCommandData()
                {
                    Command = "Goto",
                    DateTime = alarmTime
                }
            }, _playbackFQID);
        }

        private void SendPlayMessage()
        {
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.PlaybackCommand)
            {
                Data = new PlaybackCommandData()
                {
                    Command = "PlayForward"
                }
            }, _playbackFQID);
        }

        private void SendStopMessage()
        {
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.PlaybackCommand)
            {
                Data = new PlaybackCommandData()
                {
                    Command = "PlayStop"
                }
            }, _playbackFQID);
        }

        /// <summary>
        /// Builds the overlay on first use, then compares the frame time, converted to UTC, with
        /// the item timestamp; inside the window it draws once, outside it or with ShowOverlay off
        /// it clears once.
        /// </summary>
        private void SetOverlay(DateTime dateTime)
        {
            if (_overlayInfo == null)
            {
                CreateOverlay();
            }

            if (_overlayInfo != null)
            {
                TimeSpan timeSpan = dateTime.ToUniversalTime() - _overlayInfo.Item3;

                if (ShowOverlay && _overlayInfo != null)
                {
                    if (timeSpan.Duration().TotalSeconds <= _showOverlayTime && !_overLayDrawn)
                    {
                        try
                        {
                            // A failure here leaves _overLayDrawn false, so the next frame inside
                            // the window tries again.
                            _imageViewerControls[0].SetOverlay(_overlayInfo.Item2, _overlayId, false, true, true, 1.0, DockStyle.None, DockStyle.None, 0.0, 0.0);
                            _overLayDrawn = true;
                        }
                        catch
                        {
                        }
                        
                    }
                }
                if (!ShowOverlay || _overlayInfo == null || timeSpan.Duration().TotalSeconds > _showOverlayTime)
                {
                    if (_overLayDrawn)
                    {
                        _imageViewerControls[0].ClearOverlay(_overlayId);
                        _overLayDrawn = false;
                    }
                }
            }
        }

        /// <summary>
        /// The overlay is sized from the frame the first viewer currently shows; when it has no
        /// frame yet, _overlayInfo stays null and the next frame retries.
        /// </summary>
        private void CreateOverlay()
        {
            if (_imageViewerControls.Count > 0 && _firstAlarmWithCamera >= 0 && _firstAlarmWithCamera < _items.Count && _items[_firstAlarmWithCamera] != null)
            {
                PreviewItem item = _items[_firstAlarmWithCamera];
                var image = _imageViewerControls[0].GetCurrentDisplayedImageAsBitmap();
                if (image != null)
                {
                    _overlayInfo = new Tuple<FQID, Bitmap, DateTime, ImageViewerControl>(item.FQID, CreateOverlay(item, image.Width, image.Height), item.Timestamp, _imageViewerControls[0]);
                    // Only the size of the captured frame is needed, so the copy is disposed right
                    // away.
                    image.Dispose();
                    image = null;
                }
            }
        }

        /// <summary>
        /// Chooses the default stroke colour: rules blue, motion paths green, objects and bounding
        /// boxes red.
        /// </summary>
        private enum DrawType
        {
            Object,
            Rule,
            BoundingBox,
            Motion
        }

        /// <summary>
        /// Draws one analytics polygon onto the overlay. If every point is at most 1.0, points are
        /// treated as fractions of the frame, so X = 0.5 at width 640 becomes (int)(0.5 * 639) =
        /// 319; otherwise they are taken as pixels.
        /// </summary>
        private void DrawPolygon(Graphics g, TPolygon polygon, int width, int height, DrawType type)
        {
            if(polygon != null && polygon.PointList != null)
            {
                var pointList = new List<Point>();
                //Backwards compatibility
                var containsRealCoordinates = true;
                foreach (TPoint point in polygon.PointList)
                {
                    if (point.X > 1.0 || point.Y > 1.0)
                    {
                        containsRealCoordinates = false;
                        break;
                    }
                }

                if (containsRealCoordinates)
                {
                    foreach (TPoint point in polygon.PointList)
                    {
                        var scaledPoint = new Point()
                            {
                                X = (int)(point.X * (width - 1)),
                                Y = (int)(point.Y * (height - 1))
                            };
                        pointList.Add(scaledPoint);
                    }
                }
                else
                {
                    foreach (TPoint point in polygon.PointList)
                    {
                        var scaledPoint = new Point()
                        {
                            X = (int)(point.X),
                            Y = (int)(point.Y)
                        };
                        pointList.Add(scaledPoint);
                    }
                }
                

                // Repeating the first point closes the outline, since AddLines only connects
                // consecutive points.
                if (polygon.Closed && pointList.Count > 0)
                {
                    pointList.Add(pointList[0]);
                }

                using (var p = new GraphicsPath())
                {
                    p.AddLines(pointList.ToArray());

                    Color color = _defaultObjectPathColor;

                    if(type == DrawType.Rule)
                    {
                        color = _defaultRulePathColor;
                    }
                    else if(type == DrawType.Motion)
                    {
                        color = _defaultMotionPathColor;
                    }

                    // A colour carried by the polygon overrides the default for its DrawType.
                    if (polygon.Color != null)
                    {
                        color = Color.FromArgb((int)polygon.Color.A, (int)polygon.Color.R, (int)polygon.Color.G, (int)polygon.Color.B);
                    }

                    // Only closed polygons with an explicit fill colour are filled, and the fill
                    // is drawn before the outline so the outline stays visible.
                    if(polygon.Closed && polygon.FillColor != null)
                    {
                        var fillColor = Color.FromArgb((int)polygon.FillColor.A, (int)polygon.FillColor.R, (int)polygon.FillColor.G, (int)polygon.FillColor.B);
                        using (SolidBrush b = new SolidBrush(fillColor))
                        {
                            g.FillPath(b, p);
                        }
                    }


                    using (SolidBrush brush = new SolidBrush(color))
                    {
                        using (var pen = new Pen(brush))
                        {
                            g.DrawPath(pen, p);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns the box into a closed four-corner polygon in the box's own colour with no fill, so
        /// the same fraction-or-pixel rule applies to its coordinates.
        /// </summary>
        private void DrawBoundingBox(Graphics g, int width, int height, BoundingBox boundingBox)
        {
            if(boundingBox != null)
            {
                var boundingBoxPoints = new PointList();
                boundingBoxPoints.Add(new TPoint() { X = boundingBox.Left, Y = boundingBox.Top});
                boundingBoxPoints.Add(new TPoint() { X = boundingBox.Right, Y = boundingBox.Top });
                boundingBoxPoints.Add(new TPoint() { X = boundingBox.Right, Y = boundingBox.Bottom });
                boundingBoxPoints.Add(new TPoint() { X = boundingBox.Left, Y = boundingBox.Bottom});
                var polygon = new TPolygon()
                    {
                        PointList = boundingBoxPoints,
                        Closed = true,
                        FillColor = null,
                        Color = boundingBox.Color
                    };
                DrawPolygon(g, polygon, width, height, DrawType.BoundingBox);
            }
           
        }

        /// <summary>
        /// The caller checks that ruleList is not null; rules without polygons are skipped.
        /// </summary>
        private void DrawRules(Graphics g, int width, int height, RuleList ruleList)
        {
            foreach (var rule in ruleList)
            {
                if (rule.PolygonList != null)
                {
                    foreach (var polygon in rule.PolygonList)
                    {
                        DrawPolygon(g, polygon, width, height, DrawType.Rule);
                    }
                }
            }
        }

        /// <summary>
        /// An object's motion path is drawn as an open or closed path in green; its outline uses
        /// the polygon when present and otherwise falls back to the bounding box.
        /// </summary>
        private void DrawObjects(Graphics g, int width, int height, AnalyticsObjectList analyticsObjectList)
        {
            foreach (AnalyticsObject analyticsObject in analyticsObjectList)
            {
                if (analyticsObject.Motion != null)
                {
                    DrawPolygon(g, analyticsObject.Motion.Path, width, height, DrawType.Motion);
                }
                if (analyticsObject.Polygon != null)
                {
                    DrawPolygon(g, analyticsObject.Polygon, width, height, DrawType.Object);
                }
                else
                {
                    DrawBoundingBox(g, width, height, analyticsObject.BoundingBox);
                }

            }
        }

        /// <summary>
        /// Creates a bitmap the size of the current frame that starts fully transparent, then draws
        /// rules first and objects on top, so only the analytics shapes cover the video.
        /// </summary>
        private Bitmap CreateOverlay(PreviewItem item, int width, int height)
        {
            Bitmap bm = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bm))
            {
                AnalyticsObjectList analyticsObjectList = item.ObjectList;
                if (item.RuleList != null)
                {
                    DrawRules(g, width, height, item.RuleList);
                }
                if (analyticsObjectList != null)
                {
                    DrawObjects(g, width, height, analyticsObjectList);
                }
            }
            return bm;

           
        }
        #endregion
    }
}
