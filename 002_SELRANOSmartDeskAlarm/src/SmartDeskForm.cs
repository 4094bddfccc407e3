/*
 * Runs the main window of a desktop alarm client built on VideoOS.Platform. At construction it
 * reads and upgrades saved settings and wires event handlers. After the form is shown, a
 * background thread logs into the server tree, fills the camera list, restores previously shown
 * cameras and starts the alarm service. Incoming alarms are filtered, shown as camera viewers and
 * thumbnail previews, and either activated at once or queued. The user can switch between live and
 * playback, drive playback speed, talk through camera speakers, export alarm video, fire trigger
 * outputs and manage extra live windows persisted as XML in settings. A license response handler
 * can start a ten-minute countdown that ends the application.
 */
using SELRANO.Calbevia.UI.CustomControl;
using SELRANO.SmartDesk.Alarm.Logging;
using SELRANO.SmartDesk.Alarm.Util;
using SELRANO.SmartDesk.Alarm.Util.Exporter;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Media;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using SELRANO.SmartDesk.Alarm.Config;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Data;
using VideoOS.Platform.Live;
using VideoOS.Platform.Login;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.SDK.UI.LoginDialog;

namespace SELRANO.SmartDesk.Alarm {
    /// <summary>
    /// Main form. Many methods are reached from background threads (connect thread, alarm service
    /// events, thumbnail threads), so they use the InvokeRequired/Invoke pattern with a matching
    /// private delegate to re-run themselves on the UI thread before touching controls.
    /// </summary>
    public class SmartDeskForm : CustomForm {
        /// <summary>
        /// Last playback position. setPlaybackMode stores it in local time and
        /// PlaybackTimeChangedHandler updates it. addNewImageViewer reuses it for a viewer added
        /// during playback, and _BtnLive_Click reuses it when leaving playback.
        /// </summary>
        private DateTime playTime = DateTime.Now;
        /// <summary>
        /// Cleared by HideWindow and set by ShowWindow. New alarms check it to restart the
        /// auto-hide countdown, and showCameras checks it to bring the window back.
        /// </summary>
        private bool _isApplicationVisible = true;
        public static string _ProductName = "3fSmart Desk";
        public static string _ProductNameShort = "smartdesk";
        public static string _ProductItemNodeName = "smartdesklic";
        private Guid _ProductLicenseId = new Guid("00B9A9D2-E179-EEDD-A5F9-ED32E3A19FAA");
        /// <summary>
        /// Folder of the last finished or failed export. It is kept for the 7 s balloonTimer window
        /// so a click on the tray balloon can open it; otherwise it holds string.Empty.
        /// </summary>
        private string lastExportPath = "";
        /// <summary>
        /// Chooses the branch in setUpImageViewer: true shows playback headers and switches to
        /// ClientPlayback, false returns every viewer to live.
        /// </summary>
        private bool isPlaybackDateTimeSet;
        /// <summary>
        /// Created anew in setPlaybackMode only when playback was already running at a non-zero
        /// speed.
        /// </summary>
        private FQID _playbackControllerFQID;
        private PlaybackController _playbackController;

        /// <summary>
        /// Camera Item behind the selected viewer, read back from the viewer's Tag in
        /// updateImageViewerControlSelection. Audio, PTZ zoom and setOverlay use it.
        /// </summary>
        private Item _selectedItem;
        /// <summary>
        /// Newest viewer first, because addNewImageViewer inserts at index 0. This order is what
        /// SmartDeskForm_FormClosing writes to the LastCameras setting.
        /// </summary>
        private List<ImageViewerControl> _ImageViewerControlList;
        private ImageViewerControl _SelectedImageViewerControl;
        /// <summary>
        /// Camera object ids parsed from the LastCameras XML in readConfiguration and reopened by
        /// initializeConnection after login.
        /// </summary>
        private List<Guid> lastShownItems = new List<Guid>();

        /// <summary>
        /// Filled by readConfiguration or the login dialog. The password is held decrypted here and
        /// compared in that form in showConfiguration.
        /// </summary>
        private string serverUrl, user, currentWindowsUserName, password;
        /// <summary>
        /// 0 selects the "Basic" scheme for credentials; any other value selects "Negotiate".
        /// </summary>
        public int authentication;
        private AlarmListForm alarmListForm;
        private AlarmPreviewForm alarmPreviewForm;
        private bool showAlarmPreviewOnHover = true;
        private bool newestOnTop = true;
        /// <summary>
        /// Each entry is object[] { AlarmLine, List&lt;Item&gt; of cameras }. It is used only when
        /// newestOnTop is false; entry 0 is the alarm whose cameras are on screen.
        /// </summary>
        private List<object[]> alarmQueue = new List<object[]>();
        /// <summary>
        /// Most recent license response. sendLicenseRequest passes it to UpdateRequired to decide
        /// whether a new request is sent.
        /// </summary>
        private SELRANO.SmartDesk.Alarm.Util.SmartDeskMessaging.RegistrationData licenseRegistrationData;
        private List<FixedLiveForm> fixedLiveFormsList = new List<FixedLiveForm>();
        /// <summary>
        /// These three flags come from the server-side configuration for UserName and decide which
        /// new alarms SmartDeskForm_NewAlarmEvent accepts.
        /// </summary>
        private bool getAlarmsAssignedToMe;
        private bool getAlarmsAssignedToAll;
        private bool getAllAlarms = true;

        /// <summary>
        /// Registration handle from RegisterReceiver. null means the time receiver is not
        /// registered, which keeps register/unregister idempotent.
        /// </summary>
        private object _playbackTimeReceiver = null;
        /// <summary>
        /// Falls back to the desktop folder when the setting is empty.
        /// </summary>
        private string _ExportPath;

        /// <summary>
        /// Alarm whose cameras are currently shown. It drives the trigger button tooltip and is
        /// cleared when that alarm's status changes.
        /// </summary>
        private VideoOS.Platform.Proxy.Alarm.AlarmLine _currentlyActiveAlarmLine;
        /// <summary>
        /// Set on right-click by _alarmLine_onItemRightClicked and reset to null at the end of
        /// every context menu click.
        /// </summary>
        private VideoOS.Platform.Proxy.Alarm.AlarmLine _selectedAlarmLineOfContextMenu_AlarmPreview;
        /// <summary>
        /// True when the right-click came from the alarm list form. It decides which form owns the
        /// output assignment dialog.
        /// </summary>
        private bool _ContextMenuCommandFromAlarmList = false;
        private ToolTip _EventTriggerToolTip;
        /// <summary>
        /// One-shot 7000 ms timer that clears lastExportPath, limiting how long a balloon click
        /// still opens the export folder.
        /// </summary>
        private System.Windows.Forms.Timer balloonTimer;

        /// <summary>
        /// Both values are milliseconds, computed as configured seconds times 1000 in
        /// initializeApplicationTimers.
        /// </summary>
        private int timeToAutoHide;
        private int timeToBackLive;
        private bool minimizeWhenAllClosed;
        private bool _AllowPlayback;
        /// <summary>
        /// setUpImageViewer maps this to player diagnostic level 3 when true and 0 when false.
        /// </summary>
        private bool showDiagnoseOverlay;

        /// <summary>
        /// Built at login and extended per server URI by AddUriToCache.
        /// </summary>
        private System.Net.CredentialCache _credentialCache;
        /// <summary>
        /// Backing field for DigitalZoomEnabled. When false, the mouse wheel over a viewer sends
        /// PTZ zoom commands instead.
        /// </summary>
        private bool digitalZoomEnabled = true;
        /// <summary>
        /// Combined with isPlaybackOverlay in setOverlay; either one being true draws the overlay.
        /// </summary>
        private bool isOverlayDrawn;

        public AlarmListForm AlarmListForm {
            get { return alarmListForm; }
        }

        public AlarmPreviewForm AlarmPreviewForm {
            get { return alarmPreviewForm; }
        }

        /// <summary>
        /// Falls back to the Windows account name when no user name is configured. For example,
        /// Username "" returns Environment.UserName. The result keys the server-side configuration
        /// and the alarm assignment match.
        /// </summary>
        public string UserName {
            get {
                string userName = user;
                if (user.Equals(string.Empty)) {
                    userName = Environment.UserName;
                }
                return userName;
            }
        }


        /// <summary>
        /// Ordering matters here: settings are upgraded first, InitializeComponent creates the
        /// controls the rest depends on, child forms get window handles, and readConfiguration
        /// places windows (or exits on a cancelled login) before the splash is positioned.
        /// Connecting is deferred to SmartDeskForm_Shown.
        /// </summary>
        public SmartDeskForm() {
            try {
                // Runs once after a settings upgrade: a freshly upgraded settings file has
                // IsUpdated false. It pulls the previous values, marks the upgrade done, encrypts
                // the carried-over password and deletes older settings folders.
                if (!SELRANO.SmartDesk.Alarm.Properties.Settings.Default.IsUpdated) {
                    SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Upgrade();
                    SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Save();
                    SELRANO.SmartDesk.Alarm.Properties.Settings.Default.IsUpdated = true;
                    SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Save();
                    // Encrypting here and clearing Conv prevents readConfiguration from encrypting
                    // the same value a second time.
                    string tmpPw = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Password;
                    SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Password =
                        SELRANO.SmartDesk.Alarm.Config.ConfigHelper.Encrypt(tmpPw);
                    SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Conv = false;
                    SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Save();
                    SELRANO.SmartDesk.Alarm.Config.ConfigHelper.DeleteOldSettings(Assembly.GetExecutingAssembly().GetName().Version);
                }
            }
            catch (Exception e) {
                //do nothing...
            }

            // Mouse moves anywhere in the application reach GlobalMouseHandler_MouseMovedEvent
            // through this message filter, which reveals the hidden tool panels.
            GlobalMouseHandler.MouseMovedEvent += GlobalMouseHandler_MouseMovedEvent;
            Application.AddMessageFilter(new GlobalMouseHandler());

            InitializeComponent();
            // Created in code rather than in the designer; it only limits how long lastExportPath
            // stays clickable.
            balloonTimer = new System.Windows.Forms.Timer();
            balloonTimer.Interval = 7000;
            balloonTimer.Tick += balloonTimer_Tick;

            _EventTriggerToolTip = new ToolTip();
            _EventTriggerToolTip.SetToolTip(_BtnTriggerEvent, "No event trigger defined...");
            // Each 1000 ms tick takes one second off the license countdown in timerTimer_Tick.
            _TimerLicense.Tick += timerTimer_Tick;
            _TimerLicense.Interval = 1000;

            // Reading Handle forces the window handle to exist now, so Invoke and BeginInvoke into
            // these forms from background threads work even before they are first shown.
            alarmListForm = new AlarmListForm(this);
            alarmListForm.Owner = this;
            IntPtr wndHandle1 = alarmListForm.Handle;

            // The preview form is owned by the alarm list form, not the main form, so ShowWindow's
            // loop over OwnedForms does not reach it directly.
            alarmPreviewForm = new AlarmPreviewForm();
            alarmPreviewForm.Owner = alarmListForm;
            IntPtr wndHandle2 = alarmPreviewForm.Handle;

            // May not return: without Autologin a cancelled login dialog calls
            // Environment.Exit(0).
            readConfiguration();

            // Positioned from this.Location, which readConfiguration has just restored, so the
            // splash appears over the main window.
            SplashScreen.ShowSplashScreen("Desk Edition", Assembly.GetExecutingAssembly().GetName().Version.ToString(), new Point(this.Location.X + 17, this.Location.Y + 95));
            SplashScreen.SetStatus("Reading configuration...");
            SplashScreen.SetStatus("Creating resources...");

            _BtnShowAlarmListTop.BringToFront();
            _BtnTopAlarmNext.BringToFront();
            _BtnTopAlarmPrev.BringToFront();
            _GrpPlayback.IsMaximized = false;

            _GrpAlarmPreview.IsMaximized = false;
            // Alarm service events arrive as sender objects: an Alarm for new alarms,
            // ChangedAlarmData for status changes, and registration data for license responses.
            AlarmServerService.Instance().AlarmStatusChangedEvent += SmartDeskForm_AlarmStatusChangedEvent;
            AlarmServerService.Instance().NewAlarmEvent += SmartDeskForm_NewAlarmEvent;
            AlarmServerService.Instance().LicenseMessageRequestReceived += SmartDeskForm_LicenseMessageReceived;
            AlarmServerService.Instance().LicenseMessageResponseReceived += SmartDeskForm_LicenseResponseReceived;
            // Watches playback commands (including the ones this form sends) to run or stop the
            // back-to-live timer.
            EnvironmentManager.Instance.RegisterReceiver(new MessageReceiver(PlaybackStatusChangedHandler), new MessageIdFilter("SmartClient.PlaybackCommand")); ;

            registerPlaybackReceiver();

            _ImageViewerControlList = new List<ImageViewerControl>();

            _PanelVideo.ControlRemoved += _PanelVideo_ControlRemoved;
            _PanelVideo.MicButtonClicked += _PanelVideo_MicButtonClicked;
            _PanelVideo.speakerButtonMouseDown += _PanelVideo_speakerButtonMouseDown;
            _PanelVideo.speakerButtonMouseUp += _PanelVideo_speakerButtonMouseUp;
            _PanelVideo.comboPresetSelectionChanged += _PanelVideo_comboPresetSelectionChanged;

            // Hover events from the inline preview list and from the alarm list form share
            // handlers; their sender is object[] { parent Form, AlarmLine }. Right-click senders
            // are object[] { bool fromAlarmList, AlarmLine }.
            _listAlarmPreview.onItemClicked += _listAlarmPreview_onItemClicked;
            _listAlarmPreview.onRightClicked += _alarmLine_onItemRightClicked;
            _listAlarmPreview.onCloseAlarmItemClicked += _listAlarmPreview_onCloseAlarmItemClicked;
            _listAlarmPreview.onKeepAlarmOpenItemClicked += _listAlarmPreview_onKeepAlarmOpenItemClicked;
            _listAlarmPreview.onMouseEnterPreviewPanel += _listAlarmPreview_onMouseEnterPreviewPanel;
            _listAlarmPreview.onMouseLeavePreviewPanel += _listAlarmPreview_onMouseLeavePreviewPanel;
            // The popup preview's close and keep buttons reuse the inline list's handlers, so both
            // paths remove the alarm the same way.
            alarmPreviewForm.onCloseAlarmItemClicked += _listAlarmPreview_onCloseAlarmItemClicked;
            alarmPreviewForm.onKeepAlarmOpenItemClicked += _listAlarmPreview_onKeepAlarmOpenItemClicked;

            alarmListForm.onMouseHoverAlarmItemPanel += _listAlarmPreview_onMouseEnterPreviewPanel;
            alarmListForm.onMouseLeaveItemPanel += _listAlarmPreview_onMouseLeavePreviewPanel;
            alarmListForm.onRightClicked += _alarmLine_onItemRightClicked;

            _GrpAlarmPreview.MouseLeave += _listAlarmPreview_onMouseLeavePreviewPanel;
            alarmPreviewForm.RequestToHide += alarmPreviewForm_RequestToHide;

            // Restored before SizeChanged is subscribed, so any size change caused by the restore
            // is not handled as a user resize and saved again.
            restoreAlarmPreviewHeight();
            _GrpAlarmPreview.SizeChanged += _GrpAlarmPreview_SizeChanged;
            _NotifySmartDeskAlarm.BalloonTipClicked += _NotifySmartDeskAlarm_BalloonTipClicked;

            this.Load += new EventHandler(SmartDeskForm_Load);
        }

        /// <summary>
        /// Writes the decoding mode into the SDK environment options and logs it. "Off" is used
        /// whenever hardware acceleration is disabled in settings.
        /// </summary>
        internal void UpdateHardwareAccelerationMode() {
            if (!SELRANO.SmartDesk.Alarm.Properties.Settings.Default.UseHardwareAcceleration) {
                EnvironmentManager.Instance.EnvironmentOptions["HardwareDecodingMode"] = "Off";
                Logging.Logging.getLoggingInstance(true).printOut("Hardware Decoding Mode: Off", false);
            }
            else {
                EnvironmentManager.Instance.EnvironmentOptions["HardwareDecodingMode"] = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.HardwareAccelerationMode;
                Logging.Logging.getLoggingInstance(true).printOut("Hardware Decoding Mode: " + SELRANO.SmartDesk.Alarm.Properties.Settings.Default.HardwareAccelerationMode, false);
            }
        }

        /// <summary>
        /// Firing the options-changed event after the write makes the change reach existing
        /// players, not only ones created later.
        /// </summary>
        internal void UpdateDiagnoseLevel(int diagnoseLevel) {
            EnvironmentManager.Instance.EnvironmentOptions["PlayerDiagnosticLevel"] = diagnoseLevel.ToString();
            EnvironmentManager.Instance.FireEnvironmentOptionsChangedEvent();
        }

        private void SmartDeskForm_Load(object sender, EventArgs e) {
        }

        /// <summary>
        /// The connection runs on its own thread so the splash can keep updating. connect marshals
        /// every UI step back through Invoke.
        /// </summary>
        private void SmartDeskForm_Shown(object sender, EventArgs e) {
            this.SendToBack();
            SplashScreen.SetStatus("Trying to connect...");
            Thread conThread = new Thread(connect);
            conThread.Start();
        }

        /// <summary>
        /// Registers only when no registration is held, so repeated calls cannot create duplicate
        /// receivers.
        /// </summary>
        private void registerPlaybackReceiver() {
            if (null == _playbackTimeReceiver)
            {
                _playbackTimeReceiver = EnvironmentManager.Instance.RegisterReceiver(new MessageReceiver(PlaybackTimeChangedHandler), new MessageIdFilter("SmartClient.PlaybackCurrentTimeIndication"));
            }
        }

        private void unregisterPlaybackReceiver() {
            if (null != _playbackTimeReceiver)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_playbackTimeReceiver);
                _playbackTimeReceiver = null;
            }
        }

        /// <summary>
        /// Window geometry is saved only when UseLastPosition is set. Maximized stores WindowState
        /// 1 and keeps the previous normal size and location. Normal stores size, location and
        /// state 0. Minimized stores nothing. Shown cameras are always saved as XML, and the
        /// settings are saved in every case.
        /// </summary>
        private void SmartDeskForm_FormClosing(object sender, FormClosingEventArgs e) {

            if (Properties.Settings.Default.UseLastPosition) {
                if (this.WindowState == FormWindowState.Maximized) {
                    Properties.Settings.Default.WindowState = 1;
                }
                else if (this.WindowState == FormWindowState.Normal) {
                    Properties.Settings.Default.Size = this.Size;
                    Properties.Settings.Default.Location = this.Location;
                    Properties.Settings.Default.WindowState = 0;
                }

                // Child form geometry is saved only once SizeInitialized is set, meaning the form
                // has been placed at least once, so an unplaced form does not overwrite the stored
                // values.
                if (alarmListForm.SizeInitialized) {
                    Properties.Settings.Default.SizeAlarmList = alarmListForm.Size;
                    Properties.Settings.Default.LocationListForm = alarmListForm.Location;
                }

                if (alarmPreviewForm.SizeInitialized) {
                    Properties.Settings.Default.LocationAlarmPreviewForm = alarmPreviewForm.Location;
                    Properties.Settings.Default.SizeAlarmPreview = alarmPreviewForm.Size;
                }
            }

            try {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("<showncameras>");
                foreach (ImageViewerControl cv in _ImageViewerControlList) {
                    // Produces lines like <camera id="{guid}"/> in _ImageViewerControlList order.
                    // readConfiguration parses the same element and attribute names.
                    sb.AppendLine("<camera id=\"" + cv.CameraFQID.ObjectId.ToString() + "\"/>");
                }
                sb.AppendLine("</showncameras>");
                Properties.Settings.Default.LastCameras = sb.ToString();
            }
            catch (Exception eCam) { }
            Properties.Settings.Default.Save();
        }

        delegate void startCloseTimerDelegate();

        /// <summary>
        /// Starts the 1 s license countdown. Setting Enabled as well keeps the flag true, which the
        /// response handler uses to avoid restarting the countdown.
        /// </summary>
        private void startCloseTimer() {
            if (InvokeRequired) {
                startCloseTimerDelegate d = new startCloseTimerDelegate(startCloseTimer);
                Invoke(d, new object[] { });
                return;
            }

            _TimerLicense.Start();
            _TimerLicense.Enabled = true;
        }

        delegate void stopCloseTimerDelegate();

        /// <summary>
        /// Stops the countdown, restores the full 600000 ms and resets the title. An Invoke that
        /// throws, for example while the form is closing, is ignored.
        /// </summary>
        private void stopCloseTimer() {
            if (InvokeRequired) {
                try {
                    stopCloseTimerDelegate d = new stopCloseTimerDelegate(stopCloseTimer);
                    Invoke(d, new object[] { });
                }
                catch (Exception e) { }
                return;
            }

            _TimerLicense.Stop();
            timerTicker = 600000;
            this.SetTitleText = "Smart Alarm - Desk Edition";
        }

        /// <summary>
        /// Milliseconds left before exit. 600000 is ten minutes; each tick subtracts 1000.
        /// </summary>
        int timerTicker = 600000;

        /// <summary>
        /// Shows the remainder as mm:ss in the title. After the first tick, 599000 ms displays as
        /// 09:59.
        /// </summary>
        private void timerTimer_Tick(object sender, EventArgs e) {
            timerTicker -= 1000;
            {
                TimeSpan remainTime = new TimeSpan(0, 0, 0, 0, timerTicker);
                this.SetTitleText = "Smart Alarm - Desk Edition - CLOSING in " + remainTime.Minutes.ToString("D2") + ":" + remainTime.Seconds.ToString("D2");
            }
            // Strictly below zero: from 600000 the 600th tick reaches 0 and displays 00:00, and
            // only the 601st tick (-1000) exits, about 601 s after start.
            if (timerTicker < 0) {
                Application.Exit();
            }
        }

        /// <summary>
        /// A license request from the server is answered by sendLicenseRequest.
        /// </summary>
        private void SmartDeskForm_LicenseMessageReceived(object sender, EventArgs e) {
            sendLicenseRequest();
        }

        delegate void sendLicenseRequestDelegate();

        /// <summary>
        /// Sends only when UpdateRequired reports that the held registration data needs refreshing.
        /// UserName identifies this client.
        /// </summary>
        private void sendLicenseRequest() {
            if (SELRANO.SmartDesk.Alarm.Util.SmartDeskMessaging.UpdateRequired(licenseRegistrationData)) {
                SmartDeskMessaging.sendRequestResponse(UserName);
            }
        }

        /// <summary>
        /// The sender is either registration data or, when that cast gives null, an object whose
        /// text names the unreachable server. A registered result stops any countdown. An
        /// unregistered result or a failure starts one, but only if it is not already running, so
        /// the warning balloon is not repeated.
        /// </summary>
        private void SmartDeskForm_LicenseResponseReceived(object sender, EventArgs e) {
            licenseRegistrationData = sender as SELRANO.SmartDesk.Alarm.Util.SmartDeskMessaging.RegistrationData;
            if (licenseRegistrationData != null) {
                if (!licenseRegistrationData.IsRegistred) {
                    if (!_TimerLicense.Enabled) {
                        string tooltiptitle = "Smart Alarm - Desk Edition licenses:";
                        string toolTip =
                            licenseRegistrationData.Reason +
                            "\n\nSmart Alarm Desk will close automatically within the next " +
                            new TimeSpan(0, 0, 0, 0, timerTicker).Minutes.ToString() +
                            " minutes when the issue persist.\n";
                        // The balloon's timeout argument is 60000 ms.
                        _NotifySmartDeskAlarm.ShowBalloonTip(60000, tooltiptitle, toolTip, ToolTipIcon.Warning);
                        startCloseTimer();

                    }
                }
                else {
                    stopCloseTimer();
                    return;
                }
            }
            else if (!_TimerLicense.Enabled) {
                string tooltiptitle = "Smart Alarm - Desk Edition connection:";
                string toolTip = "Could not establish Message Communication to " + sender + ". Please check if Server is running and the Firewall rules!" +
                    "\n\nSmart Alarm Desk will close automatically within the next " +
                    new TimeSpan(0, 0, 0, 0, timerTicker).Minutes.ToString() +
                    " minutes when the issue persist.\n";
                _NotifySmartDeskAlarm.ShowBalloonTip(60000, tooltiptitle, toolTip, ToolTipIcon.Warning);
                startCloseTimer();
            }
        }




        /// <summary>
        /// Runs on the thread from SmartDeskForm_Shown. On login success it loads cameras and
        /// alarms, closes the splash, starts timers, positions the cursor, then hides or raises the
        /// window and opens saved live windows. On failure it closes the splash and opens the
        /// configuration dialog.
        /// </summary>
        private void connect() {
            Logging.Logging.getLoggingInstance(true).printOut("Do try connect!", false);
            if(LoginToMultiSiteCalbeviaServer()) {
                ///Boot Up
                initializeConnection();

                SplashScreen.SetStatus("System started and ready...");
                SplashScreen.CloseForm();

                initializeApplicationTimers();
                // MouseStartPosition 1 puts the cursor at the screen origin and 2 at the top right
                // of the primary working area. Any other value leaves the cursor where it is.
                if (SELRANO.SmartDesk.Alarm.Properties.Settings.Default.MouseStartPosition == 1) {
                    Cursor.Position = new Point(0, 0);
                }
                else if (SELRANO.SmartDesk.Alarm.Properties.Settings.Default.MouseStartPosition == 2) {
                    Cursor.Position = new Point(Screen.PrimaryScreen.WorkingArea.Width, 0);
                }

                if (SELRANO.SmartDesk.Alarm.Properties.Settings.Default.StartMinimized) {
                    // A 200 ms pause on this background thread before hiding.
                    Thread.Sleep(200);
                    HideWindowoAfterStartup();
                }
                else {
                    this.setOnTop();
                }
                loadLiveForms();
            }
            else {
                SplashScreen.SetStatus("Connection to  " + serverUrl + " failed!");
                SplashScreen.CloseForm();
                showConfiguration();
            }
        }

        delegate void setTopMostDelegate();

        /// <summary>
        /// Reconnects every viewer after a 200 ms pause, then raises the form and makes it topmost.
        /// </summary>
        private void setOnTop() {
            if (InvokeRequired) {
                setTopMostDelegate d = new setTopMostDelegate(setOnTop);
                Invoke(d, new object[] { });
                return;
            }

            foreach (ImageViewerControl cv in _ImageViewerControlList) {
                cv.Disconnect();
            }
            Thread.Sleep(200);
            foreach (ImageViewerControl cv in _ImageViewerControlList) {
                cv.Connect();
            }

            this.BringToFront();
            this.TopMost = true;
        }

        private object BaseEventHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source) {
            if (null != message.Data) {
                string s = message.Data.ToString();
            }
            return null;
        }

        delegate void initializeConnectionDelegate();

        /// <summary>
        /// Fills the camera combo first because the last-shown cameras are looked up among its
        /// items. The alarm filter flags are read before AlarmServerService starts, so the first
        /// alarms are filtered with current values. The form is enabled here because the designer
        /// creates it disabled.
        /// </summary>
        private void initializeConnection() {
            if(InvokeRequired) {
                initializeConnectionDelegate d = new initializeConnectionDelegate(initializeConnection);
                Invoke(d, new object[] { });
                return;
            }

            SplashScreen.SetStatus("Loading camera list...");
            loadComboBox();

            SplashScreen.SetStatus("Loading Audio components...");
            loadAudioDialog();

            SplashScreen.SetStatus("Initializing Event Server connection...");
            getAllAlarms = SELRANO.SmartDesk.Alarm.Config.ServerSideConfigurationHive.Instance(UserName).GetAllAlarms;
            getAlarmsAssignedToMe = SELRANO.SmartDesk.Alarm.Config.ServerSideConfigurationHive.Instance(UserName).GetAlarmsAssignedToMe;
            getAlarmsAssignedToAll = SELRANO.SmartDesk.Alarm.Config.ServerSideConfigurationHive.Instance(UserName).GetAlarmsAssignedToAll;

            AlarmServerService.Instance().Start();
            alarmListForm.initializeAlarmList();
            _selectedItem = null;
            SplashScreen.SetStatus("Connecting to last selected Camera...");
            this.Enabled = true;
            // Each saved id is matched by ObjectId string against the combo items; the first match
            // gets a viewer. Each viewer is inserted at the front of _ImageViewerControlList, so
            // after restoring the list runs in the opposite order to the saved XML. _selectedItem
            // ends as the last camera matched.
            if (lastShownItems.Count > 0) {
                foreach (Guid lastCameraId in lastShownItems) {
                    foreach (Item camItem in _camerasComboBox.Items) {
                        if (camItem.FQID.ObjectId.ToString().Equals(lastCameraId.ToString())) {
                            _selectedItem = camItem;
                            addNewImageViewer(camItem);
                            break;
                        }
                    }
                }
            }
            // When no saved camera was found, selecting the first combo item raises
            // SelectedIndexChanged, and _camerasComboBox_SelectedIndexChanged opens a viewer for
            // it.
            if (null == _selectedItem) {
                if (_camerasComboBox.Items.Count > 0) {
                    SplashScreen.SetStatus("Not found... Connecting to first Camera in list...");
                    _selectedItem = (Item)_camerasComboBox.Items[0];
                    _camerasComboBox.SelectedItem = _selectedItem;
                }
            }
        }

        /// <summary>
        /// Cameras are sorted by Name with string.CompareTo before being added. The combo holds
        /// Item objects, which initializeConnection and the selection handler cast back.
        /// </summary>
        private void loadComboBox() {
            _camerasComboBox.Items.Clear();
            List<Item> cameras = getAllCamerasFromCurrentServers();
            cameras.Sort((x, y) => x.Name.CompareTo(y.Name));
            foreach (Item camItem in cameras) {
                _camerasComboBox.Items.Add(camItem);
            }
        }

        private void readConfiguration() {
            serverUrl = Properties.Settings.Default.ServerUrl;
            if (!serverUrl.StartsWith("http")) {
                serverUrl = "http://" + serverUrl;
            }

            if (Properties.Settings.Default.Conv) {
                password = SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Password;
                SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Password =
                    SELRANO.SmartDesk.Alarm.Config.ConfigHelper.Encrypt(password);
                SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Conv = false;
                SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Save();
            }

            user = Properties.Settings.Default.Username;
            password = SELRANO.SmartDesk.Alarm.Config.ConfigHelper.Decrypt(Properties.Settings.Default.Password);
            authentication = Properties.Settings.Default.Authentication;
            _ExportPath = Properties.Settings.Default.ExportPath;
            showAlarmPreviewOnHover = Properties.Settings.Default.ShowAlarmPreviewOnHover;
            minimizeWhenAllClosed = Properties.Settings.Default.MinimizeWhenAllAlarmClosed;
            newestOnTop = Properties.Settings.Default.NewestAlarmOnTop;
            _AllowPlayback = Properties.Settings.Default.AllowPlayback;
            // An empty export path falls back to the user's desktop folder.
            if (_ExportPath.Equals(string.Empty)) {
                _ExportPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            }
            try {
                this.Size = Properties.Settings.Default.Size;
                Point lastAppPosition = Properties.Settings.Default.Location;
                // A saved location on no screen puts the window at the bottom right of the primary
                // screen. For example, a 1920x1080 screen and a 450x500 form give (1920-450-5,
                // 1080-500-40) = (1465, 540).
                if (!locationIsOnAScreen(lastAppPosition)) {
                    this.Location = new Point(Screen.PrimaryScreen.Bounds.Right - this.Width - 5, Screen.PrimaryScreen.Bounds.Bottom - this.Height - 40);
                }
                else {
                    this.Location = lastAppPosition;
                }
                if (Properties.Settings.Default.WindowState == 1) {
                    this.WindowState = FormWindowState.Maximized;
                }
               
                // Child form sizes are always restored, but a location is applied only when it
                // lies on a screen. Setting SizeInitialized then stops the default placement code
                // in _ShowHideAlarmList_Clicked and addAlarmToPreviewWindow from moving them.
                Point alListPosition = Properties.Settings.Default.LocationListForm;
                alarmListForm.Size = Properties.Settings.Default.SizeAlarmList;
                if (locationIsOnAScreen(alListPosition)) {
                    alarmListForm.Location = alListPosition;
                    alarmListForm.SizeInitialized = true;
                }

                Point apPosition = Properties.Settings.Default.LocationAlarmPreviewForm;
                alarmPreviewForm.Size = Properties.Settings.Default.SizeAlarmPreview;
                if (locationIsOnAScreen(apPosition)) {
                    alarmPreviewForm.Location = apPosition;
                    alarmPreviewForm.SizeInitialized = true;
                }

                // Parses the LastCameras XML written at close. Text that is not valid XML, or a
                // bad id, throws and is ignored, leaving lastShownItems with whatever ids were
                // added before the failure.
                try {
                    string confIDs = Properties.Settings.Default.LastCameras;
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.LoadXml(confIDs);
                    XmlNode cams = xmldoc.SelectSingleNode("showncameras");
                    XmlNodeList camList = cams.SelectNodes("camera");
                    foreach (XmlNode cam in camList) {
                        lastShownItems.Add(Guid.Parse(cam.Attributes["id"].InnerText));
                    }
                }
                catch (Exception e2) { }
            }
            catch (Exception e) {
                Logging.Logging.getLoggingInstance(true).printOut(e.Message, false);
            }

            // Without Autologin the configuration form serves as a login dialog. On OK the
            // password comes from the dialog in plain form, not from the encrypted setting; on
            // cancel the process exits with code 0.
            if (!SELRANO.SmartDesk.Alarm.Properties.Settings.Default.Autologin) {
                SELRANO.SmartDesk.Alarm.Config.ConfigurationForm cfg =
                    new SELRANO.SmartDesk.Alarm.Config.ConfigurationForm("Smart Alarm Desk Edition - Login");
                if (DialogResult.OK == cfg.ShowDialog(this)) {
                    serverUrl = Properties.Settings.Default.ServerUrl;
                    user = Properties.Settings.Default.Username;
                    authentication = Properties.Settings.Default.Authentication;
                    password = cfg.Password;
                }
                else {
                    Environment.Exit(0);
                }
            }
        }

        /// <summary>
        /// Tests one point against each screen's Bounds. Callers pass a window's top-left corner,
        /// so a window counts as on screen when that corner is.
        /// </summary>
        public bool locationIsOnAScreen(Point loc) {
            foreach (Screen scr in Screen.AllScreens) {
                if (scr.Bounds.Contains(loc)) {
                    return true;
                }
            }
            return false;
        }

        delegate void showConfigurationDelegate();

        /// <summary>
        /// Snapshots hardware acceleration settings before the dialog. On OK, any change to user,
        /// password, server, authentication or hardware decoding restarts the whole application,
        /// because these take effect only at login or SDK initialisation. Other settings are
        /// reloaded in place.
        /// </summary>
        private void showConfiguration() {
            if(InvokeRequired) {
                showConfigurationDelegate d = new showConfigurationDelegate(showConfiguration);
                Invoke(d, new object[] { });
                return;
            }

            bool HardwareAcceleration = Properties.Settings.Default.UseHardwareAcceleration;
            string HardwareAccelerationMode = Properties.Settings.Default.HardwareAccelerationMode;
               

            SELRANO.SmartDesk.Alarm.Config.ConfigurationForm cfg =
                new SELRANO.SmartDesk.Alarm.Config.ConfigurationForm("Smart Alarm Desk Edition - Configuration");
            if (DialogResult.OK == cfg.ShowDialog(this)) {
                // The dialog stores the password encrypted, so it is decrypted for comparison with
                // the decrypted field.
                string newPassword = SELRANO.SmartDesk.Alarm.Config.ConfigHelper.Decrypt(Properties.Settings.Default.Password);
                if (!user.Equals(Properties.Settings.Default.Username) ||
                    !password.Equals(newPassword) ||
                    !serverUrl.Replace("http://", "").Equals(Properties.Settings.Default.ServerUrl) ||
                    !authentication.Equals(Properties.Settings.Default.Authentication) ||
                    HardwareAcceleration != Properties.Settings.Default.UseHardwareAcceleration ||
                    HardwareAccelerationMode != Properties.Settings.Default.HardwareAccelerationMode
                    ) {
                    Application.Restart();
                }

                _ExportPath = Properties.Settings.Default.ExportPath;
                if (_ExportPath.Equals(string.Empty)) {
                    _ExportPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                }

                showAlarmPreviewOnHover = Properties.Settings.Default.ShowAlarmPreviewOnHover;
                minimizeWhenAllClosed = Properties.Settings.Default.MinimizeWhenAllAlarmClosed;
                newestOnTop = Properties.Settings.Default.NewestAlarmOnTop;

                getAllAlarms = SELRANO.SmartDesk.Alarm.Config.ServerSideConfigurationHive.Instance(UserName).GetAllAlarms;
                getAlarmsAssignedToMe = SELRANO.SmartDesk.Alarm.Config.ServerSideConfigurationHive.Instance(UserName).GetAlarmsAssignedToMe;
                getAlarmsAssignedToAll= SELRANO.SmartDesk.Alarm.Config.ServerSideConfigurationHive.Instance(UserName).GetAlarmsAssignedToAll;

                _AllowPlayback = Properties.Settings.Default.AllowPlayback;
                // Re-reads the auto-hide and auto-live durations, which the server-side
                // configuration may have changed.
                initializeApplicationTimers();
            }
        }

        delegate void hideAfterStartupDelegate();

        /// <summary>
        /// Marshals HideWindow to the UI thread for the connect thread.
        /// </summary>
        private void HideWindowoAfterStartup() {
            if (InvokeRequired) {
                hideAfterStartupDelegate d = new hideAfterStartupDelegate(HideWindowoAfterStartup);
                Invoke(d, new object[] { });
                return;
            }

            HideWindow();
        }

        /// <summary>
        /// Handlers are detached before being attached again, so calls at startup and after each
        /// configuration OK never stack duplicate Tick handlers. Configured seconds are multiplied
        /// by 1000: 30 becomes a 30000 ms interval. A value of 0 or less leaves the handler
        /// detached, so starting the timer then does nothing.
        /// </summary>
        private void initializeApplicationTimers() {
            _TimerAutoHide.Tick -= _hideAfterAlarmTimer_Tick;
            _TimerAutoLive.Tick -= _backToLiveTimer_Tick;
            /* Auto Hide DrariVel Content */
            timeToAutoHide = SELRANO.SmartDesk.Alarm.Config.ServerSideConfigurationHive.Instance(UserName).TimeToAutoHide * 1000;
            if (timeToAutoHide > 0) {
                _TimerAutoHide.Interval = timeToAutoHide;
                _TimerAutoHide.Tick += _hideAfterAlarmTimer_Tick;
            }
            /* Auto Back to Live Mode */
            timeToBackLive = SELRANO.SmartDesk.Alarm.Config.ServerSideConfigurationHive.Instance(UserName).TimeToAutoLive * 1000;
            if (timeToBackLive > 0) {
                _TimerAutoLive.Interval = timeToBackLive;
                _TimerAutoLive.Tick += _backToLiveTimer_Tick;
            }

            resetHidePanelsTimer();
        }

        delegate void resetHideAfterAlarmTimerDelegate();

        /// <summary>
        /// Stop followed by Start restarts the full interval from now.
        /// </summary>
        private void resetHideAfterAlarmTimer() {
            if (InvokeRequired) {
                resetHideAfterAlarmTimerDelegate d = new resetHideAfterAlarmTimerDelegate(resetHideAfterAlarmTimer);
                Invoke(d, new object[] { });
                return;
            }

            // This countdown starts only from here and from SmartDeskForm_NewAlarmEvent, and any
            // mouse move stops it in GlobalMouseHandler_MouseMovedEvent.
            _TimerAutoHide.Stop();
            _TimerAutoHide.Start();
        }

        delegate void resetBackToLiveTimerDelegate();

        /// <summary>
        /// Restarted by PlaybackStatusChangedHandler on PlayStop or Goto, so the return to live
        /// counts from the last time playback paused or jumped.
        /// </summary>
        private void resetBackToLiveTimer() {
            if (InvokeRequired) {
                resetBackToLiveTimerDelegate d = new resetBackToLiveTimerDelegate(resetBackToLiveTimer);
                Invoke(d, new object[] { });
                return;
            }
 
            _TimerAutoLive.Stop();
            _TimerAutoLive.Start();
        }

        /// <summary>
        /// One-shot use: the timer stops itself before hiding the window.
        /// </summary>
        private void _hideAfterAlarmTimer_Tick(object sender, EventArgs e) {
            _TimerAutoHide.Stop();
            this.HideWindow();
        }

        /// <summary>
        /// Leaves playback for live with the current time as playTime.
        /// </summary>
        private void _backToLiveTimer_Tick(object sender, EventArgs e) {
            _TimerAutoLive.Stop();
            setPlaybackMode(false, DateTime.Now);
        }

        /// <summary>
        /// The removed control's Tag is expected to be a List&lt;object&gt; with the viewer at
        /// index 0. When the selected viewer goes, the first remaining viewer (the newest) becomes
        /// selected, or none. The viewer is then disconnected, unsubscribed and closed.
        /// </summary>
        private void _PanelVideo_ControlRemoved(object sender, ControlEventArgs e) {
            List<object> controlData = (e.Control.Tag as List<object>);
            ImageViewerControl cv = controlData[0] as ImageViewerControl;
            _ImageViewerControlList.Remove(cv);
            if (_SelectedImageViewerControl == cv) {
                if (_ImageViewerControlList.Count > 0) {
                    _SelectedImageViewerControl = _ImageViewerControlList[0];
                }
                else {
                    _SelectedImageViewerControl = null;
                }
                updateImageViewerControlSelection();
            }
            cv.Disconnect();
            cv.ClickEvent -= _SelectedImageViewerControl_ClickEvent;
            cv.MouseWheel -= _imageViewerControl1_MouseWheel;

            cv.Close();
        }

        /// <summary>
        /// Creates a viewer for one camera, inserts it at the front of the list and makes it the
        /// selected one. It hands it to the video panel with buttons for a microphone, a speaker
        /// and presets when the camera has them. It connects the viewer and puts it into the
        /// current mode. The SDK client control is initialised on first use.
        /// </summary>
        private void addNewImageViewer(Item item) {
            lock (_PanelVideo) {
                _PanelVideo.SuspendLayout();

                if (!VideoOS.Platform.ClientControl.Instance.Initialized) {
                    VideoOS.Platform.ClientControl.Instance.Init();
                }

                _SelectedImageViewerControl = VideoOS.Platform.ClientControl.Instance.GenerateImageViewerControl();
                // Insertion at index 0 keeps the newest viewer first. _PanelVideo_ControlRemoved
                // and showCameras rely on this list staying in step with the panel's controls.
                _ImageViewerControlList.Insert(0, _SelectedImageViewerControl);
                _SelectedImageViewerControl.MaintainImageAspectRatio = true;
                _SelectedImageViewerControl.EnableVisibleLiveIndicator = false;
                _SelectedImageViewerControl.EnableVisibleTimeStamp = true;
                _SelectedImageViewerControl.EnableVisibleHeader = false;
                _SelectedImageViewerControl.EnableMousePtzEmbeddedHandler = true;
                _SelectedImageViewerControl.EnableScrollWheel = true;
                _SelectedImageViewerControl.EnableMouseControlledPtz = true;                
                _SelectedImageViewerControl.EnableDigitalZoom = true;
                _SelectedImageViewerControl.ClickEvent += _SelectedImageViewerControl_ClickEvent;
                _SelectedImageViewerControl.MouseWheel += _imageViewerControl1_MouseWheel;
                _SelectedImageViewerControl.CameraFQID = item.FQID;
                _SelectedImageViewerControl.AdaptiveStreaming = true;
                // The camera Item stored in Tag is read back by updateImageViewerControlSelection
                // and setUpImageViewer.
                _SelectedImageViewerControl.Tag = item;

                item.Properties["PTZ"].Equals("Yes");

                // Microphone and speaker presence come from the camera's related items; presets
                // come from its child items of Kind.Preset.
                bool hasMic = (null != getMicrophone(item));
                bool hasSpeaker = (null != getSpeaker(item));
                object[] presetItems =
                    (
                    getPTZPresetList(item).ToArray());

                _PanelVideo.AddControl((Control)_SelectedImageViewerControl, item.Name, hasMic, hasSpeaker, presetItems);

                _PanelVideo.ResumeLayout();

                // Initialize and Connect run after the viewer is placed in the panel and after
                // CameraFQID is set.
                _SelectedImageViewerControl.Selected = true;
                _SelectedImageViewerControl.UsingMulticast = false;
                _SelectedImageViewerControl.Initialize();
                updateImageViewerControlSelection();
                _SelectedImageViewerControl.Connect();

                // Keeps a new viewer in step with the mode: during playback it jumps to playTime,
                // otherwise it is set up for live.
                if (EnvironmentManager.Instance.Mode == Mode.ClientPlayback) {
                    setPlaybackMode(true, playTime);
                }
                else {
                    setUpImageViewer();
                }
            }
        }

        private void Instance_NewImageViewerControlEvent(VideoOS.Platform.Client.ImageViewerAddOn imageViewerAddOn) {

        }

        /// <summary>
        /// Clicking a viewer makes it the selected one, which also switches audio sources and the
        /// zoom mode.
        /// </summary>
        private void _SelectedImageViewerControl_ClickEvent(object sender, EventArgs e) {
            _SelectedImageViewerControl = (sender as ImageViewerControl);
            updateImageViewerControlSelection();
        }

        /// <summary>
        /// Drops the border from every viewer and gives only the selected one a single border. With
        /// a selection, _selectedItem follows it, audio is re-bound, and digital zoom is on only
        /// when the camera has no presets: a camera with three presets gets false, so the wheel
        /// drives PTZ zoom. Without a selection, _selectedItem is cleared and audio is
        /// disconnected.
        /// </summary>
        private void updateImageViewerControlSelection() {
            foreach (ImageViewerControl cv in _ImageViewerControlList) {
                cv.BorderStyle = BorderStyle.None;
            }
            if(null != _SelectedImageViewerControl) {
                _SelectedImageViewerControl.BorderStyle = BorderStyle.FixedSingle;
                _selectedItem = _SelectedImageViewerControl.Tag as Item;
                _SelectedImageViewerControl.Selected = true;
                _SelectedImageViewerControl.Focus();
                updateAudioSources();
                DigitalZoomEnabled = getPTZPresetList(_selectedItem).Count == 0;
            }
            else {
                _selectedItem = null;
                this.updateAudioSources();

            }
        }

        /// <summary>
        /// Each combo selection adds another viewer; it does not replace the current one.
        /// </summary>
        private void _camerasComboBox_SelectedIndexChanged(object sender, EventArgs e) {
            addNewImageViewer((Item)_camerasComboBox.SelectedItem);
        }

        /// <summary>
        /// Accepts an alarm when it is unassigned and unassigned alarms are wanted, when AssignedTo
        /// contains UserName as a substring and own alarms are wanted, or whenever getAllAlarms is
        /// set. For an accepted alarm it waits for its list line, gathers its cameras, plays a
        /// sound and updates the alarm list. It then shows or queues the cameras and builds a
        /// thumbnail on another thread.
        /// </summary>
        private void SmartDeskForm_NewAlarmEvent(object sender, EventArgs e) {
            VideoOS.Platform.Proxy.Alarm.AlarmLine alarmLine;

            bool name = false;
            VideoOS.Platform.Data.Alarm alarm = sender as VideoOS.Platform.Data.Alarm;
            if (alarm.AssignedTo.Equals(string.Empty) && getAlarmsAssignedToAll)
                name = true;
            else if (alarm.AssignedTo.Contains(UserName) && getAlarmsAssignedToMe)
                name = true;

            if (name || getAllAlarms) {
                alarmLine = null;
                int iter = 0;
                // The alarm line may not be in the watcher yet when the event arrives, so it is
                // polled every 500 ms up to 100 times, blocking this thread for at most 50 s. If
                // none appears, the alarm is dropped here.
                while (null == alarmLine && iter < 100) {
                    alarmLine = AlarmListUpdateWatcher.Instance().getAlarmLineOf(alarm.EventHeader.ID);
                    if (null == alarmLine) {
                        Thread.Sleep(500);
                        iter++;
                    }
                }

                if (null != alarmLine) {
                    // The alarm line's own camera comes first. Referenced cameras are appended
                    // once each, with duplicates detected by ItemListContainsItem.
                    Guid alarmCameraId = alarmLine.CameraId;
                    List<Item> toShow = new List<Item>();
                    Item alarmCameraItem = getItemOfKindCamera(alarmCameraId);
                    if (null != alarmCameraItem) {
                        toShow.Add(alarmCameraItem);
                    }
                    ReferenceList rList = alarm.ReferenceList;
                    if (null != rList) {
                        foreach (VideoOS.Platform.Data.Reference itRef in rList) {
                            if (itRef.FQID.Kind == Kind.Camera) {
                                Item checkItem = VideoOS.Platform.Configuration.Instance.GetItem(itRef.FQID.ObjectId, Kind.Camera);
                                if (!ItemListContainsItem(toShow, checkItem)) {
                                    toShow.Add(checkItem);
                                }
                            }
                        }
                    }
                    SystemSounds.Asterisk.Play();

                    // While hidden, the auto-hide countdown is restarted. showCameras will bring
                    // the window back, and the countdown later hides it again.
                    if (!_isApplicationVisible) {
                        this.resetHideAfterAlarmTimer();
                    }

                    alarmListForm.updateAlarmList(alarmLine, true);
                    // newestOnTop true shows every new alarm at once. False queues it, so the
                    // cameras change only when the queue was empty.
                    if (!newestOnTop) {
                        AddAlarmToQueue(alarmLine, toShow);
                    }
                    else {
                        ActivateAlarmObject(alarmLine, toShow);
                    }

                    // Fetching a thumbnail can take several seconds of retries, so it runs on its
                    // own thread.
                    Thread threadAddAlarmToPreviewControl = new Thread(delegate() {
                        addAlarmToPreviewControl(alarmLine, alarm);
                    });
                    threadAddAlarmToPreviewControl.Start();
                }
            }
        }

        /// <summary>
        /// A count of 1 after adding means the queue was empty, so this alarm becomes active
        /// immediately. Later alarms wait until doUpdateAlarmStatusChanged removes the active one.
        /// </summary>
        private void AddAlarmToQueue(VideoOS.Platform.Proxy.Alarm.AlarmLine alarmLine, List<Item> toShow) {
            alarmQueue.Add(new object[] { alarmLine, toShow });
            if (alarmQueue.Count == 1) {
                ActivateAlarmObject(alarmLine, toShow);
            }
        }

        /// <summary>
        /// Removes the first entry whose AlarmLine.LocalId matches; an alarm that is not queued
        /// leaves the queue unchanged.
        /// </summary>
        private void removeFromAlarmQueue(VideoOS.Platform.Proxy.Alarm.AlarmLine alarmLine) {
            object[] toRemove = null;
            foreach (object[] param in alarmQueue) {
                if ((param[0] as VideoOS.Platform.Proxy.Alarm.AlarmLine).LocalId == alarmLine.LocalId) {
                    toRemove = param;
                    break;
                }
            }
            if (null != toRemove) {
                alarmQueue.Remove(toRemove);
            }
        }

        /// <summary>
        /// Shows the cameras first, then records the alarm as active so the trigger button tooltip
        /// can name its trigger.
        /// </summary>
        private void ActivateAlarmObject(VideoOS.Platform.Proxy.Alarm.AlarmLine alarmLine, List<Item> toShow) {
            showCameras(toShow);
            _currentlyActiveAlarmLine = alarmLine;
            updateEventTriggerButton();
        }

        /// <summary>
        /// Used for clicks and prev/next navigation: gathers the alarm's camera plus referenced
        /// cameras, makes it the active alarm, shows those cameras and starts playback at the alarm
        /// timestamp. Any exception stops the sequence silently at whatever step it had reached.
        /// </summary>
        public void PlaybackAlarm(VideoOS.Platform.Proxy.Alarm.AlarmLine alarmLine) {
            try {
                List<Item> toShow = new List<Item>();

                DateTime alarmTime = DateTime.Now;

                Item alarmCameraItem = getItemOfKindCamera(alarmLine.CameraId);
                alarmTime = alarmLine.Timestamp;
                if (null != alarmCameraItem) {
                    toShow.Add(alarmCameraItem);
                }
                ReferenceList rList = AlarmListUpdateWatcher.Instance().getAlarm(alarmLine.Id).ReferenceList;
                if (null != rList) {
                    foreach (VideoOS.Platform.Data.Reference itRef in rList) {
                        if (itRef.FQID.Kind == Kind.Camera) {
                            Item checkItem = VideoOS.Platform.Configuration.Instance.GetItem(itRef.FQID.ObjectId, Kind.Camera);
                            if (!ItemListContainsItem(toShow, checkItem)) {
                                toShow.Add(checkItem);
                            }
                        }
                    }
                }

                _currentlyActiveAlarmLine = alarmLine;
                updateEventTriggerButton();
                showCameras(toShow);
                setPlaybackMode(true, alarmTime);
            }
            catch (Exception e) {
            }
        }

        /// <summary>
        /// The sender carries the change; a failed cast gives null, which
        /// doUpdateAlarmStatusChanged ignores.
        /// </summary>
        private void SmartDeskForm_AlarmStatusChangedEvent(object sender, EventArgs e) {
            try {
                ChangedAlarmData alarmData = sender as ChangedAlarmData;
                doUpdateAlarmStatusChanged(alarmData);
            }
            catch (Exception eEvent) { };
        }

        delegate void doUpdateAlarmStatusChangedDelegate(ChangedAlarmData alarmData);

        /// <summary>
        /// Handles only "SingleAlarm" changes. It polls for the alarm line like the new-alarm path,
        /// but after Invoke this runs on the UI thread, so the sleeps block the UI for up to 50 s.
        /// The alarm list is refreshed, the queue and active alarm are updated, and the preview
        /// panel is removed when State is not 1.
        /// </summary>
        private void doUpdateAlarmStatusChanged(ChangedAlarmData alarmData) {
            if (InvokeRequired) {
                doUpdateAlarmStatusChangedDelegate d = new doUpdateAlarmStatusChangedDelegate(doUpdateAlarmStatusChanged);
                Invoke(d, new object[] { alarmData });
                return;
            }

            try {
                if ((null != alarmData) && alarmData.ChangeHint.Equals("SingleAlarm")) {
                    VideoOS.Platform.Proxy.Alarm.AlarmLine alarmLine = null;
                    int iterator = 0;
                    while (null == alarmLine && iterator < 100) {
                        alarmLine = AlarmListUpdateWatcher.Instance().getAlarmLineOf(alarmData.AlarmId);
                        if (null == alarmLine) {
                            Thread.Sleep(500);
                            iterator++;
                        }
                    }
                    
                    if (null != alarmLine) {
                        alarmListForm.updateAlarmList(alarmLine, false);

                        if (!newestOnTop) {
                            removeFromAlarmQueue(alarmLine);
                        }

                        // When the changed alarm is the one on screen it stops being active. In
                        // queue mode the next queued alarm, already moved to the head by
                        // removeFromAlarmQueue, becomes active.
                        if (null != _currentlyActiveAlarmLine &&
                            alarmLine.LocalId == _currentlyActiveAlarmLine.LocalId) {
                            _currentlyActiveAlarmLine = null;
                            updateEventTriggerButton();
                            if (!newestOnTop) {
                                if (alarmQueue.Count > 0) {
                                    ActivateAlarmObject(alarmQueue[0][0] as VideoOS.Platform.Proxy.Alarm.AlarmLine, alarmQueue[0][1] as List<Item>);
                                }
                            }
                        }
                        // Only lines with State other than 1 lose their preview panel; the loop
                        // stops at the first panel whose Tag has the same LocalId.
                        if (!(alarmLine.State == 1)) {
                            foreach (Panel pan in _listAlarmPreview.PanelList) {
                                if ((pan.Tag as VideoOS.Platform.Proxy.Alarm.AlarmLine).LocalId == alarmLine.LocalId) {
                                    try {
                                        VideoOS.Platform.Proxy.Alarm.AlarmLine checkLine =
                                            (pan.Tag as VideoOS.Platform.Proxy.Alarm.AlarmLine);
                                        if (null != checkLine) {
                                            _listAlarmPreview.RemoveAlarm(checkLine);
                                            updateListAlarmPreviewAfterRemove(checkLine);
                                        }
                                        break;
                                    }
                                    catch (Exception e) {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e) {
            }
        }

        /// <summary>
        /// Toggles the alarm list. On first show it is placed left of the main form with bottoms
        /// aligned. If that top-left point is outside the working area, it goes to the left edge 45
        /// px above the bottom. For example, a main form at (100, 300) with height 500 and a
        /// 400x300 list gives (-300, 500), which is off screen, so x becomes 0.
        /// </summary>
        private void _ShowHideAlarmList_Clicked(object sender, EventArgs e) {
            if (!alarmListForm.IsShown) {
                if (!alarmListForm.SizeInitialized) {
                    Point loc = new Point(this.Location.X - alarmListForm.Width, this.Location.Y + this.Height - alarmListForm.Height);
                    if (Screen.GetWorkingArea(this).Contains(loc)) {
                        alarmListForm.Location = loc;
                    }
                    else {
                        alarmListForm.Location = new Point(0, Screen.GetWorkingArea(this).Bottom - alarmListForm.Height - 45);
                    }
                    alarmListForm.SizeInitialized = true;
                }

                alarmListForm.ShowWindow();
            }
            else {
                alarmListForm.HideWindow();
            }
        }

        /// <summary>
        /// Read-only membership test by FQID guids. Unlike ItemListContains it never changes the
        /// list.
        /// </summary>
        private bool ItemListContainsItem(List<Item> itemList, Item item) {
            bool returnValue = false;
            foreach (Item checkItem in itemList) {
                if (checkItem.FQID.EqualGuids(item.FQID)) {
                    returnValue = true;
                    break;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Syncs the preview list's selection to the alarm on screen first, so "previous" steps
        /// from what the user sees. It then plays the new alarm back and opens its hover preview
        /// with this form as parent.
        /// </summary>
        private void _BtnPrev_Click(object sender, EventArgs e) {
            _listAlarmPreview.setSelectedAlarm(_currentlyActiveAlarmLine);
            VideoOS.Platform.Proxy.Alarm.AlarmLine alarmLine = _listAlarmPreview.SelectPreviousAlarm() as VideoOS.Platform.Proxy.Alarm.AlarmLine;
            if (null != alarmLine) {
                PlaybackAlarm(alarmLine);
                setAlarmPreviewAlarm(alarmLine, this);
            }
        }

        private void _BtnNext_Click(object sender, EventArgs e) {
            _listAlarmPreview.setSelectedAlarm(_currentlyActiveAlarmLine);
            VideoOS.Platform.Proxy.Alarm.AlarmLine alarmLine = _listAlarmPreview.SelectNextAlarm() as VideoOS.Platform.Proxy.Alarm.AlarmLine;
            if (null != alarmLine) {
                PlaybackAlarm(alarmLine);
                setAlarmPreviewAlarm(alarmLine, this);
            }
        }

        /// <summary>
        /// When the preview popup is hidden, a one-shot 1000 ms timer delays it, so passing the
        /// cursor over an item does not pop it up. When it is already open, it switches to the
        /// hovered alarm at once, without the showAlarmPreviewOnHover check.
        /// </summary>
        private void _listAlarmPreview_onMouseEnterPreviewPanel(object sender, EventArgs e) {
            VideoOS.Platform.Proxy.Alarm.AlarmLine alarmLine = (sender as object[])[1] as VideoOS.Platform.Proxy.Alarm.AlarmLine;

            Form parent = (sender as object[])[0] as Form;
            if (!alarmPreviewForm.IsShown) {
                System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
                t.Interval = 1000;
                t.Tag = new object[] { parent, alarmLine };
                t.Tick += waitingForPreviewTimer_Tick;
                t.Start();
            }
            else {
                setAlarmPreviewAlarm(alarmLine, parent);
            }
        }

        /// <summary>
        /// Shows the preview only if, a second later, the cursor is still over some alarm UI and
        /// hover previews are enabled. The timer is stopped and disposed either way, so each hover
        /// creates exactly one tick.
        /// </summary>
        private void waitingForPreviewTimer_Tick(object sender, EventArgs e) {
            if (locationIsOverAlarmUI(Cursor.Position) && showAlarmPreviewOnHover) {
                VideoOS.Platform.Proxy.Alarm.AlarmLine alarmLine = ((sender as System.Windows.Forms.Timer).Tag as object[])[1] as VideoOS.Platform.Proxy.Alarm.AlarmLine;
                Form parent = ((sender as System.Windows.Forms.Timer).Tag as object[])[0] as Form;

                setAlarmPreviewAlarm(alarmLine, parent);
            }
            (sender as System.Windows.Forms.Timer).Stop();
            (sender as System.Windows.Forms.Timer).Dispose();
        }

        /// <summary>
        /// Looks up the full alarm on the calling thread, then fetches the image and shows the
        /// popup on a background thread.
        /// </summary>
        public void setAlarmPreviewAlarm(VideoOS.Platform.Proxy.Alarm.AlarmLine alarmLine, Form parent) {
            VideoOS.Platform.Data.Alarm tmp = AlarmListUpdateWatcher.Instance().getAlarm(alarmLine.Id);
            new Thread(() => addAlarmToPreviewWindow(alarmLine, tmp, parent)) { IsBackground = true }.Start();
        }



        /// <summary>
        /// Leaving an item only starts the popup's close timer. The popup then raises
        /// RequestToHide, and alarmPreviewForm_RequestToHide decides whether to hide.
        /// </summary>
        private void _listAlarmPreview_onMouseLeavePreviewPanel(object sender, EventArgs e) {
            alarmPreviewForm.startCloseTimer();
        }

        /// <summary>
        /// Hides only when the cursor is not over the list form, the popup or the inline preview
        /// group, so moving between them keeps the popup open.
        /// </summary>
        private void alarmPreviewForm_RequestToHide(object sender, EventArgs e) {
            if (!(locationIsOverAlarmUI(Cursor.Position))) {
                alarmPreviewForm.HideWindow();
            }
        }

        /// <summary>
        /// The two forms' Bounds are in screen coordinates. The group box's Bounds are relative to
        /// this form, so the point is converted with PointToClient first.
        /// </summary>
        private bool locationIsOverAlarmUI(Point point) {
            if (alarmListForm.Bounds.Contains(point)) {
                return true;
            }
            if (alarmPreviewForm.Bounds.Contains(point)) {
                return true;
            }
            if (_GrpAlarmPreview.Bounds.Contains(PointToClient(point))) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs on a background thread. The image is 320x240, or 640x480 once the popup is taller
        /// than 240. On first use the popup is placed left of the main form. It shows the first
        /// image, which may be the fallback, then retries twice a second apart and swaps in a real
        /// JPEG if one arrives.
        /// </summary>
        private void addAlarmToPreviewWindow(VideoOS.Platform.Proxy.Alarm.AlarmLine alarmLine, VideoOS.Platform.Data.Alarm alarm, Form sender) {
            Logging.Logging.getLoggingInstance(true).printOut("Starting get Preview Image...", false);
            int width = 320;
            int height = 240;
            if (alarmPreviewForm.Height > 240) {
                width = 640;
                height = 480;
            }
            object[] resultImage = getThumbnaileImageOf(alarmLine.CameraId, alarmLine.Timestamp, width, height, alarm, true);

            int newAlarmFormX = alarmPreviewForm.Location.X;
            int newAlarmFormY = alarmPreviewForm.Location.Y;

            // First placement: x starts at the main form's left edge minus the popup width and
            // moves right one pixel at a time until the top-left point is on a screen, at most
            // 1000 steps. For example, a main form at x=200 and a 500 px wide popup start at -300
            // and need 300 steps to reach 0 on a screen starting at 0.
            if (!alarmPreviewForm.SizeInitialized) {
                newAlarmFormX = this.Location.X - alarmPreviewForm.Width;
                newAlarmFormY = this.Location.Y;

                int locationIter = 0;
                while (!locationIsOnAScreen(new Point(newAlarmFormX, newAlarmFormY))
                       && locationIter < 1000) {

                    newAlarmFormX++;
                    if (newAlarmFormY < 0) {
                        newAlarmFormY = 0;
                    }
                    locationIter++;
                }
                alarmPreviewForm.SizeInitialized = true;
            }

            alarmPreviewForm.ShowHoverDialog(newAlarmFormX, newAlarmFormY, resultImage[0] as Image, alarmLine, alarm);
            // "png" marks the embedded fallback image from getThumbnaileImageOf, meaning no frame
            // was obtained yet.
            if (resultImage[1].Equals("png"))
            {
                for (int i = 0; resultImage[1].Equals("png") && i < 2; i++)
                {
                    Thread.Sleep(1000);
                    resultImage = getThumbnaileImageOf(alarmLine.CameraId, alarmLine.Timestamp, width, height, alarm, true);
                }
                if(resultImage[1].Equals("jpg"))
                    alarmPreviewForm.UpdateAlarmImage(resultImage[0] as Image);
            }
            // Returns focus to the form that asked for the preview.
            try {
                (sender as CustomForm).DoFocus();
            }
            catch (Exception e) {
                //alarm preview must have an owner
            }
        }

        /// <summary>
        /// Removes the alarm from the inline previews only; the alarm itself is not closed on the
        /// server.
        /// </summary>
        void _listAlarmPreview_onKeepAlarmOpenItemClicked(object sender, EventArgs e) {
            VideoOS.Platform.Proxy.Alarm.AlarmLine alarmline = sender as VideoOS.Platform.Proxy.Alarm.AlarmLine;
            _listAlarmPreview.RemoveAlarm(alarmline);
            updateListAlarmPreviewAfterRemove(alarmline);
        }

        /// <summary>
        /// Asks the server to close the alarm. A failure is logged, and the preview is removed in
        /// any case.
        /// </summary>
        void _listAlarmPreview_onCloseAlarmItemClicked(object sender, EventArgs e) {
            VideoOS.Platform.Proxy.Alarm.AlarmLine alarmline = sender as VideoOS.Platform.Proxy.Alarm.AlarmLine;
            try {
                AlarmListUpdateWatcher.Instance().CloseAlarmWithId(alarmline);
            }
            catch (Exception ex) {
                Logging.Logging.getLoggingInstance(true).printOut("Info - Alarm Handling failed or not supported: " +
                                                          ex.Message, false);
            }
            _listAlarmPreview.RemoveAlarm(alarmline);
            updateListAlarmPreviewAfterRemove(alarmline);
        }

        /// <summary>
        /// Clicking a preview makes that alarm active and plays its cameras back from the alarm
        /// time.
        /// </summary>
        private void _listAlarmPreview_onItemClicked(object sender, EventArgs e) {
            VideoOS.Platform.Proxy.Alarm.AlarmLine alarmLine = sender as VideoOS.Platform.Proxy.Alarm.AlarmLine;
            _currentlyActiveAlarmLine = alarmLine;
            _listAlarmPreview.setSelectedAlarm(_currentlyActiveAlarmLine);
            PlaybackAlarm(alarmLine);
        }

        /// <summary>
        /// An empty preview list collapses the group and, when configured, hides the window
        /// (MinimizeWindow routes to HideWindow). If the popup is showing the removed alarm, its
        /// close timer starts.
        /// </summary>
        private void updateListAlarmPreviewAfterRemove(VideoOS.Platform.Proxy.Alarm.AlarmLine alarm) {
            if (_listAlarmPreview.Count() == 0) {
                _GrpAlarmPreview.IsMaximized = false;
                if (minimizeWhenAllClosed) {
                    this.MinimizeWindow();
                }
            }
            else {
                _GrpAlarmPreview.IsMaximized = true;
            }
            if (null != alarm) {
                if (null != alarmPreviewForm.CurrentAlarmLine) {
                    if (alarmPreviewForm.CurrentAlarmLine.LocalId == alarm.LocalId) {
                        alarmPreviewForm.startCloseTimer();
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a background thread. Thumbnail size follows the preview picture height: above
        /// 480 it is 1280x960, above 240 it is 640x480, otherwise 320x240 (a height of 300 gives
        /// 640x480). The entry is added at once, then the JPEG is retried up to 10 times one second
        /// apart while only the fallback is available.
        /// </summary>
        private void addAlarmToPreviewControl(VideoOS.Platform.Proxy.Alarm.AlarmLine alarmLine, VideoOS.Platform.Data.Alarm alarm) {
            Logging.Logging.getLoggingInstance(true).printOut("Starting get Preview Image...", false);

            int width = 320;
            int height = 240;
            if (_listAlarmPreview.PictureSize.Height > 480) {
                width = 1280;
                height = 960;
            }
            else if (_listAlarmPreview.PictureSize.Height > 240) {
                width = 640;
                height = 480;
            }
            object[] resultImage = getThumbnaileImageOf(alarmLine.CameraId, alarmLine.Timestamp, width, height, alarm, true);

            // Entry text is the local alarm time, " - ", the source name and the message.
            // newestOnTop decides where the list inserts it.
            _listAlarmPreview.Add(resultImage[0] as Image,
                                  alarmLine.Timestamp.ToLocalTime() + " - " +
                                  alarmLine.SourceName + " " + alarmLine.Message, alarmLine, newestOnTop);

            

            // Checked after Add, so the group is expanded once any entry exists and the pictures
            // are taller than 50 px.
            if (_listAlarmPreview.Count() == 0) {
                _GrpAlarmPreview.IsMaximized = false;
                Logging.Logging.getLoggingInstance(true).printOut("Showing first Preview Image...", false);
            }
            else if (_listAlarmPreview.PictureSize.Height > 50) {
                _GrpAlarmPreview.IsMaximized = true;
            }
            if (resultImage[1].Equals("png")) {
                for (int i = 0; resultImage[1].Equals("png") && i < 10; i++)
                {
                    Thread.Sleep(1000);
                    resultImage = getThumbnaileImageOf(alarmLine.CameraId, alarmLine.Timestamp, width, height, alarm, true);
                }
                if (resultImage[1].Equals("jpg")) {
                    Logging.Logging.getLoggingInstance(true).printOut("Updating Preview Image as received a jpg File...", false);
                    _listAlarmPreview.UpdateAlarm(resultImage[0] as Image,
                                                  alarmLine.Timestamp.ToLocalTime() + " - " +
                                                  alarmLine.SourceName + " " + alarmLine.Message, alarmLine);
                }
                else {
                    Logging.Logging.getLoggingInstance(true).printOut("No Preview Image received within the last 10 sec. ...", false);
                }
            }
        }

        /// <summary>
        /// Returns object[2]: [0] is an Image, and [1] is "jpg" for a real frame or "png" for the
        /// embedded fallback. With playback allowed, it asks for the recorded frame at dateTime up
        /// to three times, 200 ms apart. Otherwise it grabs the next live frame, waiting at most 3
        /// s. An unknown camera id goes straight to the fallback.
        /// </summary>
        private object[] getThumbnaileImageOf(Guid cameraid, DateTime dateTime, int width, int height, VideoOS.Platform.Data.Alarm alarm,
                                              bool overlay) {
            object[] returnValue = new object[2];
            System.Drawing.Image returnImage = null;
            Item imageItem = getItemOfKindCamera(cameraid);
            if (null != imageItem) {
            
                try {
                    if (_AllowPlayback) {
                      
                        for (int i = 0; returnImage == null && i < 3; i++){
                        // A new source is created and closed on each attempt. The second argument
                        // to SetKeepAspectRatio is the inverse of overlay.
                        JPEGVideoSource jpc = new JPEGVideoSource(imageItem);
                        jpc.SetKeepAspectRatio(true, overlay ? false : true);
                        jpc.Compression = 90;
                        jpc.Init(width, height);
                        JPEGData jd = jpc.Get(dateTime) as JPEGData;
                        jpc.Close();

                        // A null result means no recorded frame was returned, so the loop sleeps
                        // and tries again.
                        if (null != jd) {
                            System.IO.MemoryStream ms = new System.IO.MemoryStream(jd.Bytes);
                            returnImage = System.Drawing.Image.FromStream(ms, true);
                            // Overlay drawing failures are ignored, so a frame is still returned
                            // without its analytics shapes.
                            if (overlay && null != alarm) {
                                try {
                                    drawOverlay(returnImage, alarm);
                                }
                                catch (Exception e) {
                                }
                            }
                            returnValue[0] = returnImage;
                            returnValue[1] = "jpg";
                            }
                            else
                                Thread.Sleep(200);
                        }
                    }
                    else {
                        using (ManualResetEvent frameWaitHandle = new ManualResetEvent(false)) {
                            JPEGLiveSource jplc = new JPEGLiveSource(imageItem);
                            jplc.Width = width;
                            jplc.Height = height;
                            // Called on the live source's thread. The wait handle is set in
                            // finally, so a frame that fails to decode still ends the wait. Events
                            // without content are ignored, and the wait continues.
                            EventHandler eh = (sender, e) =>
                            {
                                LiveContentEventArgs ca = e as LiveContentEventArgs;
                                if (ca != null && null != ca.LiveContent)
                                {
                                    try
                                    {
                                        System.IO.MemoryStream ms = new System.IO.MemoryStream(ca.LiveContent.Content);
                                        returnImage = System.Drawing.Image.FromStream(ms, true);
                                        if (overlay && null != alarm)
                                        {
                                            try
                                            {
                                                drawOverlay(returnImage, alarm);
                                            }
                                            catch (Exception e2)
                                            {
                                            }
                                        }
                                    }
                                    catch (Exception parseEx)
                                    {
                                        Logging.Logging.getLoggingInstance(true).printOut("Live image parsing failed:\n" + parseEx.StackTrace, false);
                                    }
                                    finally
                                    {
                                        frameWaitHandle.Set();
                                    }
                                }
                            };

                            try {
                                jplc.LiveContentEvent += eh;

                                jplc.Init();
                                jplc.LiveModeStart = true;

                                // WaitOne returns false after 3000 ms without a frame. Live mode
                                // is switched off and the handler removed before Close in both
                                // cases.
                                bool signalReceived = frameWaitHandle.WaitOne(3000);

                                jplc.LiveModeStart = false;
                                jplc.LiveContentEvent -= eh;

                                jplc.Close();
                    
                                // Both conditions are needed, because a decode failure still sets
                                // the handle but leaves returnImage null.
                                if (signalReceived&&returnImage!=null) {
                                    returnValue[0] = returnImage;
                                    returnValue[1] = "jpg";
                                }
                                else
                                {
                                    Logging.Logging.getLoggingInstance(true).printOut("Live image retrieval timed out after 3 seconds.", false);
                                }
                            }
                            catch (Exception initEx) {
                                Logging.Logging.getLoggingInstance(true).printOut("Live source initialization failed:\n" + initEx.StackTrace, false);
                            }
                        }
                    }
                }
                catch (Exception e) {
                    Logging.Logging.getLoggingInstance(true).printOut("Get Preview Image failed:\n" + e.StackTrace, false);
                }
            }



            // Falls back to an image decoded from an embedded base64 PNG and tags it "png", which
            // tells callers to retry later.
            if (returnImage == null) {
                //Retrieve no image from the server. Create an own new one: Warning symbol - no supported information
                byte[] bytearray = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAIAAAACACAYAAADDPmHLAAAUBUlEQVR42u1dCXgUVRKe3WVdd91dXY+9dMXF9JEREWWBpHuGoICiHHII3qACCgoeuAooinIIAoIHp4isXCIKKiICM5OBcEO4SSByJRBuIYQjQEjS+6pngDDzut97PT0zPZOu73ufiHbPzDvqVf31V5XDYYsttthiiy222GKLLbbYklTiqSte55eE/3hlrrVXFp7zuoQ3vDI/FI2PfS5+HPq7T72SMNrnEkb6ZH4Q+vdXPbLYMdMt3OeTBMGfUf1KexYTQPo5HL9e2EC4PdMlPosWdqxH5pb5ZOE4WlglkuFxCRXofQVoY8wNbBCu9YL0Gn+1Z9wC4s8QbkGL0w2NOWYsNtvG4LejTTEGjRYLmtS6yl6NGMkCN/9vdBJ7I1W+PpYLrrsZJOGM18XP8kj8w3Pq1PmDvUomy0yn8wqvi3vE5+IyAyrZGguPHUgTgWbwS1xte+UilPlpzmvRSX/TI3EHLL3o2iMLGZItFYfjV/Zqsi/8YJ/EnUrQhb98SEIO+mc7eyMQZHnaTb9H9/tbHhd3IikWPtyj2IB+W2N7pTGCFr49uFvRWwD+IJr8bOTGzUcG2zR0V09Afz/KK/MfgduIbIyJ6M/fIDvDr57YqGof5LVIKbfaqw5Ajey8GZ2MH02c3NNeiV+E/jwELfJj/nSxJmgWI98ty5Vyg8/NNUAb4wX0vs/Q+3LNMkLRe0rQe3v5MzKqVdnF97r5zsjAO2mC5b0OaZCBmS5ezq5T57fRRhbB3UMb7X/I/TsSuX3Ar/Wn82IVNPL4WREDMchD8Kc5U+IHRGVU88piE7T5JoHmiUxrCV2ryKkX70J3cb7BySpHY7bPzd9jNYt6Xr2UPwMqiX7bNqMbAWyTpAaS0AQ9CagZ+2nnStG9Pt6o4TSvacrvPC6R90nivfAd0HgFTfbbcG2o7qYsvAtBogCsLLTzuQVpsVv8B8QXWD8LNibAw+g9q41dZ9wmQDuT7+S7hP5GAjFow0xmmRBQy5kurj66Inqiz/wKja1BzWEA4gX7hF8O0UL0PR73padWZ9rwktAyiAGwfvYhr5urlxwwbjvHb8BgMoCvr/Sk83VpPmOpJPxJXSCZ+zraQSHYUOiEjwAtQaMhYEOi53qg71fE6iUgrdU8oRcfLHJ1UZhPndCDNLmqqpWEu5FFPt3ItWKSy1mANtw74MqS5gKuFFbDF64+wEcSd/EB8GD5wTK3jKTu4T5H/nMng6o1WqMcNjpcPWQ7SHyUUUuVg3ZLQLUvzGS568FGgOf0NxTXBS38Hovj/j8BA4kEfiFtsIJBK54HIkoCGXzcRIa7vijTzTXTe59Kz5KF3ITC/ZHx6k3jbtQ8JE7nFQBB07+TOwfubwJg+kJfBpW/e2EDLlVzI9Wv+Tew5BM3+MOdyHTxz+vZM2DvUHspwDVwpTiti+urECk9fAsLrHPq26JdfzQpooCysFjPUMx08w+iq+Ms5abK92fw11tu8SHoQhtBg/vPn1H9GrzbVP1KFfRJtnAwOr2w0JqbwMU3op4/SfDq2UtxgUEBm6f178Fvxy9+yk2GEbSE2Qj8QK0rIdMlZoD/T4lHDLbSvT+FlhChefIlrjZS+fuSevEvwb1fa4Wo0UFqqvr/FJ4TaA0rWPyP0IImAIZg3yFx7mRlAemMJaA58QeK60D5jkKIrMZt8SFBgsZQg8UFG0Hr7qNVe8k20OFZo6URIUBF627GU/V/SafyxDZaJz+yOHoyDH65P8P5RxzUTY2kSuK9sV98NbRKRdwYhnse0rjQfy+u2ot/cY4W4JhMnsY1rkbu4S4K9HEnQOQxZcJQYfESvxb3w8AWsDykG+vrQBY+xZFcPJKYjuaqjMK76B07wy9AkiSmS+G4bgCBov+21F50rH/fFW9o8wNooqh6wJppAu4LTaYOMGw0oM+RVpr0zAZOK0HHpTgOhBo3oIqFcB/GwvD7L4V1uxlHdwYf10qLv+Kxpsq+H2ZaLJrI/YwzCgMGM9EWOAtgWvQQP2RoQIIF8VRhAApwd9CP2G+lyf5luV9RKiqUNV3aWc0eGKOhPWeQn+U/it7d7+Y702S9aGiOCVaa5A2vdlYuSPGWDYrPLVosgMS7cDwCUtAIbIElrtv/Ei31n0smdvC1wk6/LKZZ6t7PcCqn8ncolSVnwOtWg4s34a7RQCpbHDwCjyw0pMG4cYAGBICsNLk/fzRICZWzRw4pi5rcaTWQqFv4Ver8OxE5lYRdpudNqAmVhC+Mo0IBCmilSc1qVl85f6JYwUn+5PFW2wAHcYkiUNyKbAuITcwN95KZt1mhz0HYEzwCK01q4bfTFS0pLz2nLG/XyFqbwC28Fo6ipnKkJFVgS5t495OjU8AGCr+v1AwZy0zmqg4tlIryMkVPDi9eaDFuIXcAB/MiLbCQZAwazYrGIH/CXALqdwTAivAvyfmtNJnH1q5QaGTdS09ZDSV8GuMStqMA4x6KPOTbpNZVJNcDii6G2wwpTitN4qY+Lyi0cmrnz5ZCCJH3tUoDUi8iPDfFjNPfggL4kTHPjbDKBPrvvl0pKSxQWCRvRH+LcQfC3etAWrpubOFwxN5AsIyqzodw+0M/BAiLVqrstWPscIVVSouPK1kP1LOSFng/nE3MNTPimbFSvjYTcP+JhjCDGI0lLWWl7PQpxYjsnTXVQsggtzv0oAUCc/reGdQ+jiDuX/0akruBMzSspP73/zhLMSrgMazs0NzS1wCQSQjPzTa8AdSULMKXwhVODubkx33CVndqowZ7Kktx7kZlz8wvNEcoSHQse7mFgkR8L8xcv0ECkyIhfvQi1enBsn0sMmHHN60NO9UF0yfqPnPmwL6wZ8CDsAp1LMwQdHMNiBvHKFEE+fFTSTVt8Cld8Z+sLf16YtV64XczdJ8rPV4U9kzJvj2qJ2GFXMPQjCCAikm5hYaLU6rl1xhVElircXf7Gt2hnDm0H7sBDiyYo/tseWkp9rkd4z+wiB0QnhwKJBKCIfiS0Q1wnMBeeSD8ywg/xXuSdk38RNOwO7LEp41nNLxN87myktPKkgddFoCGMZA7ofKIIZIIkAooKEgCZgPEle27rE1DpezMGc2FBDhY69nF99fV9QoO/PStFTyBARhPYJgRko6uBHn7uuSP0H46KjwZ53r+Bz1zdRexOHeT9uZp25DgF1Yoa55tH29AaAomu+p5gqu+nl39u/l7CAzUX8J3IlcjnpOT3e1RMs6fv0Pz+ZVPNCM+X5wTd/rYEozWbUmoT7DXgAdAiDZJXJ6lqF9oUU5s3UxcwLOHD2i+A043jeQM7BVP1nAeRgPIpJJzRjCATqSctnANIDaP18TkvteHavHOnyzWfAeEgWkkvvQx7mh4cQ5eJGpH1iLapHsF+vdgolPt4zEpi+69Szl39Ag1vKv1no29n6eGieNGH5OEs2Hznp5anegaY3INCFcA/wqpHBrmmSfjMSn5U8YzYfyAE+Dek9P/Nep3qPSx9o3jsglCg0I06CuUuTd3A7iEeREUNjBtwCLAYrBIVvN07Lu2De/H9J7DWZ64bIDQEjOBOg0EMqwr5QZGG0DsTipUZLxaiHkDOHysonVyt49+n/ldsaaPQdHI0Hmf7771X6TntKqR6NgA0IKVjQXsdfGtYjkZ617sYCjMu6pjSzyCOGkU87tO7doeU/oYxAPCjMA0ZwpxA7DWD4B+O6QEUCORKTOzek/u2GZoAwBegHtnwYzPDb0vb2Ts6GNADAnzvtL5uqxaI2IuAFDB4kkEZb2vK8v6np2w79z3/VeG3hdL+hjUFcK47PebzgkALhlpV4UaI1D/LxaTsLhpXaX0+DHDG2Bz3xcNwch6Ujh7WqxiAbPCk3aFpwgeWw57LEAS/kn6MmB8YDgEv0R7EvZ8NUmJRHIH9ca+98jSTOvTx2ThA9aKYjiDnShqlSpS/Vp054cTQrll0S7qUHH+fEQbIG/kAHziyLpVEb1XL9JoIhLYBUML+4KwaSYYrATG5bFmr7KVQDdY1CFC2Tl+BPbdNLEEkmx6s3t0yS6ymIYJwmUbKddDAwYR6tTxYzFXQJdYFHWIRLRg3NP5OyN+d8n+vdGjj0lCGWRqheVgkNLFNeo0UriC/EDWlKVoeQK4og5GpWhjtgr6hA4IFJkhWhrGhLE6PBAk1iQ9B9nERjdAe1JVq9AMVPAMTGmpGjLyPhyoJIqUnSlRlrZyR6NewHBM5lZXwjOnjfQ/DCaGCLdQNENoyMomNrOoQ6RSUVYWlfceWPB9NFDAxszMbYlfFFltAEIJd1zderUzlplFHZCPbaaU7C1QsYBFjWur71/aOkMlkkbqXYTRx55rbyoEHArnBuoJC4cI9YIGRZgbqN+zB3oAhD6jAkKULVBIA3xrUlEHpsUvLFA1CjaF/I3upm40lX9oFn0MwwUkgXXBZJKmkVYGe4Zid9ZgpSrTjqNrlpm6KJvfeimmn6cFOrFrgPAuonC6SeV6I25GTYMI4sqSQc5ApD96Y+9upt/NwB7SrSD28WBTPw+YSqTPJNcQ5vbjK68KO1hTyQwCQvxa1shgwD813CYe+dI11bvaVIMP3fGkz2VhBVHjDtMmRNxnKBz/5+pRPNvDpCJRfG9jCBXf0+iP3j56aFSsc1J2D/jwZgukmy1/pIlR6PccrtUOReXVcq0WPexFImn4/jI/SaO8XBFzUYcWknL+1MmobIDto4bocAxSlZM786LyuXopaYTxGXZeCT2WoFehuZVCSTX+kdWPS0Nm6SR6MS7/w8zogTQlp5XVndtiP3f35HFRBYjW93yGmf6Fa6ZNVbFd5juZXCpW7EihBQZhXUKSr1q5lt/TrZDbVx7VhSg/d1YNKa9/+Wm1iMSWfq+Ybv1j6WO7t6uQNkMDidGh86k20SbkX4J2CI0ZRCzBRhHHCF+6GNfGjCVAVLRhtZLMApA2ZTewIlyLWDL0q6J/46NTLdwlDKEoTjgY5xEAlYn0LPjoyS4QcMpqlkZRDkbsjqnZdCXk+ZGSdvUacpuACXDnSHlouEbJPpm7Q6/5kf+eWtjyLMkohd9+SaJ9rcD1BibXA1KLQcx1RFNoGj8AfKzx7Dua7tenI5WqIgBta1HT4QDhTjAcPqj/a6Rop8nGoPNmkhZQv4hbuC9chWVUg6RSrRr+sAnAD78woCyLOsZVGmOHB8aYYRcHYAaBUSm+j9w9dXxyaQDKFxjvXRroc2HA3XxxjBwQHP0vjRGBse2Ddy+N4e9UGv0CY9jbF8fWoW8FxvuVxpC+6sju+jBT5zDoxUA+/dx8RywEfdgoivhAPs4SBSJpNPgCSdFAUuKn40q7kvL/L9z9uI5jURHIMyPWDwo2Q9QsPkHTDLEqDZnbhDswMNd0ZXe5qY5YCpQgpeSxt8I+T9WAqqo0jOT24yj2dLzMAOsnqu3icAKABE03EBUKllJuZTUKq47aR/6+xNXGczH4141WEI2JZLq4+qQihUGYeCNOvakNpYgVrpJ58bmT0BtYo0BHI5prEgpA4ULFsbwKKAtD83Nw5ESV1kQgNiTryYcDhK/QxqXSBNGAlOt1i3c54ilqN1FkwBjFtlltiqRYfFnYC2X4cPMQ7Ky+i85wFPs4rCDATScmJ+hAxZUyktvSvidhh8SvBVAHi7HUFa9DV+IWSp6A3zDdOzoAEUW08NIm6K9NQuVrkahOiXvy+c+1OnlB4IdUm7nS4u+LSat4A/bAGPra98IIrX42QSLJ5KRZeBd3Am3sJ3RjLJKQQ/muUp9bkBxWlGCs2sOQ6z5Nr3RJsFjlocRW+YIHR+q4PLWLL6DXImJHh5XF07jG1YzdQrNwXUcuQsdpzmuDrVLLEw3cgbJ5el27gpU9ihlyA951JIJ407gbqS3ZoFWs5RJVtg2sUIqexreHit56hRlhU6D/5222Tc2PcySSgNpDX7yQ4Z4sBbeGZNnC/UfqZBqnKt7HwcPBsXhCDwdU7GBkBk+1lMVP7R6q5cvo77cLbFaPS+TJKWspTuhYaoR1bPIdvxHYO8B9JEdRoZIqd5QRMJqMI4ckjKj8AUJLE1xKEzpNb9LUtgO3KtinaCb6nFMxWvSd0BoHUDiazpyBbt/E9m44T2lMxJ0/rSAQ0gSak4GJ3gWLy4JKQgp1kLu4hKLlPXUHb6RtvoHeO9AlhXZRoO8i5PTTEGgwV0pfRzIJnFQaVouGfZCN609EXoCMasFS6u0CkTW1ftFs8DwgiIImORe0E6BvgTo7/EL0d19CgAqqpcNmMgK4qFR4tIBGrifYtGg87khGCQR+xD5GXTpIRYd7FNeq3ireD9IUQ2nIMlosqkyXWMeR7AInK5Lm0tAVG+rl+eTU2+L9W2AzZrr5B30S/0OELKd5zCXdE90uoGO7EO2EHKTe+0GxhFgZTKDivTLXGvIhI/VCgnZKD0dVlUCZUzbXSGccAjsDqeGXAVgyKz0KVDu0akcb7T2wH1TMwhxOwNKoJXEk1CZAhhbEBcwPwggVEFkEujQYgJBYoZbBl8U2UDpFJae6uQZwJcECQ4X0TJfwYqA8Hjc1kBBr2ua8rO8P0L+TwsUzU1SUjyKFLIEpYOfRRvwElz9py2U4ufAQbXg0QUY5aBTDBRurogD2DYUqE1sjcOeABGLf8xFfDWonkhmGELU4cf6A9WRaiRZbLiB7/PVg4SPjbKU1Kd78dDAmEzp4kzBaIT21uroZIMhiUlFKA6MQXVETwavQ4vrZEgOBYoiqSyfzbwVdvoPRKNUOsQNozgCuJISj7Zm3ONKIfO271RxE8OtlYQpsDjAqARtQ72mAlJFPDrA04PBocbeC7++Vhe+gzAqUx0Nq/WFPg5Q7oTqHPau22GKLLbbYYosttthiS+LL/wHGB2jntRgLygAAAABJRU5ErkJggg==");
                System.IO.MemoryStream ms = new System.IO.MemoryStream(bytearray, 0, bytearray.Length);
                ms.Write(bytearray, 0, bytearray.Length);
                ms.Position = 0;
                returnImage = System.Drawing.Image.FromStream(ms, true);
                returnValue[0] = returnImage;
                returnValue[1] = "png";
            }

            return returnValue;
        }

        /// <summary>
        /// Draws each analytics object's polygon onto the image. Point coordinates are fractions of
        /// the image size: X 0.25 on a 640 px wide image gives pixel 160. Closed polygons are
        /// outlined, and open ones are drawn as connected lines, with a 2 px pen in the object's
        /// ARGB colour.
        /// </summary>
        private void drawOverlay(Image newBitmap, VideoOS.Platform.Data.Alarm alarm) {
            using (Graphics graphics = Graphics.FromImage(newBitmap)) {
                if (null != alarm && null != alarm.ObjectList) {
                    foreach (AnalyticsObject analyticsObject in alarm.ObjectList) {
                        if (null != analyticsObject.Polygon) {
                            Point[] points = new Point[analyticsObject.Polygon.PointList.Count];
                            for (int i = 0; i < points.Length; i++) {
                                int xTmp = (int)(newBitmap.Width * analyticsObject.Polygon.PointList[i].X);
                                int yTmp = (int)(newBitmap.Height * analyticsObject.Polygon.PointList[i].Y);
                                points[i] = new Point(xTmp, yTmp);
                            }
                            if (analyticsObject.Polygon.Closed) {
                                graphics.DrawPolygon(
                                    new Pen(System.Drawing.Color.FromArgb(analyticsObject.Polygon.Color.A,
                                                           analyticsObject.Polygon.Color.R,
                                                           analyticsObject.Polygon.Color.G,
                                                           analyticsObject.Polygon.Color.B), 2),
                                    points);
                            }
                            else {
                                graphics.DrawLines(
                                    new Pen(
                                        System.Drawing.Color.FromArgb(analyticsObject.Polygon.Color.A, analyticsObject.Polygon.Color.R,
                                                       analyticsObject.Polygon.Color.G,
                                                       analyticsObject.Polygon.Color.B), 2), points);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes the viewers match cameraList. Viewers whose camera is not in the list are removed;
        /// cameras already shown are taken out of cameraList by ItemListContains, so only new
        /// cameras get viewers. For example, showing A and B with a list of B and C removes A,
        /// keeps B and adds C. The caller's list is changed in the process.
        /// </summary>
        public void showCameras(List<Item> cameraList) {
            if (InvokeRequired) {
                showCamerasDelegate d = new showCamerasDelegate(showCameras);
                Invoke(d, new object[] { cameraList });
                return;
            }

            // Iterates a copy because RemoveControl raises _PanelVideo_ControlRemoved, which
            // removes the viewer from _ImageViewerControlList during the loop.
            ImageViewerControl[] cvarr = new ImageViewerControl[_ImageViewerControlList.Count];
            _ImageViewerControlList.CopyTo(cvarr);
            foreach (Control chC in cvarr) {
                Item existingItem = Configuration.Instance.GetItem((chC as ImageViewerControl).CameraFQID);
                if (!ItemListContains(cameraList, existingItem)) {
                    _PanelVideo.RemoveControl(chC);
                }
            }

            // An alarm arriving while hidden brings the window back before viewers are added.
            if (!_isApplicationVisible) {
                ShowWindow();
            }

            foreach (Item newItem in cameraList) {
                addNewImageViewer(newItem);
            }
        }

        delegate void showCamerasDelegate(List<Item> cameraList);

        /// <summary>
        /// Matches by FQID string and removes the match from the list. showCameras depends on this
        /// removal to skip cameras already on screen.
        /// </summary>
        private bool ItemListContains(List<Item> list, Item item) {
            Item cameraToRemove = null;
            foreach (Item camera in list) {
                if (camera.FQID.ToString().Equals(item.FQID.ToString())) {
                    cameraToRemove = camera;
                    break;
                }
            }
            if (null != cameraToRemove) {
                list.Remove(cameraToRemove);
                return true;
            }
            return false;
        }

        delegate void setUpImageViewerDelegate();

        /// <summary>
        /// Puts all viewers into the mode chosen by isPlaybackDateTimeSet. Playback shows the
        /// playback panel and viewer headers with timestamps, switches to ClientPlayback and
        /// enables digital zoom. Live hides the panel, stops playback, restarts live streams, shows
        /// "LIVE!" and disables digital zoom for PTZ cameras. Fixed live windows follow the same
        /// mode, and then the buttons and diagnostic level are refreshed.
        /// </summary>
        private void setUpImageViewer() {
            if (InvokeRequired) {
                setUpImageViewerDelegate d = new setUpImageViewerDelegate(setUpImageViewer);
                Invoke(d, new object[] { });
                return;
            }

            if (isPlaybackDateTimeSet) {
                _GrpPlayback.IsMaximized = true;
                EnvironmentManager.Instance.Mode = Mode.ClientPlayback;
                DigitalZoomEnabled = true;
                foreach (ImageViewerControl cv in _ImageViewerControlList) {
                    cv.EnableVisibleHeader = true;
                    cv.EnableVisibleCameraName = false;
                    cv.EnableVisibleTimeStamp = true;
                }

                foreach (FixedLiveForm flf in fixedLiveFormsList) {
                    flf.SetPlaybackMode();
                }
            }
            else {
                if (_GrpPlayback.IsMaximized) {
                    _GrpPlayback.IsMaximized = false;
                }
                if (EnvironmentManager.Instance.Mode != Mode.ClientLive) {
                    // buttonStop_Click sends PlayStop and also sets the mode to ClientPlayback,
                    // which is why ClientLive is set again afterwards.
                    buttonStop_Click(this, new EventArgs());
                }
                foreach (ImageViewerControl cv in _ImageViewerControlList) {
                    cv.EnableVisibleHeader = false;
                    cv.EnableLiveStreamInformation = true;
                    _PanelVideo.setNameText(cv, ((cv as ImageViewerControl).Tag as Item).Name);
                    cv.Connect();
                    cv.StartLive();
                }
                if (EnvironmentManager.Instance.Mode != Mode.ClientLive) {
                    EnvironmentManager.Instance.Mode = Mode.ClientLive;
                }

                _TxtPlaybackTime.Text = "LIVE!";

                if (null != _selectedItem) {
                    // In live mode digital zoom is off for cameras whose "PTZ" property is "Yes",
                    // so the wheel drives the camera's zoom instead.
                    DigitalZoomEnabled = !_selectedItem.Properties["PTZ"].Equals("Yes");
                }

                foreach (FixedLiveForm flf in fixedLiveFormsList) {
                    flf.SetLiveMode();
                }
            }

            updateModeButton();

            if (showDiagnoseOverlay) {
                UpdateDiagnoseLevel(3);
            }
            else {
                UpdateDiagnoseLevel(0);
            }
        }

        private void Control_LiveStreamInformationEvent(object sender, LiveStreamInformationEventArgs liveInformation) {
          
        }

        /// <summary>
        /// Playback controls are enabled only in ClientPlayback. The Live button swaps its Webdings
        /// glyph and font size to show which mode a click will enter.
        /// </summary>
        private void updateModeButton() {
            
            _TxtPlaybackTime.Enabled = (EnvironmentManager.Instance.Mode == Mode.ClientPlayback);
            _BtnSeqPrev.Enabled = (EnvironmentManager.Instance.Mode == Mode.ClientPlayback);
            _BtnPlayRev.Enabled = (EnvironmentManager.Instance.Mode == Mode.ClientPlayback);
            _BtnPrevImage.Enabled = (EnvironmentManager.Instance.Mode == Mode.ClientPlayback);
            _BtnPause.Enabled = (EnvironmentManager.Instance.Mode == Mode.ClientPlayback);
            _BtnNextImage.Enabled = (EnvironmentManager.Instance.Mode == Mode.ClientPlayback);
            _BtnPlayForw.Enabled = (EnvironmentManager.Instance.Mode == Mode.ClientPlayback);
            _BtnSeqNext.Enabled = (EnvironmentManager.Instance.Mode == Mode.ClientPlayback);
            if (EnvironmentManager.Instance.Mode == Mode.ClientPlayback) {
                _BtnLive.HoverText = "N";
                _BtnLive.DownText = "N";
                _BtnLive.DefaultText = "N";
                _BtnLive.DisabledText = "N";
                _BtnLive.Font = new Font("Webdings", 28.25F, (FontStyle)(FontStyle.Regular), GraphicsUnit.Point, ((Byte)(2)));
            }
            else {
                _BtnLive.HoverText = "·";
                _BtnLive.DownText = "·";
                _BtnLive.DefaultText = "·";
                _BtnLive.DisabledText = "·";
                _BtnLive.Font = new Font("Webdings", 20.25F, (FontStyle)(FontStyle.Regular), GraphicsUnit.Point, ((Byte)(2)));
            }
            _BtnLive.Refresh();
        }

        /// <summary>
        /// The sender is the chosen preset Item. Sending TriggerCommand to its FQID activates that
        /// preset.
        /// </summary>
        private void _PanelVideo_comboPresetSelectionChanged(object sender, System.EventArgs e) {
            Item cameraWithPreset = sender as Item;
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(MessageId.Control.TriggerCommand), cameraWithPreset.FQID);
        }

        /// <summary>
        /// Applies only to the selected viewer. Other viewers keep whatever zoom setting they had.
        /// </summary>
        private bool DigitalZoomEnabled {
            get { return digitalZoomEnabled; }
            set {
                digitalZoomEnabled = value;
                if (_SelectedImageViewerControl != null){
                    _SelectedImageViewerControl.EnableDigitalZoom = digitalZoomEnabled;
                }
            }
        }

        /// <summary>
        /// Without digital zoom, the wheel sends ZoomIn for a positive Delta and ZoomOut for a
        /// negative one to the selected camera; a zero Delta does nothing.
        /// </summary>
        private void _imageViewerControl1_MouseWheel(object sender, MouseEventArgs e) {
            if (!digitalZoomEnabled){
                if (e.Delta > 0){
                    EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("Control.PTZMoveCommand", "ZoomIn"), _selectedItem.FQID);
                }
                else if (e.Delta < 0){
                    EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("Control.PTZMoveCommand", "ZoomOut"), _selectedItem.FQID);
                }
            }
        }

        /// <summary>
        /// Returns the direct children of Kind.Preset, or an empty list when there are none. The
        /// count decides digital versus PTZ zoom in updateImageViewerControlSelection.
        /// </summary>
        public List<Item> getPTZPresetList(Item checkItem) {
            List<Item> returnValue = new List<Item>();

            List<Item> items = checkItem.GetChildren();
            if (items != null && items.Count > 0) {
                foreach (Item item in items) {
                    if (item.FQID.Kind == Kind.Preset) {
                        returnValue.Add(item);
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Builds a credential cache for the chosen scheme and loads the site. A null site item
        /// means failure. Otherwise the site is registered, followed by each child site, with
        /// status shown on the splash.
        /// </summary>
        private bool LoginToMultiSiteCalbeviaServer() {

            if (!serverUrl.StartsWith("http")) {
                serverUrl = "http://" + serverUrl;
            }

            string auth = "Basic";
            if (authentication != 0){
                auth = "Negotiate";
            }

            Uri uri = new Uri(serverUrl);
            _credentialCache = VideoOS.Platform.Login.Util.BuildCredentialCache(uri, user, password, auth);
            Item siteItem = VideoOS.Platform.SDK.Environment.LoadSiteItem(false, uri, _credentialCache);
            if (siteItem == null)
                return false;
            SplashScreen.SetStatus("Adding site " + siteItem.Name + "...");

            AddSite(siteItem, _credentialCache);

            if (siteItem.HasChildren == VideoOS.Platform.HasChildren.Yes) {
                foreach (Item siteSubItem in siteItem.GetChildren()) {
                    SplashScreen.SetStatus("Adding site " + siteSubItem.Name + "...");
                    AddSite(siteSubItem, _credentialCache);
                }
            }
            return true;
        }

        /// <summary>
        /// Registers credentials for the item's server URI, adds the server to the SDK environment,
        /// then recurses into every child.
        /// </summary>
        private void AddSite(Item parent, CredentialCache credentialCache) {
            AddUriToCache(credentialCache, parent);
            VideoOS.Platform.SDK.Environment.AddServer(parent, credentialCache, false);
            foreach (Item item in parent.GetChildren()) {
                AddSite(item, credentialCache);
            }
        }

        /// <summary>
        /// CredentialCache.Add throws for a URI and scheme pair that is already present; the
        /// exception is ignored, so servers reached more than once in the tree are harmless.
        /// Children are visited recursively.
        /// </summary>
        private void AddUriToCache(CredentialCache cc, Item item) {

            string auth = "Basic";
            if (authentication != 0) {
                auth = "Negotiate";
            }
            try {
                cc.Add(item.FQID.ServerId.Uri, auth, new NetworkCredential(user, password));
            }
            catch (Exception e) {
            }
            foreach (Item subItem in item.GetChildren()) {
                AddUriToCache(cc, subItem);
            }
        }

        /// <summary>
        /// All cameras across servers and folders, flattened by FindAllCameras and reduced to one
        /// Item per ObjectId.
        /// </summary>
        public List<Item> getAllCamerasFromCurrentServers() {
            return RemoveDuplicates(FindAllCameras(Configuration.Instance.GetItemsByKind(Kind.Camera)));
        }

        /// <summary>
        /// Returns the first item whose name, lower-cased, is a prefix of itemname. "Entrance Cam
        /// 2" matches an item named "Entrance Cam", and also one named "Entrance" if that comes
        /// first, so results depend on list order.
        /// </summary>
        public Item GetItemByName(string itemname, Guid kind) {
            List<Item> cameraList = FindAllItemsOfKind(VideoOS.Platform.Configuration.Instance.GetItemsByKind(kind),
                                                       kind);
            foreach (Item it in cameraList) {
                if (itemname.ToLower().StartsWith(it.Name.ToLower())) {
                    return it;
                }
            }
            return null;
        }

        public static List<Item> FindAllItemsOfKind(Guid kind) {
            return FindAllItemsOfKind(Configuration.Instance.GetItemsByKind(kind), kind);
        }

        /// <summary>
        /// Recursive walk: a non-folder item is kept when its Kind matches. Folder-type items are
        /// descended only when they are servers, folders or of the searched kind; other folder
        /// types are skipped.
        /// </summary>
        public static List<Item> FindAllItemsOfKind(List<Item> folders, Guid kind) {
            List<Item> returnList = new List<Item>();
            foreach (Item item in folders) {
                if (item.FQID.FolderType == FolderType.No) {
                    if (item.FQID.Kind == kind) {
                        returnList.Add(item);
                    }
                }
                else if (item.FQID.Kind == Kind.Server || item.FQID.Kind == kind || item.FQID.Kind == Kind.Folder) {
                    returnList.AddRange(FindAllItemsOfKind(item.GetChildren(), kind));
                }
            }
            return returnList;
        }

        /// <summary>
        /// Same walk as FindAllItemsOfKind with the kind fixed to cameras.
        /// </summary>
        public static List<Item> FindAllCameras(List<Item> folders) {
            List<Item> returnList = new List<Item>();
            foreach (Item item in folders) {
                if (item.FQID.FolderType == FolderType.No) {
                    if (item.FQID.Kind == Kind.Camera) {
                        returnList.Add(item);
                    }
                }
                else if (item.FQID.Kind == Kind.Server || item.FQID.Kind == Kind.Camera ||
                         item.FQID.Kind == Kind.Folder) {
                    returnList.AddRange(FindAllCameras(item.GetChildren()));
                }
            }
            return returnList;
        }

        /// <summary>
        /// Keeps the first Item for each ObjectId and preserves order; the Hashtable only records
        /// which ids have been seen.
        /// </summary>
        public static List<Item> RemoveDuplicates(List<Item> list) {
            Hashtable ht = new Hashtable();
            List<Item> returnList = new List<Item>();
            foreach (Item item in list) {
                if (ht[item.FQID.ObjectId] == null) {
                    ht[item.FQID.ObjectId] = "AllReadyAdded";
                    returnList.Add(item);
                }
            }
            return returnList;
        }

        /// <summary>
        /// Draws the camera name and text onto a 400x200 bitmap docked top-left on the selected
        /// viewer and hides the viewer header. It requires a selected viewer and item. The
        /// non-short-circuit | evaluates both flags, and either being true is enough.
        /// </summary>
        public void setOverlay(String text, bool isPlaybackOverlay) {
            if (isOverlayDrawn | isPlaybackOverlay) {
                _SelectedImageViewerControl.EnableVisibleHeader = false;
                System.Drawing.Bitmap b = new Bitmap(400, 200);
                using (Graphics g = Graphics.FromImage(b)) {
                    g.DrawString(_selectedItem.Name + " - " + text, new Font("Calibri", 12, FontStyle.Bold), Brushes.White, 10,
                                  5);
                }
                _SelectedImageViewerControl.SetOverlay(b, 1, false, false, false, 1, DockStyle.Top, DockStyle.Left,
                                                        0, 0);
            }
        }

        /// <summary>
        /// Selects the viewer whose microphone button was clicked, then toggles the audio checkbox,
        /// whose CheckedChanged handlers re-bind and start or stop audio.
        /// </summary>
        private void _PanelVideo_MicButtonClicked(object sender, EventArgs e) {
            _SelectedImageViewerControl = (sender as ImageViewerControl);
            updateImageViewerControlSelection();
            checkBoxAudio.Checked = !checkBoxAudio.Checked;
        }

        /// <summary>
        /// Ends push-to-talk. Clearing isSpeaking lets the tool panels auto-hide again.
        /// </summary>
        private void _PanelVideo_speakerButtonMouseUp(object sender, EventArgs e) {
            isSpeaking = false;
            OnMouseUpTalk(this, null);
        }

        /// <summary>
        /// Starts push-to-talk on the viewer whose speaker button was pressed. While isSpeaking is
        /// set, _TimerHidePanels_Tick keeps the panels visible.
        /// </summary>
        private void _PanelVideo_speakerButtonMouseDown(object sender, EventArgs e) {
            isSpeaking = true;
            _SelectedImageViewerControl = sender as ImageViewerControl;
            
            updateImageViewerControlSelection();
            OnMouseDownTalk(this, null);
        }

        /// <summary>
        /// Designer-wired handler. checkBoxAudio_CheckedChanged is attached only after the first
        /// call to updateAudioPlayState, after which both handlers run on each change.
        /// </summary>
        private void checkBoxAudio_CheckedChanged_1(object sender, EventArgs e) {
            updateAudioSources();
        }
        

        private VideoOS.Platform.Client.AudioPlayerControl _audioPlayerControl1;
        private VideoOS.Platform.Data.OutgoingSpeakerController _outgoingSpeakerController;

        /// <summary>
        /// Called once during initializeConnection. It creates the audio player, adding it to the
        /// form's controls, and the outgoing speaker controller with its error, enable-state and
        /// meter events.
        /// </summary>
        private void loadAudioDialog() {
            _audioPlayerControl1 = ClientControl.Instance.GenerateAudioPlayerControl();
            this.Controls.Add(_audioPlayerControl1);

            _outgoingSpeakerController = new OutgoingSpeakerController();
            _outgoingSpeakerController.UIHandle = this;

            _outgoingSpeakerController.OutgoingAudioErrorTextEvent += new EventHandler(AudioController_OutgoingAudioErrorTextEvent);
            _outgoingSpeakerController.OutgoingAudioTransmitEnableStateChangedEvent += new EventHandler(AudioController_OutgoingAudioTransmitEnableStateChangedEvent);
            _outgoingSpeakerController.OutgoingAudioMeterEvent += new OutgoingSpeakerController.OutgoingAudioMeterEventHandler(AudioController_OutgoingAudioMeterEvent);
            _outgoingSpeakerController.DoRetryConnect = true;
        }

        /// <summary>
        /// Re-binds audio to the selected camera. It disconnects the player, closes any outgoing
        /// speaker link and clears _fromPCMicInitialised, then enables listening only if the camera
        /// has a microphone and opens a PC-mic link when it has a speaker. Without a selected
        /// viewer only the player is disconnected.
        /// </summary>
        public void updateAudioSources() {
            _audioPlayerControl1.Disconnect();
            if (null != _SelectedImageViewerControl) {
                _selectedItem.GetRelated();

                _outgoingSpeakerController.Close(0);
                _fromPCMicInitialised = false;
                _outgoingSpeakerController.OutgoingAudioErrorText = "";

                Item mbItem = getMicrophone(_selectedItem);
                if (null != mbItem) {
                    checkBoxAudio.Enabled = true;
                    _audioPlayerControl1.MicrophoneFQID = mbItem.FQID;
                    _audioPlayerControl1.Initialize();
                    updateAudioPlayState(checkBoxAudio.Checked);
                }
                else {
                    checkBoxAudio.Enabled = false;
                }
                Item spItem = getSpeaker(_selectedItem);
                if (null != spItem) {
                    InitialisePCMicToSpeaker(spItem);
                }
            }
        }

        /// <summary>
        /// First related item of Kind.Microphone, or null when there is none or GetRelated returns
        /// null.
        /// </summary>
        public Item getMicrophone(Item checkItem) {
            List<Item> relatedItems = checkItem.GetRelated();
            if (null != relatedItems) {
                foreach (Item item in relatedItems) {
                    if (item.FQID.Kind == Kind.Microphone) {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// First related item of Kind.Speaker, or null when there is none or GetRelated returns
        /// null.
        /// </summary>
        public Item getSpeaker(Item checkItem) {
            List<Item> relatedItems = checkItem.GetRelated();
            if (null != relatedItems) {
                foreach (Item item in relatedItems) {
                    if (item.FQID.Kind == Kind.Speaker) {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only the disabled image is set here; updateAudioPlayState sets the on and off images.
        /// </summary>
        private void checkBoxAudio_EnabledChanged(object sender, EventArgs e) {
            if (!checkBoxAudio.Enabled) {
                checkBoxAudio.BackgroundImage = Properties.Resources.speaker_disabled;
            }
        }

        private void checkBoxAudio_CheckedChanged(object sender, EventArgs e) {
            updateAudioPlayState(checkBoxAudio.Checked);
        }

        /// <summary>
        /// Detaching the handler while setting Checked stops the assignment from re-entering this
        /// method. Audio plays only if the checkbox is both enabled and checked, using live
        /// streaming in ClientLive and browsing otherwise.
        /// </summary>
        private void updateAudioPlayState(bool isAudio) {
            checkBoxAudio.CheckedChanged -= checkBoxAudio_CheckedChanged;
            checkBoxAudio.Checked = isAudio;
            checkBoxAudio.CheckedChanged += checkBoxAudio_CheckedChanged;

            if (_audioPlayerControl1 == null) {
                return;
            }

            if (this.checkBoxAudio.Enabled && this.checkBoxAudio.Checked) {
                checkBoxAudio.BackgroundImage = Properties.Resources.speaker_on;
                _audioPlayerControl1.Connect();
                if (EnvironmentManager.Instance.Mode == Mode.ClientLive) {
                    _audioPlayerControl1.StartLive();
                }
                else {
                    _audioPlayerControl1.StartBrowse();
                }
            }
            else {
                checkBoxAudio.BackgroundImage = Properties.Resources.speaker_off;
                _audioPlayerControl1.Disconnect();
            }
        }

        /// <summary>
        /// Set by InitialisePCMicToSpeaker and cleared by updateAudioSources. Talk start and stop
        /// are ignored while it is false.
        /// </summary>
        private bool _fromPCMicInitialised = false;
        private bool _fromPCMic = true;
        private bool isSpeaking;

        private System.IO.FileStream soundFileStream;

        /// <summary>
        /// Connects the PC microphone to the speaker once per camera selection, since
        /// updateAudioSources clears the flag on each re-bind.
        /// </summary>
        private void InitialisePCMicToSpeaker(Item speak) {
            if (!_fromPCMicInitialised) {
                _outgoingSpeakerController.Close(0);
                _outgoingSpeakerController.Init(ClientControl.Instance.GeneratePcAudioRecorder());
                _outgoingSpeakerController.Connect(speak.FQID, 0);
                _fromPCMicInitialised = true;
            }
        }
        
        /// <summary>
        /// Shows the controller's latest error text beside the level meter.
        /// </summary>
        private void AudioController_OutgoingAudioErrorTextEvent(object sender, EventArgs e) {
            errorProviderSpeaker.SetError(progressBarMeter, _outgoingSpeakerController.OutgoingAudioErrorText);
        }

        /// <summary>
        /// The meter is shown even when no speaker link exists; transmission starts only when one
        /// does.
        /// </summary>
        private void OnMouseDownTalk(object sender, MouseEventArgs e) {
            progressBarMeter.Visible = true;
            if (!_fromPCMicInitialised) return;
            _outgoingSpeakerController.TransmitStart();
        }

        private void OnMouseUpTalk(object sender, MouseEventArgs e) {
            if (!_fromPCMicInitialised) return;
            _outgoingSpeakerController.TransmitStop();
            progressBarMeter.Visible = false;
        }

        /// <summary>
        /// When transmission becomes disabled, talking stops. The stop is only scheduled when the
        /// event is raised off the UI thread.
        /// </summary>
        private void AudioController_OutgoingAudioTransmitEnableStateChangedEvent(object sender, EventArgs e) {
            bool enableState = _outgoingSpeakerController.OutgoingAudioTransmitEnableState;
            if (this.InvokeRequired) {
                this.BeginInvoke(new MethodInvoker(delegate {
                    if (!enableState) {
                        OnMouseUpTalk(this, null);
                    }
                }));
            }
        }

        private VideoOS.Platform.Data.AudioStreamPlayer _audioStreamPlayer;

        /// <summary>
        /// Copies the outgoing audio level into the meter, marshalling to the UI thread when
        /// needed.
        /// </summary>
        private void AudioController_OutgoingAudioMeterEvent(object sender, OutgoingSpeakerController.OutgoingAudioMeterEventArgs e) {
            if (this.InvokeRequired) {
                this.BeginInvoke(new MethodInvoker(delegate {
                    progressBarMeter.Value = e.OutgoingAudioMeter;
                }));
            }
            else {
                progressBarMeter.Value = e.OutgoingAudioMeter;
            }
        }

        /// <summary>
        /// Toggles modes. From playback it returns to live, keeping playTime; from live it starts
        /// playback 20 s in the past, so 12:00:20 gives 12:00:00.
        /// </summary>
        private void _BtnLive_Click(object sender, EventArgs e) {
            if (EnvironmentManager.Instance.Mode == Mode.ClientPlayback) {
                setPlaybackMode(false, playTime);
            }
            else {
                playTime = DateTime.Now.AddSeconds(-20);
                setPlaybackMode(true, playTime);
            }
        }

        /// <summary>
        /// Playback is forced off unless allowed in settings. When playback was already running
        /// (speed non-zero), it stops it and creates a fresh controller at the new time, then jumps
        /// there and resumes in the previous direction and speed.
        /// </summary>
        public void setPlaybackMode(bool isPlayback, DateTime dateTime) {
            playTime = dateTime.ToLocalTime();
            if (!_AllowPlayback) {
                isPlayback = false;
            }
            this.isPlaybackDateTimeSet = isPlayback;
            if (isPlayback) {
                _TxtPlaybackTime.Text = playTime.ToLocalTime().ToString();
                double tmpSpeed = _speed1;
                if (tmpSpeed != 0) {
                    buttonStop_Click(this, new EventArgs());
                    _playbackControllerFQID = ClientControl.Instance.GeneratePlaybackController();
                    _playbackController = ClientControl.Instance.GetPlaybackController(_playbackControllerFQID);
                    _playbackController.Init();
                    _playbackController.PlaybackMode = PlaybackController.PlaybackModeType.Stop;
                    _playbackController.PlaybackTime = playTime;
                }
                setUpImageViewer();
                gotoPlaybackTime();
                // gotoPlaybackTime resets _speed1 to 0, so the saved speed is halved before
                // calling the play handler, which doubles it when the direction is unchanged.
                // Forward at 4x becomes 2, then doubles back to 4; 1x becomes 0.5 and then 1. The
                // 500 ms pause lets the Goto take effect first.
                if (tmpSpeed != 0 && isPlayForward) {
                    Thread.Sleep(500);
                    _speed1 = tmpSpeed / 2;
                    OnForward1Click(this, new EventArgs());
                }
                else if (tmpSpeed != 0) {
                    Thread.Sleep(500);
                    _speed1 = tmpSpeed / 2;
                    OnReverse1Click(this, new EventArgs());
                }
            }
            else {
                setUpImageViewer();
            }
        }

        /// <summary>
        /// Stops playback, forces ClientPlayback mode and shows speed 0.
        /// </summary>
        private void buttonStop_Click(object sender, System.EventArgs e) {
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("SmartClient.PlaybackCommand",
                new PlaybackCommandData()
                {
                    Command = "PlayStop"
                }));
            EnvironmentManager.Instance.Mode = VideoOS.Platform.Mode.ClientPlayback;
            _speed1 = 0;
            _LblSpeed.Text = _speed1.ToString() + "x";
        }

        private double _speed1 = 0;
        private bool isPlayForward = true;
        private System.Windows.Forms.Timer skipTimer;

        /// <summary>
        /// The first press, or a press after forward play, plays reverse at 1x; each further press
        /// doubles, giving 2x, 4x, 8x. The label shows a leading minus.
        /// </summary>
        private void OnReverse1Click(object sender, EventArgs e) {
            if (_speed1 == 0 || isPlayForward) {
                _speed1 = 1;
            }
            else {
                _speed1 *= 2;
            }
            isPlayForward = false;
            _LblSpeed.Text = "-" + _speed1.ToString() + "x";
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("SmartClient.PlaybackCommand",
                new PlaybackCommandData()
                {
                    Command = "PlayReverse",
                    Speed = _speed1
                }));
        }

        /// <summary>
        /// The first press, or a press after reverse play, plays forward at 1x; each further press
        /// doubles.
        /// </summary>
        private void OnForward1Click(object sender, EventArgs e) {
            if (_speed1 == 0 || !isPlayForward) {
                _speed1 = 1;
            }
            else {
                _speed1 *= 2;
            }
            isPlayForward = true;
            _LblSpeed.Text = _speed1.ToString() + "x";
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("SmartClient.PlaybackCommand",
                new PlaybackCommandData()
                {
                    Command = "PlayForward",
                    Speed = _speed1
                }));
        }

        /// <summary>
        /// Jumps all viewers to playTime at speed 0, showing a still image.
        /// </summary>
        private void gotoPlaybackTime() {
            _speed1 = 0.0;
            PlaybackCommandData pd = new PlaybackCommandData();
            pd.Command = "Goto";
            pd.DateTime = playTime;
            pd.Speed = _speed1;
            _LblSpeed.Text = _speed1.ToString() + "x";
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("SmartClient.PlaybackCommand",
                                                                                            pd));
        }

        /// <summary>
        /// Stops, jumps to the previous recording sequence, then restarts the 1 s skip timer.
        /// _speed1 is not reset here, so skipTimer_Tick can resume at the same speed and direction.
        /// </summary>
        private void _BtnSeqPrev_Click(object sender, EventArgs e) {
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("SmartClient.PlaybackCommand",
                new PlaybackCommandData()
                {
                    Command = "PlayStop",
                }));
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("SmartClient.PlaybackCommand",
                new PlaybackCommandData()
                {
                    Command = "PreviousSequence"
                }));
            if (skipTimer == null){
                skipTimer = new System.Windows.Forms.Timer();
                skipTimer.Interval = 1000;
                skipTimer.Tick += skipTimer_Tick;
            }
            skipTimer.Stop();
            skipTimer.Start();
        }

        /// <summary>
        /// Same as the previous-sequence handler, but jumps to the next sequence.
        /// </summary>
        private void _BtnSeqNext_Click(object sender, EventArgs e) {
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("SmartClient.PlaybackCommand",
                new PlaybackCommandData()
                {
                    Command = "PlayStop"
                }));
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("SmartClient.PlaybackCommand",
                new PlaybackCommandData()
                {
                    Command = "NextSequence"
                }));
            if(skipTimer == null){
                skipTimer = new System.Windows.Forms.Timer();
                skipTimer.Interval = 1000;
                skipTimer.Tick += skipTimer_Tick;
            }
            skipTimer.Stop();
            skipTimer.Start();
        }

        /// <summary>
        /// One-shot resume after a sequence jump; nothing is sent when playback was paused (_speed1
        /// 0).
        /// </summary>
        private void skipTimer_Tick(object sender, EventArgs e) {
            skipTimer.Stop();
            if (_speed1 > 0) {
                if (isPlayForward) {
                    EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("SmartClient.PlaybackCommand",
new PlaybackCommandData() { Command = "PlayForward", Speed = _speed1 }));
                }
                else{
                    EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("SmartClient.PlaybackCommand",
    new PlaybackCommandData() { Command = "PlayReverse", Speed = _speed1 }));
                }
            }
        }

        /// <summary>
        /// Steps one image back in playback.
        /// </summary>
        private void _BtnPrevImage_Click(object sender, EventArgs e) {
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("SmartClient.PlaybackCommand",
                new PlaybackCommandData()
                {
                    Command = "Previous"
                }));
        }

        /// <summary>
        /// Steps one image forward in playback.
        /// </summary>
        private void _BtnNextImage_Click(object sender, EventArgs e) {
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("SmartClient.PlaybackCommand",
                new PlaybackCommandData()
                {
                    Command = "Next"
                }));
        }

        /// <summary>
        /// PlayStop or Goto in playback mode restarts the back-to-live countdown, so idle playback
        /// returns to live. Any other command, such as playing or stepping, stops the countdown.
        /// </summary>
        private object PlaybackStatusChangedHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID sender) {
            PlaybackCommandData pcd = (PlaybackCommandData)message.Data;
            if (pcd.Command == "PlayStop" || pcd.Command == "Goto") {
                if (EnvironmentManager.Instance.Mode == Mode.ClientPlayback) {
                    resetBackToLiveTimer();
                }
            }
            else {
                _TimerAutoLive.Stop();
            }
            return null;
        }

        /// <summary>
        /// Only time indications without a sender FQID update the playback time box and playTime;
        /// others are ignored.
        /// </summary>
        private object PlaybackTimeChangedHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID sender) {
            DateTime playbackTime = (DateTime)message.Data;
            if (sender == null) {
                _TxtPlaybackTime.Text = playbackTime.ToLocalTime().ToShortDateString() + "  "
                                        + playbackTime.ToLocalTime().ToLongTimeString();
                playTime = playbackTime;
            }
            return null;
        }

        private void _SelectedImageViewerControl_RecordedImageReceivedEvent(object sender, RecordedImageReceivedEventArgs e)
        {
            
        }

        /// <summary>
        /// Tray double-click toggles the window.
        /// </summary>
        private void _NotifySmartDeskAlarm_MouseDoubleClick(object sender, MouseEventArgs e) {
            if (_isApplicationVisible) {
                this.HideWindow();
            }
            else {
                ShowWindow();
            }
        }

        /// <summary>
        /// Disconnects every viewer stream while hidden and hides all owned forms with the main
        /// form; ShowWindow reconnects them.
        /// </summary>
        public override void HideWindow() {
            if (null != _ImageViewerControlList) {
                foreach (ImageViewerControl cv in _ImageViewerControlList) {
                    cv.Disconnect();
                }
            }

            foreach (Form cf in this.OwnedForms) {
                (cf as CustomForm).HideWindow();
            }
            base.HideWindow();
            _isApplicationVisible = false;
        }

        /// <summary>
        /// Minimizing is routed to hiding, so the window goes to the tray instead of the taskbar.
        /// </summary>
        public override void MinimizeWindow() {
            HideWindow();
        }

        /// <summary>
        /// Owned forms are reshown except the alarm list, which returns only if it was open, and
        /// the preview popup, which appears only on hover. Viewers reconnect, the selected one gets
        /// focus, and the form is made topmost and its top buttons raised above the preview group.
        /// </summary>
        public override void ShowWindow() {
            base.ShowWindow();

            foreach (CustomForm cf in this.OwnedForms) {
                // skip alarm window; it gets only shown, when a new alarm arrives.
                if (cf == alarmListForm) {
                    if (alarmListForm.IsShown) {
                        cf.ShowWindow();
                    }
                }
                else if (cf != alarmPreviewForm) {
                    cf.ShowWindow();
                }
            }

            // reconnect live streams
            if (null != _ImageViewerControlList) {
                foreach (ImageViewerControl cv in _ImageViewerControlList) {
                    cv.Connect();
                }
                if (null != _SelectedImageViewerControl) {
                    _SelectedImageViewerControl.Focus();
                }
            }
            _camerasComboBox.Invalidate();

            _isApplicationVisible = true;
            this.TopMost = true;
            this.BringToFront();
            _BtnShowAlarmListTop.BringToFront();
            _BtnTopAlarmNext.BringToFront();
            _BtnTopAlarmPrev.BringToFront();

            _GrpAlarmPreview.Invalidate();
        }

        /// <summary>
        /// Tray menu dispatch. Configuration may first require the access form, which checks input
        /// against the stored ConfigAccessHash; anything but OK aborts.
        /// </summary>
        private void menuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e) {
            if (e.ClickedItem == tsm_Show) {
                ShowWindow();
            }
            else if (e.ClickedItem == tsm_Hide) {
                HideWindow();
            }
            else if (e.ClickedItem == tsm_Config) {

                if (Properties.Settings.Default.NeedConfigLogin)
                {
                    ConfigAccessForm caf = new ConfigAccessForm(Properties.Settings.Default.ConfigAccessHash);
                    if (DialogResult.OK != caf.ShowDialog(this))
                    {
                        return;
                    }
                }
                showConfiguration();
            }
            else if (e.ClickedItem == tsm_help) {
                Process helpP = new Process();
                // Opens the manual PDF from a Manual folder beside the executable through the
                // shell.
                helpP.StartInfo.FileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Manual\\SmartAlarmDesk_Manual.pdf";
                helpP.Start();
            }
            else if (e.ClickedItem == tsm_Exit) {
                this.Close();
            }
        }

        private void Flf_FormMinimizedEvent(object sender, EventArgs e)
        {
            updateLiveFormsMenu();
        }

        /// <summary>
        /// Opens the saved live windows from LiveFormsProperties XML: a FixedLiveForms root with
        /// fixed_live_form entries carrying formid, optional name, locX, locY, width, height and
        /// camera id children. Unnamed windows get "Live Window N" with N counting from 1. A parse
        /// error stops loading the rest, but windows already opened stay, and the menu is rebuilt
        /// in any case.
        /// </summary>
        private void loadLiveForms()
        {
            if (InvokeRequired){
                loadLiveFormsDelegate d = new loadLiveFormsDelegate(loadLiveForms);
                Invoke(d, new Object[] {});
                return;
            }

            XmlDocument xmldoc = new XmlDocument();
            string strXML = Properties.Settings.Default.LiveFormsProperties;
            try {
                xmldoc.LoadXml(strXML);
                XmlNodeList fixedLiveForms = xmldoc.SelectSingleNode("FixedLiveForms").SelectNodes("fixed_live_form");
                int i = 1;
                foreach (XmlNode fixedLiveForm in fixedLiveForms){
                    Guid lfi = Guid.Parse(fixedLiveForm.Attributes["formid"].InnerText);
                    string liveFormName = "Live Window " + i.ToString();
                    if (null != fixedLiveForm.Attributes["name"]){
                        liveFormName = fixedLiveForm.Attributes["name"].InnerText;
                    }
                    int xPos = int.Parse(fixedLiveForm.Attributes["locX"].InnerText);
                    int yPos = int.Parse(fixedLiveForm.Attributes["locY"].InnerText);
                    int width = int.Parse(fixedLiveForm.Attributes["width"].InnerText);
                    int height = int.Parse(fixedLiveForm.Attributes["height"].InnerText);

                    List<Guid> cameraids = new List<Guid>();
                    foreach (XmlNode fixedLiveFormCamera in fixedLiveForm.SelectNodes("camera")){
                        Guid camObjectId = Guid.Parse(fixedLiveFormCamera.Attributes["id"].InnerText);
                        cameraids.Add(camObjectId);
                    }
                    FixedLiveForm flf = new FixedLiveForm(this, lfi, new Point(xPos, yPos), new Size(width, height),
                                                          cameraids, liveFormName);
                    fixedLiveFormsList.Add(flf);
                    flf.PropertiesChangedEvent += Flf_PropertiesChangedEvent;
                    flf.FormClosedAndDeletedEvent += Flf_FormClosedAndDeletedEvent;
                    flf.FormMinimizedEvent += Flf_FormMinimizedEvent;
                    flf.Show();
                    i++;
                }
            }
            catch (Exception e){ }
            updateLiveFormsMenu();
        }

        delegate void loadLiveFormsDelegate();

        private void Flf_FormClosedAndDeletedEvent(object sender, EventArgs e) {
            FixedLiveForm sFlf = sender as FixedLiveForm;
            this.RemoveFixedLiveForm(sFlf);
        }

        /// <summary>
        /// Drops the form from the list and removes its XML entry by case-insensitive formid
        /// comparison, then saves and rebuilds the menu. If the stored XML does not parse, nothing
        /// is saved and the menu is not rebuilt.
        /// </summary>
        private void RemoveFixedLiveForm(FixedLiveForm liveForm) {

            fixedLiveFormsList.Remove(liveForm);

            XmlDocument xmldoc = new XmlDocument();
            string strXML = Properties.Settings.Default.LiveFormsProperties;
            try {
                xmldoc.LoadXml(strXML);
                XmlNode fixedLiveForms = xmldoc.SelectSingleNode("FixedLiveForms");

                foreach (XmlNode fixedLiveFormCfg in fixedLiveForms.SelectNodes("fixed_live_form")) {
                    string lfi = fixedLiveFormCfg.Attributes["formid"].InnerText;
                    if (liveForm.LiveFormId.ToString().ToLower().Equals(lfi.ToLower())) {
                        fixedLiveForms.RemoveChild(fixedLiveFormCfg);
                        break;
                    }
                }
                Properties.Settings.Default.LiveFormsProperties = xmldoc.OuterXml;
                Properties.Settings.Default.Save();
                updateLiveFormsMenu();
            }
            catch (Exception e) { }
        }

        /// <summary>
        /// Replaces the form's XML entry with its current configuration node: any entry with the
        /// same formid is removed and the imported node appended. Stored text that is not valid XML
        /// is replaced by a new FixedLiveForms root.
        /// </summary>
        private void Flf_PropertiesChangedEvent(object sender, EventArgs e) {
            FixedLiveForm flf = sender as FixedLiveForm;
            XmlNode configNode = flf.GetConfigurationNode;
            XmlDocument xmldoc = new XmlDocument();
            string strXML = Properties.Settings.Default.LiveFormsProperties;
            XmlNode fixedLiveForms;
            try {
                xmldoc.LoadXml(strXML);
            }
            catch (Exception ex) {
                XmlElement root = xmldoc.CreateElement("FixedLiveForms");
                xmldoc.AppendChild(root);
            }
            fixedLiveForms = xmldoc.SelectSingleNode("FixedLiveForms");

            foreach (XmlNode fixedLiveFormCfg in fixedLiveForms.SelectNodes("fixed_live_form")) {
                string lfi = fixedLiveFormCfg.Attributes["formid"].InnerText;
                if (flf.LiveFormId.ToString().ToLower().Equals(lfi.ToLower())) {
                    fixedLiveForms.RemoveChild(fixedLiveFormCfg);
                    break;
                }
            }

            fixedLiveForms.AppendChild(xmldoc.ImportNode(configNode, true));
            Properties.Settings.Default.LiveFormsProperties = xmldoc.OuterXml;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Rebuilds the tray submenu from fixedLiveFormsList: an "add" entry, a separator when
        /// windows exist, then one submenu per window with a rename box, a show/hide item
        /// reflecting IsShown, and delete.
        /// </summary>
        private void updateLiveFormsMenu() {
            tsm_StaticLiveWindows.DropDownItems.Clear();

            ToolStripMenuItem newWindowItem = new ToolStripMenuItem();
            newWindowItem.Text = "Add new Live Window";
            newWindowItem.Click += ToolStripItem_NewWindow_Click;
            tsm_StaticLiveWindows.DropDownItems.Add(newWindowItem);

            if (fixedLiveFormsList.Count > 0) {
                tsm_StaticLiveWindows.DropDownItems.Add(new ToolStripSeparator());
            }

            foreach (FixedLiveForm flf in fixedLiveFormsList) {
                ToolStripMenuItem flfItem = new ToolStripMenuItem();
                flfItem.Tag = flf;
                flfItem.Text = (flf.FormName != null ? flf.FormName : "");

                ToolStripTextBox tstb = new ToolStripTextBox();
                tstb.Text = flf.FormName;
                tstb.Tag = flf;
                tstb.TextChanged += ToolStripTextBox_TextChanged;
                tstb.KeyUp += ToolStripTextBox_KeyUp;
                flfItem.DropDown.Items.Add(tstb);
                flfItem.DropDown.Items.Add(new ToolStripSeparator());

                ToolStripMenuItem flfShow = new ToolStripMenuItem();
                flfShow.Tag = flf;
                if (flf.IsShown) {
                    flfShow.Text = "Hide";
                }
                else {
                    flfShow.Text = "Show";
                }
                flfShow.Click += ToolStripItemShow_Click;

                flfItem.DropDown.Items.Add(flfShow);
                flfItem.DropDown.Items.Add(new ToolStripSeparator());

                ToolStripMenuItem flfDelete = new ToolStripMenuItem();
                flfDelete.Tag = flf;
                flfDelete.Text = "Delete";
                flfDelete.Click += ToolStripItem_Delete_Click;
                flfItem.DropDown.Items.Add(flfDelete);

                tsm_StaticLiveWindows.DropDownItems.Add(flfItem);
            }
        }

        /// <summary>
        /// Enter commits the rename to the menu text and the form's name, resets the box colour to
        /// white and reopens the submenu.
        /// </summary>
        private void ToolStripTextBox_KeyUp(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Return) {
                ToolStripTextBox item = sender as ToolStripTextBox;
                (item.OwnerItem as ToolStripMenuItem).Text = item.Text;
                (item.Tag as FixedLiveForm).FormName = item.Text;
                item.BackColor = System.Drawing.Color.White;
                ((item.OwnerItem as ToolStripMenuItem)).ShowDropDown();
            }
        }

        /// <summary>
        /// A coloured background marks an edit not yet committed with Enter.
        /// </summary>
        private void ToolStripTextBox_TextChanged(object sender, EventArgs e) {
            (sender as ToolStripTextBox).BackColor = System.Drawing.Color.LightSalmon;
        }

        /// <summary>
        /// Toggles the window and rebuilds the menu, so the item's label matches the new state.
        /// </summary>
        private void ToolStripItemShow_Click(object sender, EventArgs e) {
            FixedLiveForm flf = (sender as ToolStripMenuItem).Tag as FixedLiveForm;
            if (flf.IsShown) {
                flf.HideWindow();
            }
            else {
                flf.ShowWindow();
            }
            updateLiveFormsMenu();
        }

        /// <summary>
        /// New windows start at (0,0) with size 0x0, no cameras and the name "Live Window Nr. "
        /// plus count+1. They reach the settings only when they raise PropertiesChangedEvent.
        /// </summary>
        private void ToolStripItem_NewWindow_Click(object sender, EventArgs e) {
            FixedLiveForm flf = new FixedLiveForm(this, Guid.NewGuid(), new Point(0, 0), new Size(0, 0), new List<Guid>(), "Live Window Nr. "+(fixedLiveFormsList.Count+1).ToString());
            flf.PropertiesChangedEvent += Flf_PropertiesChangedEvent;
            flf.FormClosedAndDeletedEvent += Flf_FormClosedAndDeletedEvent;
            flf.FormMinimizedEvent += Flf_FormMinimizedEvent;
            flf.Show();
            fixedLiveFormsList.Add(flf);
            updateLiveFormsMenu();
        }

        /// <summary>
        /// Removes the saved entry and disposes the form.
        /// </summary>
        private void ToolStripItem_Delete_Click(object sender, EventArgs e) {
            FixedLiveForm flf = (sender as ToolStripMenuItem).Tag as FixedLiveForm;
            RemoveFixedLiveForm(flf);
            flf.Dispose();
            flf = null;
        }

        delegate void updateEventTriggerButtonDelegate();

        /// <summary>
        /// The tooltip names the trigger configured for the active alarm, or says none is defined.
        /// </summary>
        private void updateEventTriggerButton() {
            if (InvokeRequired){
                updateEventTriggerButtonDelegate d = new updateEventTriggerButtonDelegate(updateEventTriggerButton);
                Invoke(d, new object[] {});
                return;
            }

            string tooltip = "No trigger defined...";
            if (null != _currentlyActiveAlarmLine){
                Item item = getTriggerFor(_currentlyActiveAlarmLine);
                if (null != item){
                    tooltip = item.Name;
                }
            }
            _EventTriggerToolTip.SetToolTip(_BtnTriggerEvent, tooltip);
        }

        /// <summary>
        /// Builds the alarm's description string and looks up the trigger assigned to it in the
        /// server-side configuration for UserName.
        /// </summary>
        private Item getTriggerFor(VideoOS.Platform.Proxy.Alarm.AlarmLine alarm) {
            if (null != alarm) {
                string alarmString = SELRANO.SmartDesk.Alarm.Config.ServerSideConfigurationHive.getAlarmDescString(alarm);
                return SELRANO.SmartDesk.Alarm.Config.ServerSideConfigurationHive.Instance(UserName).getTriggerOf(alarmString);
            }
            return null;
        }

        /// <summary>
        /// With an active alarm that has a trigger, fires it: TriggerEvent items get TriggerCommand
        /// and Output items get OutputActivate; other kinds are ignored. Otherwise a dialog lets
        /// the user pick a trigger to fire once, and the choice is not stored as an assignment.
        /// </summary>
        private void _BtnTriggerEvent_Click(object sender, EventArgs e) {
            Item triggerItem = getTriggerFor(_currentlyActiveAlarmLine);
            if (null != _currentlyActiveAlarmLine && null != triggerItem) {
                lock (_currentlyActiveAlarmLine) {
                    if (null != triggerItem) {
                        if (triggerItem.FQID.Kind == Kind.TriggerEvent) {
                            EnvironmentManager.Instance.SendMessage(
                                new VideoOS.Platform.Messaging.Message(MessageId.Control.TriggerCommand), triggerItem.FQID);
                        }
                        else if (triggerItem.FQID.Kind == Kind.Output) {
                            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("Control.OutputActivate"),
                                    triggerItem.FQID);
                        }
                    }
                }
            }
            else {
                EventAssignementForm eaf = new EventAssignementForm(null, null);
                eaf.Owner = this;
                eaf.StartPosition = FormStartPosition.CenterParent;
                eaf.ShowDialog();

                if (eaf.DialogResult == DialogResult.OK) {
                    triggerItem = eaf.TriggerItem;
                    if (null != triggerItem) {
                        if (triggerItem.FQID.Kind == Kind.TriggerEvent) {
                            EnvironmentManager.Instance.SendMessage(
                                new VideoOS.Platform.Messaging.Message(MessageId.Control.TriggerCommand), triggerItem.FQID);
                        }
                        else if (triggerItem.FQID.Kind == Kind.Output) {
                            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("Control.OutputActivate"),
                                    triggerItem.FQID);
                        }
                    }
                }
                eaf.Dispose();
                eaf = null;
            }
        }

        /// <summary>
        /// The sender is object[] { bool fromAlarmList, AlarmLine }. The trigger item is enabled
        /// and named only when the alarm has an assigned trigger.
        /// </summary>
        private void _alarmLine_onItemRightClicked(object sender, EventArgs e) {
            _MnuAlarmTriggerEvent.Text = "Trigger Output";
            object[] parameterList = sender as object[];
            _ContextMenuCommandFromAlarmList = (bool)parameterList[0];
            _selectedAlarmLineOfContextMenu_AlarmPreview = parameterList[1] as VideoOS.Platform.Proxy.Alarm.AlarmLine;
            Item triggerItem = getTriggerFor(_selectedAlarmLineOfContextMenu_AlarmPreview);
            if (null != triggerItem) {
                _MnuAlarmTriggerEvent.Text = "Trigger " + triggerItem.Name;
                _MnuAlarmTriggerEvent.Enabled = true;
            }
            else {
                _MnuAlarmTriggerEvent.Enabled = false;
            }
            _ContextMenu_Alarm.Show(System.Windows.Forms.Cursor.Position);
        }

        /// <summary>
        /// Runs the chosen action for the right-clicked alarm: trigger, export, close or assign
        /// output. Closing removes the preview only when the server close succeeds. A dialog OK
        /// with an item stores the assignment, and OK with none removes it. The remembered alarm is
        /// cleared afterwards.
        /// </summary>
        private void _ContextMenu_Alarm_ItemClicked(object sender, ToolStripItemClickedEventArgs e) {
            if (e.ClickedItem == _MnuAlarmTriggerEvent) {
                Item triggerItem = getTriggerFor(_selectedAlarmLineOfContextMenu_AlarmPreview);
                if (null != triggerItem) {
                    if (triggerItem.FQID.Kind == Kind.TriggerEvent) {
                        EnvironmentManager.Instance.SendMessage(
                            new VideoOS.Platform.Messaging.Message(MessageId.Control.TriggerCommand), triggerItem.FQID);
                    }
                    else if (triggerItem.FQID.Kind == Kind.Output) {
                        EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("Control.OutputActivate"),
                                triggerItem.FQID);
                    }
                }
            }
            else if (e.ClickedItem == _MnuAlarmExportDB) {
                doDBExportAlarm(_selectedAlarmLineOfContextMenu_AlarmPreview);
            }
            else if (e.ClickedItem == _MnuAlarmExportMKV) {
                doMKVExportAlarm(_selectedAlarmLineOfContextMenu_AlarmPreview);
            }
            else if (e.ClickedItem == _MnuAlarmClose) {
                if (_selectedAlarmLineOfContextMenu_AlarmPreview != null) {
                    try {
                        AlarmListUpdateWatcher.Instance().CloseAlarmWithId(
                            _selectedAlarmLineOfContextMenu_AlarmPreview);
                        _listAlarmPreview.RemoveAlarm(_selectedAlarmLineOfContextMenu_AlarmPreview);
                        updateListAlarmPreviewAfterRemove(_selectedAlarmLineOfContextMenu_AlarmPreview);
                    }
                    catch (Exception ex) {
                        Logging.Logging.getLoggingInstance(true).printOut("Info - Alarm Handling failed or not supported: " +
                                                                  ex.Message, false);
                    }
                }
            }
            else if (e.ClickedItem == _MnuAlarmAssignOutput) {
                string masterUid =
                    SELRANO.SmartDesk.Alarm.Config.ServerSideConfigurationHive.getAlarmDescString(
                        _selectedAlarmLineOfContextMenu_AlarmPreview);
                Item triggerItem =
                    SELRANO.SmartDesk.Alarm.Config.ServerSideConfigurationHive.Instance(UserName).getTriggerOf(masterUid);
                EventAssignementForm eaf = new EventAssignementForm(masterUid, triggerItem);

                if (_ContextMenuCommandFromAlarmList) {
                    eaf.Owner = alarmListForm;
                }
                else {
                    eaf.Owner = this;
                }
                eaf.Location = Cursor.Position;
                if (DialogResult.OK == eaf.ShowDialog()) {
                    triggerItem = eaf.TriggerItem;
                    if (null != triggerItem) {
                        SELRANO.SmartDesk.Alarm.Config.ServerSideConfigurationHive.Instance(UserName).addNewOutputAssignement(
                            masterUid, triggerItem);
                    }
                    else {
                        SELRANO.SmartDesk.Alarm.Config.ServerSideConfigurationHive.Instance(UserName).
                            removeOutputAssignement(masterUid);
                    }
                }

                eaf.Dispose();
                eaf = null;
            }
            _selectedAlarmLineOfContextMenu_AlarmPreview = null;
        }

        public ContextMenuStrip ContextMenu_Alarm {
            get { return _ContextMenu_Alarm; }
        }

        public bool NewestOnTop {
            get { return newestOnTop; }
            set { newestOnTop = value; }
        }

        /// <summary>
        /// Returns null unless the id resolves to an item whose Kind is Camera.
        /// </summary>
        public static Item getItemOfKindCamera(Guid cameraId) {
            Item camItem = Configuration.Instance.GetItem(cameraId, Kind.Camera);
            if (null != camItem && camItem.FQID.Kind == Kind.Camera) {
                return camItem;
            }
            return null;
        }

        /// <summary>
        /// Exports all alarm cameras in one database-format job. The window starts 30 s before the
        /// alarm and lasts 10 min: an alarm at 14:05:00 exports 14:04:30 to 14:14:30. The folder is
        /// ExportPath plus year, month, day, "_", hour and minute (all but the year two digits),
        /// "_" and the alarm name.
        /// </summary>
        private void doDBExportAlarm(VideoOS.Platform.Proxy.Alarm.AlarmLine alarmLine) {
            DRARIVEL_Exporter med = new DRARIVEL_Exporter();
            med.progressEventHandler += mediaExporter_progressEventHandler;
            Guid cameraId = alarmLine.CameraId;
            List<Item> toExport = new List<Item>();

            Item alarmCameraItem = getItemOfKindCamera(cameraId);
            if (null != alarmCameraItem) {
                toExport.Add(alarmCameraItem);
            }

            ReferenceList rList = AlarmListUpdateWatcher.Instance().getAlarm(alarmLine.Id).ReferenceList;
            if (null != rList) {
                foreach (VideoOS.Platform.Data.Reference itRef in rList) {
                    if (itRef.FQID.Kind == Kind.Camera) {
                        Item checkItem = VideoOS.Platform.Configuration.Instance.GetItem(itRef.FQID.ObjectId, Kind.Camera);
                        if (!ItemListContainsItem(toExport, checkItem)) {
                            toExport.Add(checkItem);
                        }
                    }
                }
            }

            DateTime startTime = alarmLine.Timestamp.AddSeconds(-30);
            DateTime stopTime = startTime.AddMinutes(10);

            string timeString = alarmLine.Timestamp.ToLocalTime().Year.ToString()
                                + alarmLine.Timestamp.ToLocalTime().Month.ToString("D2")
                                + alarmLine.Timestamp.ToLocalTime().Day.ToString("D2")
                                + "_"
                                + alarmLine.Timestamp.ToLocalTime().Hour.ToString("D2")
                                + alarmLine.Timestamp.ToLocalTime().Minute.ToString("D2");

            string directoryToSave = Properties.Settings.Default.ExportPath + "\\"
                                     + timeString
                                     + "_"
                                     + alarmLine.Name;
            med.startExport(toExport, 
                startTime, 
                stopTime, 
                directoryToSave, 
                "", 
                false, 
                false, 
                string.Empty, 
                DRARIVEL_Exporter.DBFormat, 
                true,
                0,
                0,
                0,
                string.Empty);
        }

        /// <summary>
        /// Same cameras, window and folder as the database export, but one MKV job per camera, each
        /// file named by the same time string followed by "_" and the camera name.
        /// </summary>
        private void doMKVExportAlarm(VideoOS.Platform.Proxy.Alarm.AlarmLine alarmLine) {
            DRARIVEL_Exporter med = new DRARIVEL_Exporter();
            med.progressEventHandler += mediaExporter_progressEventHandler;
            Guid cameraId = alarmLine.CameraId;
            List<Item> toExport = new List<Item>();

            Item alarmCameraItem = getItemOfKindCamera(cameraId);
            if (null != alarmCameraItem) {
                toExport.Add(alarmCameraItem);
            }


            ReferenceList rList = AlarmListUpdateWatcher.Instance().getAlarm(alarmLine.Id).ReferenceList;
            if (null != rList) {
                foreach (VideoOS.Platform.Data.Reference itRef in rList) {
                    if (itRef.FQID.Kind == Kind.Camera) {
                        Item checkItem = VideoOS.Platform.Configuration.Instance.GetItem(itRef.FQID.ObjectId, Kind.Camera);
                        if (!ItemListContainsItem(toExport, checkItem)) {
                            toExport.Add(checkItem);
                        }
                    }
                }
            }
            foreach (Item camItem in toExport) {
                DateTime startTime = alarmLine.Timestamp.AddSeconds(-30);
                DateTime stopTime = startTime.AddMinutes(10);

                string timeString = alarmLine.Timestamp.ToLocalTime().Year.ToString()
                    + alarmLine.Timestamp.ToLocalTime().Month.ToString("D2")
                    + alarmLine.Timestamp.ToLocalTime().Day.ToString("D2")
                    + "_"
                    + alarmLine.Timestamp.ToLocalTime().Hour.ToString("D2")
                    + alarmLine.Timestamp.ToLocalTime().Minute.ToString("D2");

                string directoryToSave = Properties.Settings.Default.ExportPath + "\\"
                                         + timeString
                                         + "_"
                                         + alarmLine.Name;
                string fileName = timeString
                                  + "_"
                                  + camItem.Name;

                med.startExport(new List<Item>() {camItem},
                    startTime,
                    stopTime,
                    directoryToSave,
                    fileName,
                    false,
                    false,
                    "",
                    DRARIVEL_Exporter.MKVFormat,
                    true,
                    0,
                    0,
                    0,
                    string.Empty
                    );
            }
        }

        /// <summary>
        /// Detaches itself from the exporter once it reports an error or 100%. Branches are checked
        /// in order, so the error balloon appears only when Progress is negative. Completion and
        /// error both store the path and start the 7 s click window.
        /// </summary>
        private void mediaExporter_progressEventHandler(object sender, DBMediaExporterProgressEvent e) {
            DRARIVEL_Exporter med = sender as DRARIVEL_Exporter;
            if (e.ErrorCode || e.Progress >= 100) {
                try {
                    med.progressEventHandler -= mediaExporter_progressEventHandler;
                }
                catch (Exception exc) {
                    //Nothing to do
                }
            }

            if (e.Progress >= 0 && e.Progress < 100) {
                string tooltiptitle = "Smart Alarm - Desk Edition Exporting:";
                string toolTip = "Progress - " + e.Progress.ToString() + "%";
                _NotifySmartDeskAlarm.ShowBalloonTip(5000, tooltiptitle, toolTip, ToolTipIcon.Info);
            }
            else if (e.Progress >= 100) {
                string tooltiptitle = "Smart Alarm - Desk Edition Exporting:";
                string toolTip = "Successfully exported to \n" + e.ExportPath;
                lastExportPath = e.ExportPath;

                balloonTimer.Enabled = true;
                balloonTimer.Start();
                _NotifySmartDeskAlarm.ShowBalloonTip(5000, tooltiptitle, toolTip, ToolTipIcon.Info);
            }
            else if (e.ErrorCode) {
                string tooltiptitle = "Smart Alarm - Desk Edition Exporting:";
                string toolTip = "Finished with error:\n" + e.ErrorMessage;
                lastExportPath = e.ExportPath;

                balloonTimer.Enabled = true;
                balloonTimer.Start();
                _NotifySmartDeskAlarm.ShowBalloonTip(5000, tooltiptitle, toolTip, ToolTipIcon.Info);
            }
        }

        /// <summary>
        /// Ends the click window: after this, clicking the balloon opens nothing.
        /// </summary>
        private void balloonTimer_Tick(object sender, EventArgs e) {
            balloonTimer.Stop();
            balloonTimer.Enabled = false;
            lastExportPath = string.Empty;
        }

        /// <summary>
        /// Opens the export folder through the shell while the click window is open; failures are
        /// ignored.
        /// </summary>
        private void _NotifySmartDeskAlarm_BalloonTipClicked(object sender, EventArgs e) {
            if (!lastExportPath.Equals(string.Empty)) {
                try {
                    Process.Start(lastExportPath);
                }
                catch (Exception pEx) {

                }
            }
        }

        private void SmartDeskForm_Resize(object sender, EventArgs e) {
            _listAlarmPreview.Refresh();
        }

        /// <summary>
        /// Any mouse move stops the auto-hide countdown. When the point, converted to client
        /// coordinates, lies inside the form, the alarm and playback panels appear, the camera bar
        /// appears too within 50 px of the top, and the panel-hide countdown restarts. Exceptions
        /// are ignored.
        /// </summary>
        private void GlobalMouseHandler_MouseMovedEvent(object sender, MouseEventArgs e) {
            try {
                _TimerAutoHide.Stop();
                Point p = this.PointToClient(e.Location);
                if (p.Y > 0 && p.Y < this.Height && p.X > 0 && p.X < this.Width) {
                    if (p.Y < 50 && p.Y > 0) {
                        _CameraSelectPanel.Visible = true;
                    }
                    _GrpAlarmPreview.Visible = true;
                    _GrpPlayback.Visible = true;
                    resetHidePanelsTimer();
                }
            }
            catch { }
        }

        delegate void resetHidePanelsTimerDelegate();

        /// <summary>
        /// Restarts the 3000 ms countdown after which _TimerHidePanels_Tick hides the tool panels.
        /// </summary>
        private void resetHidePanelsTimer() {
            if (InvokeRequired) {
                resetHidePanelsTimerDelegate d = new resetHidePanelsTimerDelegate(resetHidePanelsTimer);
                Invoke(d, new object[] { });
                return;
            }

            _TimerHidePanels.Stop();
            _TimerHidePanels.Start();
        }

        /// <summary>
        /// While talking, the countdown restarts instead. Otherwise the camera bar animates away,
        /// the alarm group hides unless either group is maximized, and the playback group hides
        /// unless it is maximized.
        /// </summary>
        private void _TimerHidePanels_Tick(object sender, EventArgs e) {
            if (isSpeaking) {
                resetHidePanelsTimer();
            }
            else {
                _TimerHidePanels.Stop();
                if (_CameraSelectPanel.Visible) {
                    AnimateControl.AnimateToolPanelTop(_CameraSelectPanel);
                    _CameraSelectPanel.Visible = false;
                }
                if (!_GrpAlarmPreview.IsMaximized && !_GrpPlayback.IsMaximized) {
                    _GrpAlarmPreview.Visible = false;
                }
                if (!_GrpPlayback.IsMaximized) {
                    _GrpPlayback.Visible = false;
                }
            }
        }

        /// <summary>
        /// The group is 48 px taller than the stored picture height, which leaves room for its
        /// title and buttons; a stored 150 gives a maximized height of 198.
        /// </summary>
        private void restoreAlarmPreviewHeight() {
            int prevSize = Properties.Settings.Default.AlarmPreviewPictureHeight;
            _GrpAlarmPreview.MaximizedSized = new Size(_GrpAlarmPreview.Size.Width, prevSize + 48);
            _listAlarmPreview.setPreviewHeight(prevSize);
        }

        private void SmartDeskForm_SizeChanged(object sender, EventArgs e) {
            checkAlarmPanelSizeRelation();
        }

        /// <summary>
        /// Caps the alarm group's maximized height at the form height minus 200, keeping room for
        /// the video. For a 500 px form the cap is 300, leaving 252 px of picture once the 48 px
        /// frame is subtracted.
        /// </summary>
        private void checkAlarmPanelSizeRelation() {
            Size newSize = _GrpAlarmPreview.MaximizedSized;
            if (_GrpAlarmPreview.MaximizedSized.Height > (this.Height - 200)) {
                newSize.Height = this.Height - 200;
                _GrpAlarmPreview.MaximizedSized = newSize;
                if (_GrpAlarmPreview.IsMaximized) {
                    _GrpAlarmPreview.Size = newSize;
                    updateSizeOfPreviewPanel();
                }
            }
        }

        /// <summary>
        /// A resize of the expanded group to a height other than its recorded one counts as a user
        /// resize and is saved.
        /// </summary>
        private void _GrpAlarmPreview_SizeChanged(object sender, EventArgs e) {
            if (_GrpAlarmPreview.IsMaximized) {
                if (_GrpAlarmPreview.MaximizedSized.Height != _GrpAlarmPreview.Size.Height) {

                    updateSizeOfPreviewPanel();
                }
            }
        }

        /// <summary>
        /// Records the current group size as the maximized size and stores the picture height
        /// (group height minus 48, so 200 gives 152) for the next start.
        /// </summary>
        private void updateSizeOfPreviewPanel() {
            _GrpAlarmPreview.MaximizedSized = _GrpAlarmPreview.Size;
            int height = _GrpAlarmPreview.Size.Height - 48;
            _listAlarmPreview.setPreviewHeight(height);
            Properties.Settings.Default.AlarmPreviewPictureHeight = height;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Disposes the designer's component container, which holds the tray icon, menus and
        /// timers, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer layout. The form starts disabled until initializeConnection enables it, is
        /// topmost, and stays out of the taskbar. _TimerHidePanels ticks after 3000 ms, while the
        /// auto-hide and auto-live 20000 ms intervals are replaced by initializeApplicationTimers
        /// when configured. Playback, trigger and alarm navigation buttons are wired to their
        /// handlers here.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SELRANO.SmartDesk.Alarm.SmartDeskForm));
            this._GrpAlarmPreview = new SELRANO.Calbevia.UI.CustomControl.CustomGroupBox();
            this._BtnTopAlarmNext = new SELRANO.Calbevia.UI.CustomControl.TextButton();
            this._BtnTopAlarmPrev = new SELRANO.Calbevia.UI.CustomControl.TextButton();
            this._BtnShowAlarmListTop = new SELRANO.Calbevia.UI.CustomControl.FadeButton();
            this._listAlarmPreview = new SELRANO.Calbevia.UI.CustomControl.AlarmPreviewControl();
            this.progressBarMeter = new System.Windows.Forms.ProgressBar();
            this.checkBoxAudio = new System.Windows.Forms.CheckBox();
            this._camerasComboBox = new System.Windows.Forms.ComboBox();
            this._PanelVideo = new SELRANO.Calbevia.UI.CustomControl.VideoControl();
            this._NotifySmartDeskAlarm = new System.Windows.Forms.NotifyIcon(this.components);
            this._MenuSystemTray = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsm_Hide = new System.Windows.Forms.ToolStripMenuItem();
            this.tsm_Show = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsm_StaticLiveWindows = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsm_Config = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsm_help = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsm_Exit = new System.Windows.Forms.ToolStripMenuItem();
            this._CameraSelectPanel = new System.Windows.Forms.Panel();
            this._BtnLive = new SELRANO.Calbevia.UI.CustomControl.TextButton();
            this._BtnTriggerEvent = new SELRANO.Calbevia.UI.CustomControl.TextButton();
            this.errorProviderSpeaker = new System.Windows.Forms.ErrorProvider(this.components);
            this._GrpPlayback = new SELRANO.Calbevia.UI.CustomControl.CustomGroupBox();
            this._PanelPlaybackControl = new System.Windows.Forms.Panel();
            this._BtnSeqPrev = new SELRANO.Calbevia.UI.CustomControl.FadeButton();
            this._BtnSeqNext = new SELRANO.Calbevia.UI.CustomControl.FadeButton();
            this._BtnPrevImage = new SELRANO.Calbevia.UI.CustomControl.FadeButton();
            this._BtnNextImage = new SELRANO.Calbevia.UI.CustomControl.FadeButton();
            this._BtnPlayForw = new SELRANO.Calbevia.UI.CustomControl.FadeButton();
            this._LblSpeed = new System.Windows.Forms.Label();
            this._BtnPlayRev = new SELRANO.Calbevia.UI.CustomControl.FadeButton();
            this._BtnPause = new SELRANO.Calbevia.UI.CustomControl.FadeButton();
            this._TxtPlaybackTime = new System.Windows.Forms.TextBox();
            this._TimerLicense = new System.Windows.Forms.Timer(this.components);
            this._ContextMenu_Alarm = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._MnuAlarmTriggerEvent = new System.Windows.Forms.ToolStripMenuItem();
            this._MnuAlarmClose = new System.Windows.Forms.ToolStripMenuItem();
            this._MnuAlarmExportDB = new System.Windows.Forms.ToolStripMenuItem();
            this._MnuAlarmExportMKV = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this._MnuAlarmAssignOutput = new System.Windows.Forms.ToolStripMenuItem();
            this._TimerAutoHide = new System.Windows.Forms.Timer(this.components);
            this._TimerAutoLive = new System.Windows.Forms.Timer(this.components);
            this._TimerHidePanels = new System.Windows.Forms.Timer(this.components);
            this._GrpAlarmPreview.SuspendLayout();
            this._MenuSystemTray.SuspendLayout();
            this._CameraSelectPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderSpeaker)).BeginInit();
            this._GrpPlayback.SuspendLayout();
            this._PanelPlaybackControl.SuspendLayout();
            this._ContextMenu_Alarm.SuspendLayout();
            this.SuspendLayout();
            // 
            // _GrpAlarmPreview
            // 
            this._GrpAlarmPreview.allowResizeGroup = true;
            this._GrpAlarmPreview.BackColor = System.Drawing.Color.Transparent;
            this._GrpAlarmPreview.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_GrpAlarmPreview.BackgroundImage")));
            this._GrpAlarmPreview.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this._GrpAlarmPreview.Controls.Add(this._BtnTopAlarmNext);
            this._GrpAlarmPreview.Controls.Add(this._BtnTopAlarmPrev);
            this._GrpAlarmPreview.Controls.Add(this._BtnShowAlarmListTop);
            this._GrpAlarmPreview.Controls.Add(this._listAlarmPreview);
            this._GrpAlarmPreview.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._GrpAlarmPreview.IsMaximized = true;
            this._GrpAlarmPreview.Location = new System.Drawing.Point(2, 346);
            this._GrpAlarmPreview.MaximizedSized = new System.Drawing.Size(0, 0);
            this._GrpAlarmPreview.Minimizable = true;
            this._GrpAlarmPreview.Name = "_GrpAlarmPreview";
            this._GrpAlarmPreview.SetTitleText = "Alarm";
            this._GrpAlarmPreview.Size = new System.Drawing.Size(434, 142);
            this._GrpAlarmPreview.TabIndex = 4;
            // 
            // _BtnTopAlarmNext
            // 
            this._BtnTopAlarmNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._BtnTopAlarmNext.BackColor = System.Drawing.Color.Transparent;
            this._BtnTopAlarmNext.DefaultText = "4";
            this._BtnTopAlarmNext.DisabledText = "4";
            this._BtnTopAlarmNext.DownColor = System.Drawing.SystemColors.ButtonHighlight;
            this._BtnTopAlarmNext.DownText = "4";
            this._BtnTopAlarmNext.Font = new System.Drawing.Font("Webdings", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this._BtnTopAlarmNext.ForeColor = System.Drawing.Color.Black;
            this._BtnTopAlarmNext.HoverColor = System.Drawing.SystemColors.ActiveCaption;
            this._BtnTopAlarmNext.HoverText = "4";
            this._BtnTopAlarmNext.Location = new System.Drawing.Point(320, 1);
            this._BtnTopAlarmNext.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._BtnTopAlarmNext.Name = "_BtnTopAlarmNext";
            this._BtnTopAlarmNext.Size = new System.Drawing.Size(20, 17);
            this._BtnTopAlarmNext.TabIndex = 15;
            this._BtnTopAlarmNext.Click += new System.EventHandler(this._BtnNext_Click);
            // 
            // _BtnTopAlarmPrev
            // 
            this._BtnTopAlarmPrev.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._BtnTopAlarmPrev.BackColor = System.Drawing.Color.Transparent;
            this._BtnTopAlarmPrev.DefaultText = "3";
            this._BtnTopAlarmPrev.DisabledText = "3";
            this._BtnTopAlarmPrev.DownColor = System.Drawing.SystemColors.ActiveBorder;
            this._BtnTopAlarmPrev.DownText = "3";
            this._BtnTopAlarmPrev.Font = new System.Drawing.Font("Webdings", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this._BtnTopAlarmPrev.ForeColor = System.Drawing.Color.Black;
            this._BtnTopAlarmPrev.HoverColor = System.Drawing.SystemColors.ActiveCaption;
            this._BtnTopAlarmPrev.HoverText = "3";
            this._BtnTopAlarmPrev.Location = new System.Drawing.Point(299, 1);
            this._BtnTopAlarmPrev.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._BtnTopAlarmPrev.Name = "_BtnTopAlarmPrev";
            this._BtnTopAlarmPrev.Size = new System.Drawing.Size(20, 17);
            this._BtnTopAlarmPrev.TabIndex = 16;
            this._BtnTopAlarmPrev.Click += new System.EventHandler(this._BtnPrev_Click);
            // 
            // _BtnShowAlarmListTop
            // 
            this._BtnShowAlarmListTop.BackColor = System.Drawing.Color.Transparent;
            this._BtnShowAlarmListTop.DefaultImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.list;
            this._BtnShowAlarmListTop.DisabledImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.list;
            this._BtnShowAlarmListTop.DownImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.list;
            this._BtnShowAlarmListTop.HoverImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.list;
            this._BtnShowAlarmListTop.Location = new System.Drawing.Point(102, -1);
            this._BtnShowAlarmListTop.Name = "_BtnShowAlarmListTop";
            this._BtnShowAlarmListTop.Size = new System.Drawing.Size(22, 20);
            this._BtnShowAlarmListTop.TabIndex = 11;
            this._BtnShowAlarmListTop.Click += new System.EventHandler(this._ShowHideAlarmList_Clicked);
            // 
            // _listAlarmPreview
            // 
            this._listAlarmPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._listAlarmPreview.AutoScroll = true;
            this._listAlarmPreview.Location = new System.Drawing.Point(7, 25);
            this._listAlarmPreview.MaxItems = 50;
            this._listAlarmPreview.Name = "_listAlarmPreview";
            this._listAlarmPreview.PictureSize = new System.Drawing.Size(120, 90);
            this._listAlarmPreview.Size = new System.Drawing.Size(420, 112);
            this._listAlarmPreview.TabIndex = 4;
            // 
            // progressBarMeter
            // 
            this.progressBarMeter.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.progressBarMeter.Location = new System.Drawing.Point(68, 6);
            this.progressBarMeter.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.progressBarMeter.Name = "progressBarMeter";
            this.progressBarMeter.Size = new System.Drawing.Size(252, 24);
            this.progressBarMeter.Step = 2;
            this.progressBarMeter.TabIndex = 29;
            this.progressBarMeter.Visible = false;
            // 
            // checkBoxAudio
            // 
            this.checkBoxAudio.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxAudio.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkBoxAudio.BackgroundImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.speaker_disabled;
            this.checkBoxAudio.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.checkBoxAudio.Enabled = false;
            this.checkBoxAudio.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.checkBoxAudio.FlatAppearance.BorderSize = 0;
            this.checkBoxAudio.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.checkBoxAudio.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkBoxAudio.Font = new System.Drawing.Font("Webdings", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.checkBoxAudio.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.checkBoxAudio.Location = new System.Drawing.Point(338, 3);
            this.checkBoxAudio.Name = "checkBoxAudio";
            this.checkBoxAudio.Size = new System.Drawing.Size(36, 33);
            this.checkBoxAudio.TabIndex = 7;
            this.checkBoxAudio.UseVisualStyleBackColor = true;
            this.checkBoxAudio.CheckedChanged += new System.EventHandler(this.checkBoxAudio_CheckedChanged_1);
            this.checkBoxAudio.EnabledChanged += new System.EventHandler(this.checkBoxAudio_EnabledChanged);
            // 
            // _camerasComboBox
            // 
            this._camerasComboBox.BackColor = System.Drawing.SystemColors.ControlLight;
            this._camerasComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._camerasComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._camerasComboBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this._camerasComboBox.FormattingEnabled = true;
            this._camerasComboBox.Location = new System.Drawing.Point(67, 6);
            this._camerasComboBox.Name = "_camerasComboBox";
            this._camerasComboBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this._camerasComboBox.Size = new System.Drawing.Size(253, 23);
            this._camerasComboBox.TabIndex = 6;
            this._camerasComboBox.SelectedIndexChanged += new System.EventHandler(this._camerasComboBox_SelectedIndexChanged);
            // 
            // _PanelVideo
            // 
            this._PanelVideo.BackColor = System.Drawing.Color.Black;
            this._PanelVideo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_PanelVideo.BackgroundImage")));
            this._PanelVideo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this._PanelVideo.Dock = System.Windows.Forms.DockStyle.Fill;
            this._PanelVideo.Location = new System.Drawing.Point(2, 38);
            this._PanelVideo.Name = "_PanelVideo";
            this._PanelVideo.Size = new System.Drawing.Size(434, 255);
            this._PanelVideo.TabIndex = 7;
            // 
            // _NotifySmartDeskAlarm
            // 
            this._NotifySmartDeskAlarm.ContextMenuStrip = this._MenuSystemTray;
            this._NotifySmartDeskAlarm.Icon = ((System.Drawing.Icon)(resources.GetObject("_NotifySmartDeskAlarm.Icon")));
            this._NotifySmartDeskAlarm.Text = "Smart Desk - Alarm";
            this._NotifySmartDeskAlarm.Visible = true;
            this._NotifySmartDeskAlarm.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this._NotifySmartDeskAlarm_MouseDoubleClick);
            // 
            // _MenuSystemTray
            // 
            this._MenuSystemTray.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsm_Hide,
            this.tsm_Show,
            this.toolStripSeparator5,
            this.tsm_StaticLiveWindows,
            this.toolStripSeparator1,
            this.tsm_Config,
            this.toolStripSeparator2,
            this.tsm_help,
            this.toolStripSeparator4,
            this.tsm_Exit});
            this._MenuSystemTray.Name = "_MenuSystemTray";
            this._MenuSystemTray.Size = new System.Drawing.Size(180, 160);
            this._MenuSystemTray.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuStrip1_ItemClicked);
            // 
            // tsm_Hide
            // 
            this.tsm_Hide.Name = "tsm_Hide";
            this.tsm_Hide.Size = new System.Drawing.Size(179, 22);
            this.tsm_Hide.Text = "Hide";
            // 
            // tsm_Show
            // 
            this.tsm_Show.Name = "tsm_Show";
            this.tsm_Show.Size = new System.Drawing.Size(179, 22);
            this.tsm_Show.Text = "Show";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(176, 6);
            // 
            // tsm_StaticLiveWindows
            // 
            this.tsm_StaticLiveWindows.Name = "tsm_StaticLiveWindows";
            this.tsm_StaticLiveWindows.Size = new System.Drawing.Size(179, 22);
            this.tsm_StaticLiveWindows.Text = "Static Live Windows";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(176, 6);
            // 
            // tsm_Config
            // 
            this.tsm_Config.Name = "tsm_Config";
            this.tsm_Config.Size = new System.Drawing.Size(179, 22);
            this.tsm_Config.Text = "Configuration";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(176, 6);
            // 
            // tsm_help
            // 
            this.tsm_help.Name = "tsm_help";
            this.tsm_help.Size = new System.Drawing.Size(179, 22);
            this.tsm_help.Text = "Help";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(176, 6);
            // 
            // tsm_Exit
            // 
            this.tsm_Exit.Name = "tsm_Exit";
            this.tsm_Exit.Size = new System.Drawing.Size(179, 22);
            this.tsm_Exit.Text = "Exit";
            // 
            // _CameraSelectPanel
            // 
            this._CameraSelectPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this._CameraSelectPanel.Controls.Add(this._BtnTriggerEvent);
            this._CameraSelectPanel.Controls.Add(this._BtnLive);
            this._CameraSelectPanel.Controls.Add(this._camerasComboBox);
            this._CameraSelectPanel.Controls.Add(this.checkBoxAudio);
            this._CameraSelectPanel.Controls.Add(this.progressBarMeter);
            this._CameraSelectPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._CameraSelectPanel.Location = new System.Drawing.Point(2, 2);
            this._CameraSelectPanel.Name = "_CameraSelectPanel";
            this._CameraSelectPanel.Size = new System.Drawing.Size(434, 36);
            this._CameraSelectPanel.TabIndex = 8;
            // 
            // _BtnLive
            // 
            this._BtnLive.BackColor = System.Drawing.Color.Transparent;
            this._BtnLive.DefaultText = "·";
            this._BtnLive.DisabledColor = System.Drawing.SystemColors.ControlDarkDark;
            this._BtnLive.DisabledText = "·";
            this._BtnLive.DownColor = System.Drawing.SystemColors.ButtonHighlight;
            this._BtnLive.DownText = "·";
            this._BtnLive.Font = new System.Drawing.Font("Webdings", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this._BtnLive.ForeColor = System.Drawing.Color.AliceBlue;
            this._BtnLive.HoverColor = System.Drawing.SystemColors.ActiveCaption;
            this._BtnLive.HoverText = "·";
            this._BtnLive.Location = new System.Drawing.Point(9, 2);
            this._BtnLive.Margin = new System.Windows.Forms.Padding(17, 8, 17, 8);
            this._BtnLive.Name = "_BtnLive";
            this._BtnLive.Size = new System.Drawing.Size(49, 33);
            this._BtnLive.TabIndex = 10;
            this._BtnLive.Click += new System.EventHandler(this._BtnLive_Click);
            // 
            // _BtnTriggerEvent
            // 
            this._BtnTriggerEvent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._BtnTriggerEvent.BackColor = System.Drawing.Color.Transparent;
            this._BtnTriggerEvent.DefaultText = "~";
            this._BtnTriggerEvent.DisabledColor = System.Drawing.SystemColors.ControlDarkDark;
            this._BtnTriggerEvent.DisabledText = "~";
            this._BtnTriggerEvent.DownColor = System.Drawing.SystemColors.ButtonHighlight;
            this._BtnTriggerEvent.DownText = "~";
            this._BtnTriggerEvent.Font = new System.Drawing.Font("Webdings", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this._BtnTriggerEvent.ForeColor = System.Drawing.Color.AliceBlue;
            this._BtnTriggerEvent.HoverColor = System.Drawing.SystemColors.ActiveCaption;
            this._BtnTriggerEvent.HoverText = "~";
            this._BtnTriggerEvent.Location = new System.Drawing.Point(392, 7);
            this._BtnTriggerEvent.Margin = new System.Windows.Forms.Padding(15, 7, 15, 7);
            this._BtnTriggerEvent.Name = "_BtnTriggerEvent";
            this._BtnTriggerEvent.Size = new System.Drawing.Size(34, 24);
            this._BtnTriggerEvent.TabIndex = 11;
            this._BtnTriggerEvent.Click += new System.EventHandler(this._BtnTriggerEvent_Click);
            // 
            // errorProviderSpeaker
            // 
            this.errorProviderSpeaker.ContainerControl = this;
            // 
            // _GrpPlayback
            // 
            this._GrpPlayback.allowResizeGroup = false;
            this._GrpPlayback.BackColor = System.Drawing.Color.Transparent;
            this._GrpPlayback.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_GrpPlayback.BackgroundImage")));
            this._GrpPlayback.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this._GrpPlayback.Controls.Add(this._PanelPlaybackControl);
            this._GrpPlayback.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._GrpPlayback.IsMaximized = true;
            this._GrpPlayback.Location = new System.Drawing.Point(2, 293);
            this._GrpPlayback.MaximizedSized = new System.Drawing.Size(0, 0);
            this._GrpPlayback.Minimizable = true;
            this._GrpPlayback.Name = "_GrpPlayback";
            this._GrpPlayback.SetTitleText = "Playback";
            this._GrpPlayback.Size = new System.Drawing.Size(434, 53);
            this._GrpPlayback.TabIndex = 9;
            // 
            // _PanelPlaybackControl
            // 
            this._PanelPlaybackControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Top)));
            this._PanelPlaybackControl.Controls.Add(this._BtnSeqPrev);
            this._PanelPlaybackControl.Controls.Add(this._BtnSeqNext);
            this._PanelPlaybackControl.Controls.Add(this._BtnPrevImage);
            this._PanelPlaybackControl.Controls.Add(this._BtnNextImage);
            this._PanelPlaybackControl.Controls.Add(this._BtnPlayForw);
            this._PanelPlaybackControl.Controls.Add(this._LblSpeed);
            this._PanelPlaybackControl.Controls.Add(this._BtnPlayRev);
            this._PanelPlaybackControl.Controls.Add(this._BtnPause);
            this._PanelPlaybackControl.Controls.Add(this._TxtPlaybackTime);
            this._PanelPlaybackControl.Location = new System.Drawing.Point(4, 18);
            this._PanelPlaybackControl.Name = "_PanelPlaybackControl";
            this._PanelPlaybackControl.Size = new System.Drawing.Size(427, 32);
            this._PanelPlaybackControl.TabIndex = 16;
            // 
            // _BtnSeqPrev
            // 
            this._BtnSeqPrev.BackColor = System.Drawing.Color.Transparent;
            this._BtnSeqPrev.DefaultImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.seq_prev_dark;
            this._BtnSeqPrev.DisabledImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.seq_prev_hover;
            this._BtnSeqPrev.DownImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.seq_prev_active;
            this._BtnSeqPrev.HoverImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.seq_prev_hover;
            this._BtnSeqPrev.Location = new System.Drawing.Point(215, 3);
            this._BtnSeqPrev.Name = "_BtnSeqPrev";
            this._BtnSeqPrev.Size = new System.Drawing.Size(25, 25);
            this._BtnSeqPrev.TabIndex = 22;
            this._BtnSeqPrev.Click += new System.EventHandler(this._BtnSeqPrev_Click);
            // 
            // _BtnSeqNext
            // 
            this._BtnSeqNext.BackColor = System.Drawing.Color.Transparent;
            this._BtnSeqNext.DefaultImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.seq_next_dark;
            this._BtnSeqNext.DisabledImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.seq_next_hover;
            this._BtnSeqNext.DownImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.seq_next_active;
            this._BtnSeqNext.HoverImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.seq_next_hover;
            this._BtnSeqNext.Location = new System.Drawing.Point(388, 3);
            this._BtnSeqNext.Name = "_BtnSeqNext";
            this._BtnSeqNext.Size = new System.Drawing.Size(25, 25);
            this._BtnSeqNext.TabIndex = 21;
            this._BtnSeqNext.Click += new System.EventHandler(this._BtnSeqNext_Click);
            // 
            // _BtnPrevImage
            // 
            this._BtnPrevImage.BackColor = System.Drawing.Color.Transparent;
            this._BtnPrevImage.DefaultImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.prev_img_dark;
            this._BtnPrevImage.DisabledImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.prev_img_hover;
            this._BtnPrevImage.DownImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.prev_img_active;
            this._BtnPrevImage.HoverImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.prev_img_hover;
            this._BtnPrevImage.Location = new System.Drawing.Point(272, 3);
            this._BtnPrevImage.Name = "_BtnPrevImage";
            this._BtnPrevImage.Size = new System.Drawing.Size(25, 25);
            this._BtnPrevImage.TabIndex = 20;
            this._BtnPrevImage.Click += new System.EventHandler(this._BtnPrevImage_Click);
            // 
            // _BtnNextImage
            // 
            this._BtnNextImage.BackColor = System.Drawing.Color.Transparent;
            this._BtnNextImage.DefaultImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.next_img_dark;
            this._BtnNextImage.DisabledImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.next_img_hover;
            this._BtnNextImage.DownImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.next_img_active;
            this._BtnNextImage.HoverImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.next_img_hover;
            this._BtnNextImage.Location = new System.Drawing.Point(330, 3);
            this._BtnNextImage.Name = "_BtnNextImage";
            this._BtnNextImage.Size = new System.Drawing.Size(25, 25);
            this._BtnNextImage.TabIndex = 19;
            this._BtnNextImage.Click += new System.EventHandler(this._BtnNextImage_Click);
            // 
            // _BtnPlayForw
            // 
            this._BtnPlayForw.BackColor = System.Drawing.Color.Transparent;
            this._BtnPlayForw.DefaultImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.play_dark;
            this._BtnPlayForw.DisabledImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.play_hover;
            this._BtnPlayForw.DownImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.play_active;
            this._BtnPlayForw.HoverImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.play_hover;
            this._BtnPlayForw.Location = new System.Drawing.Point(359, 3);
            this._BtnPlayForw.Name = "_BtnPlayForw";
            this._BtnPlayForw.Size = new System.Drawing.Size(25, 25);
            this._BtnPlayForw.TabIndex = 18;
            this._BtnPlayForw.Click += new System.EventHandler(this.OnForward1Click);
            // 
            // _LblSpeed
            // 
            this._LblSpeed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._LblSpeed.AutoSize = true;
            this._LblSpeed.Location = new System.Drawing.Point(175, 10);
            this._LblSpeed.Name = "_LblSpeed";
            this._LblSpeed.Size = new System.Drawing.Size(21, 13);
            this._LblSpeed.TabIndex = 12;
            this._LblSpeed.Text = "0 x";
            // 
            // _BtnPlayRev
            // 
            this._BtnPlayRev.BackColor = System.Drawing.Color.Transparent;
            this._BtnPlayRev.DefaultImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.play_rev_dark;
            this._BtnPlayRev.DisabledImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.play_rev_hover;
            this._BtnPlayRev.DownImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.play_rev_active;
            this._BtnPlayRev.HoverImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.play_rev_hover;
            this._BtnPlayRev.Location = new System.Drawing.Point(243, 3);
            this._BtnPlayRev.Name = "_BtnPlayRev";
            this._BtnPlayRev.Size = new System.Drawing.Size(25, 25);
            this._BtnPlayRev.TabIndex = 17;
            this._BtnPlayRev.Click += new System.EventHandler(this.OnReverse1Click);
            // 
            // _BtnPause
            // 
            this._BtnPause.BackColor = System.Drawing.Color.Transparent;
            this._BtnPause.DefaultImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.pause_dark;
            this._BtnPause.DisabledImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.pause_hover;
            this._BtnPause.DownImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.pause_active;
            this._BtnPause.HoverImage = global::SELRANO.SmartDesk.Alarm.Properties.Resources.pause_hover;
            this._BtnPause.Location = new System.Drawing.Point(301, 3);
            this._BtnPause.Name = "_BtnPause";
            this._BtnPause.Size = new System.Drawing.Size(25, 25);
            this._BtnPause.TabIndex = 16;
            this._BtnPause.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // _TxtPlaybackTime
            // 
            this._TxtPlaybackTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._TxtPlaybackTime.Location = new System.Drawing.Point(3, 5);
            this._TxtPlaybackTime.Name = "_TxtPlaybackTime";
            this._TxtPlaybackTime.ReadOnly = true;
            this._TxtPlaybackTime.Size = new System.Drawing.Size(166, 21);
            this._TxtPlaybackTime.TabIndex = 23;
            // 
            // _TimerLicense
            // 
            this._TimerLicense.Interval = 1000;
            // 
            // _ContextMenu_Alarm
            // 
            this._ContextMenu_Alarm.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._MnuAlarmTriggerEvent,
            this._MnuAlarmClose,
            this._MnuAlarmExportDB,
            this._MnuAlarmExportMKV,
            this.toolStripSeparator3,
            this._MnuAlarmAssignOutput});
            this._ContextMenu_Alarm.Name = "_ContextMenu_Alarm";
            this._ContextMenu_Alarm.Size = new System.Drawing.Size(183, 120);
            this._ContextMenu_Alarm.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this._ContextMenu_Alarm_ItemClicked);
            // 
            // _MnuAlarmTriggerEvent
            // 
            this._MnuAlarmTriggerEvent.Name = "_MnuAlarmTriggerEvent";
            this._MnuAlarmTriggerEvent.Size = new System.Drawing.Size(182, 22);
            this._MnuAlarmTriggerEvent.Text = "Trigger Output";
            // 
            // _MnuAlarmClose
            // 
            this._MnuAlarmClose.Name = "_MnuAlarmClose";
            this._MnuAlarmClose.Size = new System.Drawing.Size(182, 22);
            this._MnuAlarmClose.Text = "Close Alarm";
            // 
            // _MnuAlarmExportDB
            // 
            this._MnuAlarmExportDB.Name = "_MnuAlarmExportDB";
            this._MnuAlarmExportDB.Size = new System.Drawing.Size(182, 22);
            this._MnuAlarmExportDB.Text = "Export to Database";
            // 
            // _MnuAlarmExportMKV
            // 
            this._MnuAlarmExportMKV.Name = "_MnuAlarmExportMKV";
            this._MnuAlarmExportMKV.Size = new System.Drawing.Size(182, 22);
            this._MnuAlarmExportMKV.Text = "Export to MKV";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(179, 6);
            // 
            // _MnuAlarmAssignOutput
            // 
            this._MnuAlarmAssignOutput.Name = "_MnuAlarmAssignOutput";
            this._MnuAlarmAssignOutput.Size = new System.Drawing.Size(182, 22);
            this._MnuAlarmAssignOutput.Text = "Assign Output Event";
            // 
            // _TimerAutoHide
            // 
            this._TimerAutoHide.Interval = 20000;
            // 
            // _TimerAutoLive
            // 
            this._TimerAutoLive.Interval = 20000;
            // 
            // _TimerHidePanels
            // 
            this._TimerHidePanels.Interval = 3000;
            this._TimerHidePanels.Tick += new System.EventHandler(this._TimerHidePanels_Tick);
            // 
            // SmartDeskForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImage = null;
            this.BlendTime = 500;
            this.ClientSize = new System.Drawing.Size(438, 490);
            this.CloseBox = false;
            this.Controls.Add(this._PanelVideo);
            this.Controls.Add(this._CameraSelectPanel);
            this.Controls.Add(this._GrpPlayback);
            this.Controls.Add(this._GrpAlarmPreview);
            this.Enabled = false;
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IconImage = ((System.Drawing.Icon)(resources.GetObject("$this.IconImage")));
            this.MaximizeBox = true;
            this.MinimizeBox = true;
            this.MinimumSize = new System.Drawing.Size(450, 400);
            this.Name = "SmartDeskForm";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.SetTitleText = "Smart Alarm - Desk Edition";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SmartDeskForm_FormClosing);
            this.Shown += new System.EventHandler(this.SmartDeskForm_Shown);
            this.SizeChanged += new System.EventHandler(this.SmartDeskForm_SizeChanged);
            this.Resize += new System.EventHandler(this.SmartDeskForm_Resize);
            this.Controls.SetChildIndex(this._GrpAlarmPreview, 0);
            this.Controls.SetChildIndex(this._GrpPlayback, 0);
            this.Controls.SetChildIndex(this._CameraSelectPanel, 0);
            this.Controls.SetChildIndex(this._PanelVideo, 0);
            this._GrpAlarmPreview.ResumeLayout(false);
            this._MenuSystemTray.ResumeLayout(false);
            this._CameraSelectPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderSpeaker)).EndInit();
            this._GrpPlayback.ResumeLayout(false);
            this._PanelPlaybackControl.ResumeLayout(false);
            this._PanelPlaybackControl.PerformLayout();
            this._ContextMenu_Alarm.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private SELRANO.Calbevia.UI.CustomControl.CustomGroupBox _GrpAlarmPreview;
        private System.Windows.Forms.ComboBox _camerasComboBox;
        /// <summary>
        /// Video panel hosting the viewers. Removing a control from it raises
        /// _PanelVideo_ControlRemoved, which keeps _ImageViewerControlList in step.
        /// </summary>
        private SELRANO.Calbevia.UI.CustomControl.VideoControl _PanelVideo;
        private System.Windows.Forms.NotifyIcon _NotifySmartDeskAlarm;
        private System.Windows.Forms.ContextMenuStrip _MenuSystemTray;
        private System.Windows.Forms.ToolStripMenuItem tsm_Hide;
        private System.Windows.Forms.ToolStripMenuItem tsm_Show;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsm_Exit;
        private System.Windows.Forms.Panel _CameraSelectPanel;
        private System.Windows.Forms.ProgressBar progressBarMeter;
        /// <summary>
        /// Audio toggle. Its CheckedChanged drives updateAudioSources and, once attached,
        /// updateAudioPlayState.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxAudio;
        private System.Windows.Forms.ErrorProvider errorProviderSpeaker;
        private SELRANO.Calbevia.UI.CustomControl.CustomGroupBox _GrpPlayback;
        private System.Windows.Forms.TextBox _TxtPlaybackTime;
        private System.Windows.Forms.Label _LblSpeed;
        private SELRANO.Calbevia.UI.CustomControl.TextButton _BtnLive;
        private SELRANO.Calbevia.UI.CustomControl.TextButton _BtnTopAlarmPrev;
        private SELRANO.Calbevia.UI.CustomControl.TextButton _BtnTopAlarmNext;
        private System.Windows.Forms.Panel _PanelPlaybackControl;
        private System.Windows.Forms.ToolStripMenuItem tsm_Config;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// Inline preview list. Each panel's Tag holds its AlarmLine, which
        /// doUpdateAlarmStatusChanged matches by LocalId.
        /// </summary>
        private SELRANO.Calbevia.UI.CustomControl.AlarmPreviewControl _listAlarmPreview;
        /// <summary>
        /// License countdown timer. Its Enabled flag also serves as "countdown running" in
        /// SmartDeskForm_LicenseResponseReceived.
        /// </summary>
        private System.Windows.Forms.Timer _TimerLicense;
        private SELRANO.Calbevia.UI.CustomControl.FadeButton _BtnShowAlarmListTop;
        private System.Windows.Forms.ContextMenuStrip _ContextMenu_Alarm;
        private System.Windows.Forms.ToolStripMenuItem _MnuAlarmTriggerEvent;
        private System.Windows.Forms.ToolStripMenuItem _MnuAlarmClose;
        private System.Windows.Forms.ToolStripMenuItem _MnuAlarmExportDB;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem _MnuAlarmAssignOutput;
        private SELRANO.Calbevia.UI.CustomControl.TextButton _BtnTriggerEvent;
        private SELRANO.Calbevia.UI.CustomControl.FadeButton _BtnPause;
        private SELRANO.Calbevia.UI.CustomControl.FadeButton _BtnPrevImage;
        private SELRANO.Calbevia.UI.CustomControl.FadeButton _BtnNextImage;
        private SELRANO.Calbevia.UI.CustomControl.FadeButton _BtnPlayForw;
        private SELRANO.Calbevia.UI.CustomControl.FadeButton _BtnPlayRev;
        private SELRANO.Calbevia.UI.CustomControl.FadeButton _BtnSeqPrev;
        private SELRANO.Calbevia.UI.CustomControl.FadeButton _BtnSeqNext;
        private System.Windows.Forms.ToolStripMenuItem _MnuAlarmExportMKV;
        /// <summary>
        /// Hides the window after an alarm when TimeToAutoHide is positive; a mouse move stops it.
        /// </summary>
        private System.Windows.Forms.Timer _TimerAutoHide;
        /// <summary>
        /// Returns playback to live after TimeToAutoLive seconds of paused playback.
        /// </summary>
        private System.Windows.Forms.Timer _TimerAutoLive;
        /// <summary>
        /// Hides the tool panels after mouse inactivity; restarted by each mouse move inside the
        /// form.
        /// </summary>
        private System.Windows.Forms.Timer _TimerHidePanels;
        private System.Windows.Forms.ToolStripMenuItem tsm_help;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator5;
        /// <summary>
        /// Tray submenu rebuilt by updateLiveFormsMenu whenever a live window is added, removed,
        /// minimized or toggled.
        /// </summary>
        private ToolStripMenuItem tsm_StaticLiveWindows;
    }
}
