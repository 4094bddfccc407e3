/*
 * Displays an alarm for the alarm matrix view item: a live and a playback video control inside a
 * split container, an info bar with the alarm source and time, and a list of queued alarms.
 * Callers feed alarms in through AlarmListAddRange and select one with ShowAlarm, which builds the
 * video controls on first use, sets the layout and starts a looping playback from BeginTime to
 * EndTime. Selecting a list row hands the alarm back to the view item manager, and the context
 * menu raises AlarmCloseRequest; playback reaching the stop time raises LoopEnded. Setup mode,
 * signalled by the workspace state message, strips the video hosts and the list from the view
 * until the workspace returns to Normal. Most UI work is marshalled with CallOnUiThread and list
 * changes share one lock and the _alarmAutomaticChange flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using VideoOS.CustomDevelopment.AlarmMatrix.Common;
using VideoOS.CustomDevelopment.AlarmMatrix.Common.Client;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.RemoteClient.Application.Controllers.Workroom;

namespace VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.Client
{
    public partial class AlarmMatrixViewItemUserControl : ViewItemUserControl, AlarmMatrixViewItemUserControlInterface
    {
        internal static string _className = nameof(AlarmMatrixViewItemUserControl);
        /// <summary>
        /// Stays Guid.Empty until InitializeVideoControls succeeds, and Close resets it to
        /// Guid.Empty.
        /// </summary>
        private Guid _playbackWindowId = Guid.Empty;
        private Guid _liveWindowId = Guid.Empty;

        private AlarmMatrixViewItemManagerWinForm _viewItemManager;
        private VideoOS.Platform.Client.VideoControl _liveControl;
        private VideoOS.Platform.Client.VideoControl _playbackControl;
        private VideoOS.RemoteClient.Application.Controllers.BrowseController.IBrowseController _browserController;
        private List<object> _messageRegistrationObjects = new List<object>();
        /// <summary>
        /// Start and stop of the playback loop, set by ShowAlarm; PlaybackTimeChanged compares
        /// against _stopTime.
        /// </summary>
        private DateTime _startTime;
        private DateTime _stopTime;
        private AlarmMatrixItemOrientation _orientation;
        /// <summary>
        /// Set only after both video controls, their element hosts and the browse controller exist,
        /// so ClearAll and InitializeVideoControls can use it as a guard.
        /// </summary>
        private volatile bool _videoControlsIsInitialized;
        private volatile int _alarmListHeight;
        /// <summary>
        /// True while code changes the list selection itself, so AlarmList_SelectedIndexChanged
        /// ignores those changes and only reacts to user clicks.
        /// </summary>
        public volatile bool _alarmAutomaticChange;
        /// <summary>
        /// Guards listViewAlarmList and the info labels. All callers take it on the UI thread, and
        /// Monitor locks are re-entrant, so the SelectedIndexChanged raised while AlarmListAddRange
        /// holds it does not block.
        /// </summary>
        private object _listViewAlarmListLockObject = new object();
        /// <summary>
        /// True while the Smart Client workspace is in Setup state; it keeps video hosts out of the
        /// panels and lets splitter moves be saved.
        /// </summary>
        private volatile bool _isSetupMode;
        private Color _borderPrimaryColor;
        private Color _borderAlternatingColor;
        private System.Windows.Forms.Integration.ElementHost _liveElementHost;
        private System.Windows.Forms.Integration.ElementHost _playbackElementHost;
        /// <summary>
        /// Which of the two border colors the next flash tick shows; toggled by FlashTimer_Elapsed.
        /// </summary>
        protected volatile bool _showPrimaryBorderColor;
        /// <summary>
        /// Ticks every 1500 ms, so a full primary/alternating cycle takes 3000 ms. It only starts
        /// when SetPluginSettings enables it.
        /// </summary>
        protected System.Timers.Timer _flashTimer = new System.Timers.Timer(1500);
        private int _borderWidth;
        private bool _flashEnabled;

        public event EventHandler LoopEnded;
        public event EventHandler InitializeComplete;
        public event EventHandler Closing;
        public event EventHandler AlarmCloseRequest;

        /// <summary>
        /// Any exception during construction is logged and swallowed, so a failure after
        /// InitializeComponent leaves the control with only part of its setup done.
        /// </summary>
        public AlarmMatrixViewItemUserControl(AlarmMatrixViewItemManagerWinForm viewItemManager)
        {
            try
            {
                _viewItemManager = viewItemManager;

                InitializeComponent();
                
                //Populate the localized components
                labelAlarmSourceName.Text = "";
                // Both labels are cleared here and again by ClearAll, and ShowAlarm fills them in.
                labelTimestamp.Text = "";
                closeAlarmToolStripMenuItem.Text = Constants.CloseAlarmMenuItem;

                //Register the panels for automatic theming
                VideoOS.Platform.ClientControl.Instance.RegisterUIControlForAutoTheming(viewItemSplitContainer.Panel1);
                VideoOS.Platform.ClientControl.Instance.RegisterUIControlForAutoTheming(viewItemSplitContainer.Panel2);
                VideoOS.Platform.ClientControl.Instance.RegisterUIControlForAutoTheming(panelAlarmInfo);

                //Update the split control to the stored ratio
                UpdateSplitterPosition(_viewItemManager.SplitterPosition);

                //Setup the workspace state message receiver
                _messageRegistrationObjects.Add(EnvironmentManager.Instance.RegisterReceiver(
                    new MessageReceiver(WorkSpaceStateChangedReceiver),
                    new MessageIdFilter(MessageId.SmartClient.WorkSpaceStateChangedIndication)));

                // AutoReset keeps the timer firing repeatedly. It is only enabled later, by
                // SetPluginSettings.
                _flashTimer.AutoReset = true;
                _flashTimer.Elapsed += new ElapsedEventHandler(this.FlashTimer_Elapsed);
            }
            catch (Exception ex)
            {
                Common.Logger.LogException(_className, nameof(AlarmMatrixViewItemUserControl), ex);
            }
        }

        #region ViewItemManager Functions
        /// <summary>
        /// Gets called when the User control is being initialized.
        /// Ensures the viewItemManager functions are called at the correct moment
        /// based on the smart client version in use. 
        /// </summary>
        public override void Init()
        {
            try
            {
                // Smart Client versions below 11.3, or an unknown version, get PropertiesLoaded
                // from here. For example, 11.2 and null both call it, while 11.3 and 12.0 skip it.
                var smcVersion = VideoOS.CustomDevelopment.AlarmMatrix.Common.Constants.SmartClientVersion;
                if(smcVersion==null || smcVersion.Major<11 || (smcVersion.Major==11 && smcVersion.Minor<3))
                {
                    _viewItemManager.PropertiesLoaded();
                }
                // Raised on a thread pool thread through BeginInvoke, so Init does not wait for
                // subscribers.
                OnInitializeComplete(new EventArgs());
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, nameof(Init), ex);
            }
        }

        /// <summary>
        /// Gets called when the User control is being closed.
        /// </summary>
        public override void Close()
        {
            try
            {
                // Either control may still be null if ShowAlarm never ran or
                // InitializeVideoControls failed.
                _liveControl?.Close();
                _playbackControl?.Close();

                _liveWindowId = Guid.Empty;
                _playbackWindowId = Guid.Empty;
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, nameof(Close), ex);
            }
            finally
            {
                // In finally so Closing is raised even when closing a video control throws;
                // subscribers run synchronously before Close returns.
                OnClosing(new EventArgs());
            }
        }

        /// <summary>
        /// Gets if the user control is maximizable.
        /// Alarm Matrix only supports this option.
        /// </summary>
        public override bool Maximizable { get { return true; } }
        /// <summary>
        /// Gets if the user control is selectable.
        /// Alarm Matrix only supports this option.
        /// </summary>
        public override bool Selectable { get { return true; } }
        /// <summary>
        /// Gets if the user control is displaying a toolbar.
        /// Alarm Matrix does not want to display the view item toolbar.
        /// </summary>
        public override bool ShowToolbar { get { return false; } }

        /// <summary>
        /// Gets the window ID of the PlaybackController.
        /// </summary>
        public Guid PlaybackWindowId
        {
            get
            {
                return _playbackWindowId;
            }
        }

        /// <summary>
        /// Gets the window ID of the LiveController.
        /// </summary>
        public Guid LiveWindowId
        {
            get
            {
                return _liveWindowId;
            }
        }

        /// <summary>
        /// Gets the orientation of the alarm matrix viewitem.
        /// </summary>
        public AlarmMatrixItemOrientation Orientation { get => _orientation; }

        /// <summary>
        /// Gets the height of the list of alarms in the viewitem user control.
        /// </summary>
        public int AlarmListHeight{ get => _alarmListHeight; }

        #endregion

        #region AlarmMatrixViewItemUserControlInterface Functions
        
        /// <summary>
        /// Generates AlarmCloseRequest event.
        /// </summary>
        /// <param name="AlarmId"></param>
        protected virtual void OnAlarmCloseRequest(Guid AlarmId)
        {
            // BeginInvoke runs the subscribers on a thread pool thread, so handlers must marshal
            // any UI work themselves.
            AlarmCloseRequest?.BeginInvoke(this, new AlarmCloseRequestEventArgs(AlarmId), null, null);
        }

        protected virtual void OnLoopEnded(EventArgs e)
        {
            LoopEnded?.BeginInvoke(this, e, null, null);
        }

        protected virtual void OnInitializeComplete(EventArgs e)
        {
            InitializeComplete?.BeginInvoke(this, e, null, null);
        }

        protected virtual void OnClosing(EventArgs e)
        {
            // Unlike the other events, Closing is invoked synchronously.
            Closing?.Invoke(this, e);
        }
        #endregion

        #region Event Handlers

        private void PlaybackTimeChanged(object sender, EventArgs e)
        {
            // Playback is treated as having reached the end when it is within 100 ms on either
            // side of _stopTime. For example, with a stop time of 12:00:10.000 any playback time
            // from 12:00:09.901 to 12:00:10.099 raises LoopEnded. This window matches the loop
            // interval ShowAlarm sets, which ends 100 ms past _stopTime.
            if (_playbackControl.PlaybackTime > _stopTime.AddMilliseconds(-100)
                && _playbackControl.PlaybackTime < _stopTime.AddMilliseconds(100))
            {
                OnLoopEnded(new EventArgs());
            }
        }

        private void AlarmList_Clicked(object sender, MouseEventArgs e)
        {
            ListView listViewSender = sender as ListView;
            // A right click shows the close menu only when the pointer is over a row, at the click
            // position.
            if (e.Button == System.Windows.Forms.MouseButtons.Right) //Show context menu
            {
                if (listViewSender.GetItemAt(e.X, e.Y) != null)
                {
                    contextMenuStripCloseAlarm.Show(listViewSender, e.Location);
                }
            }

            // Always forwarded, but AlarmMatrixViewItem_Clicked acts only on the left button, so a
            // right click never also fires the click event.
            AlarmMatrixViewItem_Clicked(sender, e);
        }

        /// <summary>
        /// Gets called when a different camera is selected in the live control or playback control.
        /// Used to obtain the currently focused camera to be passed to other clients.
        /// </summary>
        private void SelectedCameraChanged(object sender, EventArgs e)
        {
            try
            {
                FireClickEvent();
            }
            catch (Exception ex)
            {
                Common.Logger.LogException(_className, nameof(SelectedCameraChanged), ex);
            }
        }
        /// <summary>
        /// Receiver/Handler for SmartClient workspace changed state.
        /// Used to ensure that the Live and Playback windows are swapped in and out depending upon if setup mode
        /// is active or not.
        /// </summary>
        private object WorkSpaceStateChangedReceiver(VideoOS.Platform.Messaging.Message message, FQID sender, FQID related)
        {
            // message.Data is cast to WorkSpaceState; states other than Normal and Setup change
            // nothing.
            if (((WorkSpaceState)message.Data) == WorkSpaceState.Normal)
            {
                _isSetupMode = false;
                // With _isSetupMode cleared first, UpdateOrientation puts the element hosts back
                // into the split panels.
                UpdateOrientation();

                //Return list to the view item
                if (!panelAlarmList.Controls.Contains(listViewAlarmList))
                {
                    panelAlarmList.Controls.Add(listViewAlarmList);
                }
            }
            else if (((WorkSpaceState)message.Data) == WorkSpaceState.Setup)
            {
                _isSetupMode = true;
                // _isSetupMode is set before this so later splitter moves in setup are saved by
                // ViewItemSplitContainer_SplitterMoved.
                UpdateSplitterPosition(_viewItemManager.SplitterPosition);
                viewItemSplitContainer.Panel1.Controls.Clear();
                viewItemSplitContainer.Panel2.Controls.Clear();

                // Detaches the list from its panel; the Normal branch re-adds it only if it is
                // missing, so it is never added twice.
                panelAlarmList.Controls.Clear();
            }
            return null;
        }
        
        /// <summary>
        /// Event handler for click events.
        /// Fires a ClickEvent which can be used to share the primary camera of the alarm
        /// with other clients connected to the same alarm id group.
        /// </summary>
        private void AlarmMatrixViewItem_Clicked(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                FireClickEvent();
            }
        }

        /// <summary>
        /// Event handler for double click events.
        /// Fires a DoubleClickEvent used to maximize the workspace layout.
        /// </summary>
        private void AlarmMatrixViewItem_DoubleClicked(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                FireDoubleClickEvent();
            }
        }

        /// <summary>
        /// Event handler for AlarmList context menu items.
        /// </summary>
        private void AlarmListContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // MultiSelect is off, so at most one row is selected. Any menu item click requests
            // closing of that row's alarm.
            if (listViewAlarmList.SelectedItems.Count > 0)
            {
                Alarm selectedAlarm = listViewAlarmList.SelectedItems[0].Tag as Alarm;
                if (selectedAlarm != null) OnAlarmCloseRequest(selectedAlarm.EventHeader.ID);
            }
        }
        
        /// <summary>
        /// Event handler for selection of an item in the AlarmListView.
        /// </summary>
        private void AlarmList_SelectedIndexChanged(object sender, EventArgs e)
        {
            lock (_listViewAlarmListLockObject)
            {
                // Only user-driven selection reaches ShowAlarm on the manager; selection made
                // while _alarmAutomaticChange is set is ignored.
                if (!_alarmAutomaticChange && listViewAlarmList.SelectedItems.Count > 0)
                {
                    Alarm selectedAlarm = listViewAlarmList.SelectedItems[0].Tag as Alarm;
                    if (selectedAlarm != null)
                    {
                        _viewItemManager.ShowAlarm(selectedAlarm);
                    }
                }
            }
        }        

        protected void FlashTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread pool thread, so the BackColor change
            // is moved to the UI thread.
            ClientControl.Instance.CallOnUiThread(() =>
            {
                try
                {
                    // Flips the flag and picks the color from its new value: true shows the
                    // primary color, false the alternating one.
                    BackColor = (_showPrimaryBorderColor = !_showPrimaryBorderColor) ? _borderPrimaryColor : _borderAlternatingColor;
                }
                catch (Exception ex)
                {
                    Logger.LogException(_className, nameof(FlashTimer_Elapsed), ex);
                }
            });
        }
        
        /// <summary>
        /// Event handler for when the split container splitter has been moved.
        /// Updates the ViewItemManager with the ratio of the split.
        /// </summary>
        private void ViewItemSplitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // The ratio is saved only in setup mode and only for orientations with two windows,
            // since single-window layouts pin the splitter at 0.
            if (_isSetupMode && _orientation != AlarmMatrixItemOrientation.OnlyLive && _orientation != AlarmMatrixItemOrientation.NoLive)
            {
                try
                {
                    // Converts pixels to a whole percentage of the width with integer division.
                    // For example, a distance of 299 in a 600-pixel container gives (300 * 100) /
                    // 600 = 50, and 199 gives 200 * 100 / 600 = 33.
                    _viewItemManager.SplitterPosition = ((viewItemSplitContainer.SplitterDistance + 1) * 100) / viewItemSplitContainer.Width;
                }
                catch (Exception ex)
                {
                    Logger.LogException(_className, "viewItemSplitContainer_SplitterMoved", ex);
                    EnvironmentManager.Instance.ExceptionDialog("AlarmMatrix Splitter Moved Event", ex);
                }
            }
        }

        /// <summary>
        /// Event handler for when the split container splitter is being moved.
        /// Cancels the move if the view item shows a single window only.
        /// </summary>
        private void ViewItemSplitContainer_SplitterMoving(object sender, SplitterCancelEventArgs e)
        {
            // Single-window orientations keep the splitter at 0, so dragging it is blocked.
            if (Orientation == AlarmMatrixItemOrientation.OnlyLive || Orientation == AlarmMatrixItemOrientation.NoLive)
            {
                e.Cancel = true;
            }
        }
        #endregion

        #region Private Functions

        /// <summary>
        /// Creates the live and playback videocontrols.
        /// Ensures that only a single instance of each type is generated for the view item.
        /// </summary>
        private void InitializeVideoControls()
        {
            // The guard makes repeated calls from ShowAlarm reuse one live and one playback
            // control. If anything throws, the flag stays false and the next call tries again.
            if (!_videoControlsIsInitialized)
            {
                try
                {
                    _liveControl = ClientControl.Instance.GenerateVideoControl();
                    _liveControl.Live = true;
                    // Both controls route a camera change to SelectedCameraChanged, which fires
                    // the click event.
                    _liveControl.SelectedCameraChanged += new EventHandler(SelectedCameraChanged);

                    _playbackControl = ClientControl.Instance.GenerateVideoControl();
                    _playbackControl.Live = false;
                    _playbackControl.SelectedCameraChanged += new EventHandler(SelectedCameraChanged);
                    // Only the playback control reports time changes, which drive the LoopEnded
                    // check.
                    _playbackControl.PlaybackTimeChanged += new EventHandler(PlaybackTimeChanged);

                    //Find the BrowserController of the playback control.
                    var platformVideoControl = _playbackControl as PlatformVideoControl;
                    // PlatformVideoControl does not expose its workroom publicly, so the private
                    // "SelectedWorkroom" property is read by reflection to reach the
                    // BrowseController. If that property is renamed or missing, GetProperty returns
                    // null and this line throws. The exception is logged below and
                    // _videoControlsIsInitialized stays false.
                    var _selectedWorkroom = (IWorkroom)typeof(PlatformVideoControl).GetProperty("SelectedWorkroom", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(platformVideoControl);
                    // ShowAlarm and ClearAll drive playback mode and the loop interval through
                    // this browse controller.
                    _browserController = _selectedWorkroom.BrowseController;
                    
                    // The video controls are hosted through ElementHost so they can sit inside the
                    // WinForms split panels.
                    _liveElementHost = new System.Windows.Forms.Integration.ElementHost()
                    {
                        Child = _liveControl,
                        Dock = DockStyle.Fill
                    };

                    _playbackElementHost = new System.Windows.Forms.Integration.ElementHost()
                    {
                        Child = _playbackControl,
                        Dock = DockStyle.Fill
                    };

                    // Runs before the flag is set, so the newly created hosts are placed into the
                    // panels straight away.
                    UpdateOrientation();

                    _playbackWindowId = _playbackControl.WindowId;
                    _liveWindowId = _liveControl.WindowId;
                    _videoControlsIsInitialized = true;
                }
                catch (Exception ex)
                {
                    Logger.LogException(_className, nameof(InitializeVideoControls), ex);
                }
            }
        }

        /// <summary>
        /// Updates the layout of the view item based on the orientation.
        /// </summary>
        private void UpdateOrientation()
        {
            try
            {
                // Both panels are emptied first, so each host is only ever in one panel after a
                // layout change.
                viewItemSplitContainer.Panel1.Controls.Clear();
                viewItemSplitContainer.Panel2.Controls.Clear();

                // LiveOnLeft and LiveOnRight place the windows side by side (Vertical splitter);
                // every other orientation stacks them (Horizontal).
                viewItemSplitContainer.Orientation = (_orientation == AlarmMatrixItemOrientation.LiveOnLeft ||
                    _orientation == AlarmMatrixItemOrientation.LiveOnRight)
                    ? System.Windows.Forms.Orientation.Vertical : System.Windows.Forms.Orientation.Horizontal;

                // OnlyLive and NoLive force the splitter to 0; the others use the manager's stored
                // percentage.
                UpdateSplitterPosition((_orientation == AlarmMatrixItemOrientation.OnlyLive || _orientation == AlarmMatrixItemOrientation.NoLive) ? 0 : _viewItemManager.SplitterPosition);

                // LiveOnLeft, LiveOnTop, OnlyLive and NoLive put the live host in Panel1 and
                // playback in Panel2; LiveOnRight and LiveOnBottom-style cases reverse them.
                bool isLiveMaster = (_orientation == AlarmMatrixItemOrientation.LiveOnLeft ||
                    _orientation == AlarmMatrixItemOrientation.LiveOnTop ||
                    _orientation == AlarmMatrixItemOrientation.OnlyLive || 
                    _orientation == AlarmMatrixItemOrientation.NoLive);

                var elementHostMaster = isLiveMaster ? _liveElementHost : _playbackElementHost;
                var elementHostSlave = !isLiveMaster ? _liveElementHost : _playbackElementHost;

                // Hosts are null until InitializeVideoControls succeeds and are kept out while in
                // setup mode, so a layout update before the first alarm or during setup leaves
                // both panels empty.
                if (elementHostMaster != null && !_isSetupMode)
                {
                    viewItemSplitContainer.Panel1.Controls.Add(elementHostMaster);
                }

                if (elementHostSlave != null && !_isSetupMode)
                {
                    viewItemSplitContainer.Panel2.Controls.Add(elementHostSlave);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, nameof(UpdateOrientation), ex);
            }
        }

        /// <summary>
        /// The fields are stored on the calling thread, while padding, color and timer changes are
        /// applied on the UI thread.
        /// </summary>
        public void SetPluginSettings(int BorderWidth, bool FlashEnabled, Color BorderPrimaryColor, Color BorderAlternatingColor)
        {
            _borderWidth = BorderWidth;
            _flashEnabled = FlashEnabled;
            _borderPrimaryColor = BorderPrimaryColor;
            _borderAlternatingColor = BorderAlternatingColor;

            ClientControl.Instance.CallOnUiThread(() =>
            {
                try
                {
                    // Padding of BorderWidth pixels leaves a margin around the child controls, and
                    // BackColor is the color that the flash timer later alternates.
                    this.Padding = new System.Windows.Forms.Padding(BorderWidth);
                    this.BackColor = BorderPrimaryColor;
                    _flashTimer.Enabled = FlashEnabled;
                }
                catch (Exception ex)
                {
                    Logger.LogException(_className, nameof(SetPluginSettings), ex);
                }
            });
        }

        public void SetViewItemProperties(AlarmMatrixItemOrientation Orientation, int AlarmListHeight, bool ForceUIUpdate = false)
        {
            // The change checks use the old field values, so they must run before the fields are
            // overwritten; ForceUIUpdate makes both checks true.
            bool orientationUpdated = !(_orientation == Orientation) || ForceUIUpdate;
            bool alarmListHeightUpdated = !(_alarmListHeight == AlarmListHeight) || ForceUIUpdate;

            _orientation = Orientation;
            _alarmListHeight = AlarmListHeight;

            ClientControl.Instance.CallOnUiThread(() =>
            {
                try
                {
                    if (orientationUpdated)
                    {
                        UpdateOrientation();
                    }

                    if (alarmListHeightUpdated)
                    {
                        lock(_listViewAlarmListLockObject)
                        {
                            // Height is read from the field inside the UI callback, so a later
                            // call made before this runs decides the value used.
                            panelAlarmList.Height = _alarmListHeight;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogException(_className, nameof(SetViewItemProperties), ex);
                }
            });
        }
        
        public void AlarmListAddRange(SynchronizedCollection<Alarm> alarms)
        {
            // Starts at 0 with a maximum of 1; the caller blocks on WaitOne until the UI-thread
            // callback releases it, so AlarmListAddRange returns only after the list is updated.
            Semaphore threadSynchronize = new Semaphore(0, 1);

            ClientControl.Instance.CallOnUiThread(() =>
            {
                try
                {
                    lock (_listViewAlarmListLockObject)
                    {
                        _alarmAutomaticChange = true;
                        // Alarms whose ID already has a row are skipped, so repeated calls with
                        // overlapping collections add each ID once.
                        foreach (var alarm in alarms)
                        {
                            if (!listViewAlarmList.Items.ContainsKey(alarm.EventHeader.ID.ToString()))
                            {
                                ListViewItem listItem = listViewAlarmList.Items.Add(alarm.EventHeader.ID.ToString());
                                //We track the alarm objects in the viewmanager so store the reference in the list item
                                listItem.Tag = alarm;
                                // Columns are ID (the item text), local long time plus short date,
                                // alarm name and source name, matching the four designer columns.
                                listItem.SubItems.AddRange(new string[] { alarm.EventHeader.Timestamp.ToLocalTime().ToLongTimeString() + " " + alarm.EventHeader.Timestamp.ToLocalTime().ToShortDateString()
                                                                        , alarm.EventHeader.Name
                                                                        , alarm.EventHeader.Source.Name });
                                // The key is set before the next loop pass, so a duplicate ID
                                // later in the same collection is also skipped by ContainsKey.
                                listItem.Name = alarm.EventHeader.ID.ToString(); //Ensure name is set so we can find it in other messages (closures etc.)
                                // Each new row is selected in turn; with MultiSelect off, the last
                                // added row stays selected. The SelectedIndexChanged this raises
                                // is ignored because _alarmAutomaticChange is true.
                                listItem.Selected = true;
                                listItem.BackColor = System.Drawing.SystemColors.Window;
                            }
                        }
                        _alarmAutomaticChange = false;
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogException(_className, nameof(AlarmListAddRange), ex);
                }
                // Placed after the catch so the waiting caller is released even when adding rows
                // throws.
                threadSynchronize.Release();
            });

            threadSynchronize.WaitOne();
        }
    
        public void UpdateSplitterPosition(int SplitterPositionPercentage)
        {
            try
            {
                // Maps a percentage to pixels of the container width. Values at or below 0 give 0,
                // values at or above 100 give the full width, and for example 50% of a 600-pixel
                // width gives 300. Decimal math keeps the product from overflowing before the
                // division.
                int splitterDistance = SplitterPositionPercentage <= 0 ? 0 :
                    SplitterPositionPercentage >= 100 ? viewItemSplitContainer.Width :
                    (int)((Decimal)viewItemSplitContainer.Width * (Decimal)SplitterPositionPercentage / 100);

                //Viewitem disables the splitter so force the panels open if windowless
                viewItemSplitContainer.Panel1MinSize = viewItemSplitContainer.Panel2MinSize = 
                    (_orientation == AlarmMatrixItemOrientation.OnlyLive || _orientation == AlarmMatrixItemOrientation.NoLive) ?
                    0 : 25;

                viewItemSplitContainer.SplitterDistance = splitterDistance;
            }
            catch (Exception ex)
            {
                // Errors, such as a distance that the current minimum sizes do not allow, are
                // logged and also shown to the user in a dialog.
                Logger.LogException(_className, nameof(UpdateSplitterPosition), ex);
                EnvironmentManager.Instance.ExceptionDialog("AlarmMatrix Update Splitter Position", ex);
            }
        }

        public void ClearAll()
        {
            ClientControl.Instance.CallOnUiThread(() =>
            {
                try
                {
                    // Playback is stopped and cameras cleared only once the video controls exist;
                    // before that, only the border and list are reset.
                    if (_videoControlsIsInitialized)
                    {
                        _browserController.SetPlaybackMode(VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeType.Stop, true);
                        _playbackControl.Cameras = null;
                        _liveControl.Cameras = null;
                    }
                    // Zero padding removes the border area around the child controls.
                    this.Padding = new Padding(0);
                    lock (_listViewAlarmListLockObject)
                    {
                        listViewAlarmList.Items.Clear();
                        labelAlarmSourceName.Text = "";
                        labelTimestamp.Text = "";
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogException(_className, nameof(ClearAll), ex);
                }
            });
        }

        public void RemoveAlarm(Guid AlarmId)
        {
            ClientControl.Instance.CallOnUiThread(() =>
            {
                try
                {
                    lock (_listViewAlarmListLockObject)
                    {
                        // Suppresses AlarmList_SelectedIndexChanged for selection changes caused
                        // by the removal.
                        _alarmAutomaticChange = true;
                        //Find the first item matching the alarm and remove it
                        int itemIndex = -1;
                        for (int i = 0; i < listViewAlarmList.Items.Count; ++i)
                        {
                            // Matches on the row text, which AlarmListAddRange sets to the alarm
                            // ID string; an ID not in the list removes nothing.
                            if (listViewAlarmList.Items[i].Text == AlarmId.ToString())
                            {
                                itemIndex = i;
                                break;
                            }
                        }
                        if (itemIndex != -1) listViewAlarmList.Items.RemoveAt(itemIndex);
                        _alarmAutomaticChange = false;
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogException(_className, nameof(RemoveAlarm), ex);
                }
            });
        }

        public void ShowAlarm(DisplaySettings settings, Guid alarmId, string alarmSourceName, DateTime alarmTimeStamp)
        {
            try
            {
                var liveCameras = settings.Livecameras;
                var playbackCameras = settings.Playbackcameras;
                var timeBegin = settings.BeginTime;
                var timeEnd = settings.EndTime;
                var orientation = settings.Orientation;

                // IndexOfKey looks up the row name set by AlarmListAddRange; an alarm not yet in
                // the list gives -1, a null alarm, and the method then does nothing.
                int itemIndex = listViewAlarmList.Items.IndexOfKey(alarmId.ToString());
                Alarm alarm = itemIndex < 0 ? null : listViewAlarmList.Items[itemIndex].Tag as Alarm;
                if (alarm != null)
                {
                    if(!_isSetupMode)
                    {
                        UpdateSplitterPosition(_viewItemManager.SplitterPosition);
                    }

                    // These times drive both the loop interval below and the end check in
                    // PlaybackTimeChanged.
                    _startTime = timeBegin;
                    _stopTime = timeEnd; //End of the interval the control is going to play

                    // Must run before SetViewItemProperties so UpdateOrientation finds the element
                    // hosts and puts them into the panels.
                    InitializeVideoControls();

                    // ForceUIUpdate relays out the panels even when the orientation is unchanged,
                    // so the newly created hosts are placed.
                    SetViewItemProperties(orientation, _alarmListHeight, ForceUIUpdate: true);

                    // An empty camera list is passed as null to clear the control.
                    _liveControl.Cameras = liveCameras.Count > 0 ? liveCameras : null;
                    _playbackControl.Cameras = playbackCameras.Count > 0 ? playbackCameras : null;
                    _playbackControl.PlaybackTime = _startTime;
                    _browserController.SetPlaybackMode(VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeType.Forward, true);
                    // The loop ends 100 ms past _stopTime so playback passes through the window
                    // that PlaybackTimeChanged treats as the end.
                    _browserController.SetPlaybackLoopInterval(_startTime, _stopTime.AddMilliseconds(100));
                    _browserController.SkipGapsWhenPlaying = false;
                    lock(_listViewAlarmListLockObject)
                    {
                        // The selection made in the loop below must not send the alarm back to the
                        // manager as a user selection.
                        _alarmAutomaticChange = true;
                        labelAlarmSourceName.Text = Constants.AlarmSourceInforBarText + alarmSourceName;
                        labelTimestamp.Text = alarmTimeStamp.ToLocalTime().ToLongTimeString();

                        // Highlights only the matching row and resets every other row to the
                        // window color, so exactly the shown alarm stands out.
                        for (int i = 0; i < listViewAlarmList.Items.Count; i++)
                        {
                            //Highlight and select current alarm
                            if (listViewAlarmList.Items[i].Text == alarm.EventHeader.ID.ToString())
                            {
                                listViewAlarmList.Items[i].BackColor = System.Drawing.SystemColors.Highlight;
                                listViewAlarmList.Items[i].Selected = true;
                            }
                            //Clear other highlights
                            else
                            {
                                listViewAlarmList.Items[i].BackColor = System.Drawing.SystemColors.Window;
                            }
                        }
                        _alarmAutomaticChange = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Logger.LogException(_className, nameof(ShowAlarm), ex);
            }
        }
        #endregion
    }
}
