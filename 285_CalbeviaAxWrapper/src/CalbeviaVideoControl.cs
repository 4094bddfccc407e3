/*
 * Hosts live and recorded video and microphone audio from a VideoOS.Platform server inside a
 * WinForms ActiveX control that script hosts drive through ICalbeviaVideo. Commands arrive in two
 * ways. ProcessCommand sends named commands to a CommandManager, which calls the attributed
 * Process* handlers. Older delimited command strings go to ProcessVideoCommandInternal. Both paths
 * end in the camera, microphone, playback and PTZ helpers. Those helpers build VideoData/AudioData
 * records, create SDK image-viewer and audio-player controls, and send platform messages to the
 * camera item or to one playback controller. Connection and playback results come back through SDK
 * events and message receivers, which update the shared data records and raise the control's own
 * events. A logged-in session must be attached before any device is connected.
 */
namespace Calbevia.AxWrapper
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;
    using System.Threading;
    using System.Windows.Forms;

    using Extensions;
    using Interop;
    using Models;

    using VideoOS.Platform;
    using VideoOS.Platform.Client;
    using VideoOS.Platform.Data;
    using VideoOS.Platform.Messaging;

    using AVIExporter = VideoOS.Platform.Data.AVIExporter;
    using Client = VideoOS.Platform.Client;
    using Item = VideoOS.Platform.Item;
    using Message = VideoOS.Platform.Messaging.Message;
    using MessageReceiver = VideoOS.Platform.MessageReceiver;

    /// <summary>
    /// The Calbevia video control.
    /// </summary>
    [ComVisible(true)]
    [Guid("91c884b7-9679-4834-8ad3-a8ea86feb4c8")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ICalbeviaVideo))]
    [ComSourceInterfaces(typeof(ICalbeviaVideoEvents))]
    [Interop.ComCategory("{7DD95801-9882-11CF-9FA9-00AA006C42C4}")]
    public partial class CalbeviaVideoControl : WinFormsActiveXCtrl, ICalbeviaVideo
    {
        #region Fields

        /// <summary>
        /// Class name constant exposed to the rest of the assembly.
        /// </summary>
        internal const string CLASS_NAME = "CalbeviaVideoControl";

        private const string CalbeviaProductName = "Calbevia MeltaLio";

        /// <summary>
        /// 90000 milliseconds, which is 90 seconds.
        /// </summary>
        private const int _DefaultTimeoutMilliSeconds = 90000;

        /// <summary>
        /// Default black background and white foreground, used by both the control and the video
        /// panel so the area behind the viewer matches before any image arrives.
        /// </summary>
        protected static readonly Color _defaultBgColor = Color.Black;

        protected static readonly Color _defaultFgColor = Color.White;
        /// <summary>
        /// Fill colour of the progress overlay shown while a long action runs.
        /// </summary>
        protected static readonly Color _progressBgColor = Color.SteelBlue;

        /// <summary>
        /// Read and written only under lock(this), through IsInitialized.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// Combined with _isInitialized and IsDisposed in EnableEvents, so setting it to true has
        /// no effect before initialization finishes or after disposal.
        /// </summary>
        private bool _enableEvents;
        /// <summary>
        /// Read through ShowErrorPopups. That flag also decides whether command errors become
        /// popups stored on the command state or exceptions rethrown to the caller.
        /// </summary>
        private bool _showErrorPopups;

        /// <summary>
        /// The thread that built the control, captured in InitializeCustom.
        /// </summary>
        private Thread _mainThread = null;
        /// <summary>
        /// The server session that every device lookup and configuration XML goes through. It is
        /// changed only through the Session setter, so its event subscriptions stay balanced.
        /// </summary>
        private CalbeviaSession _session = null;

        /// <summary>
        /// Current microphone state. DisconnectMicrophone and Connect replace the whole object, so
        /// code must not keep a reference to an old AudioData.
        /// </summary>
        private AudioData _audioData;
        /// <summary>
        /// Current camera state, including playback times, speeds and PTZ speeds. DisconnectCamera
        /// and Connect replace it wholesale, which also resets the PTZ speeds to 1.
        /// </summary>
        private VideoData _videoData;
        /// <summary>
        /// Settings of the last export that started. ExportAvi reads its codec name when a new
        /// request gives none.
        /// </summary>
        private ExportAviSettings _exportSettings = null;

        /// <summary>
        /// The command manager.
        /// </summary>
        private CommandManager _cmdManager = null;
        /// <summary>
        /// Full-size overlay raised while a ProgressControl action runs, hidden again when it
        /// finishes.
        /// </summary>
        private ProgressControl _progressControl;
        /// <summary>
        /// Small marquee bar in the bottom-left corner, shown and hidden together with the overlay.
        /// </summary>
        private ProgressBar _progressBar;
        /// <summary>
        /// Docked container that holds the image viewer. The audio player is added to the control
        /// itself instead.
        /// </summary>
        private Panel _panel;
        /// <summary>
        /// Set once by InitializePribeZoComponents, so the PribeZo initialization and
        /// playback-controller creation run at most once per control instance.
        /// </summary>
        private bool _isPribeZoInitialized;

        /// <summary>
        /// Last mode sent to the playback controller with ModeChangeCommand. PreparePlaybackMode
        /// compares against it to avoid sending the mode again.
        /// </summary>
        private Mode _playerMode;
        /// <summary>
        /// Null until InitializePribeZoComponents runs. Every playback command, mode change and
        /// time query is addressed to it, and incoming playback messages are accepted only when
        /// their sender matches it.
        /// </summary>
        private FQID _playbackControllerFqid = null;
        /// <summary>
        /// Sent to the playback controller by each PreparePlaybackMode call, and reset to Skip on
        /// DisconnectCamera.
        /// </summary>
        private PlaybackSkipModeData _playbackSkipMode;
        /// <summary>
        /// Created lazily by CreateControl and released through Dispose(ref ...), which always
        /// leaves the field null.
        /// </summary>
        private Client.AudioPlayerControl _audioPlayer = null;
        /// <summary>
        /// The SDK viewer that lives inside _panel. Playback helpers use it directly, so they
        /// expect it to exist once a camera has been connected.
        /// </summary>
        private Client.ImageViewerControl _imageViewer = null;
        /// <summary>
        /// Registration tokens for the two playback message receivers. PreparePlaybackMode
        /// registers each once when null, and ThisControl_Disposed unregisters them.
        /// </summary>
        private object _playbackTimeChangedReceiver = null;
        private object _playbackIndicationReceiver = null;
        /// <summary>
        /// The exporter of the last export that started.
        /// </summary>
        private IExporter _exporter = null;
        /// <summary>
        /// Window handle found by TryGetAllVideoControl, cached together with
        /// _parentAllVideoControlChecked so the native lookup runs only once.
        /// </summary>
        private IntPtr _parentAllVideoControlWindow = IntPtr.Zero;

        /// <summary>
        /// Interface id passed to Marshal.QueryInterface when checking the parent window's object.
        /// </summary>
        private static readonly Guid IID_DAllVideoControl = new Guid("{56E9EFB8-88E0-4242-8DE4-6A71E5CFAE70}");
        private bool _parentAllVideoControlChecked = false;

        /// <summary>
        /// Keys into the Component.Events list. EventHandlerList compares keys by reference, so
        /// every add, remove and lookup must use these same constants rather than equal strings
        /// built at run time.
        /// </summary>
        private const string EventKey_CalbeviaVideoEvent = "CalbeviaVideoEvent";
        private const string EventKey_GotFocus = "CalbeviaVideoEvent:GotFocus";
        private const string EventKey_LostFocus = "CalbeviaVideoEvent:LostFocus";
        private const string EventKey_Clicked = "CalbeviaVideoEvent:Clicked";
        private const string EventKey_DoubleClicked = "CalbeviaVideoEvent:DoubleClicked";
        private const string EventKey_MouseDown = "CalbeviaVideoEvent:MouseDown";
        private const string EventKey_MouseUp = "CalbeviaVideoEvent:MouseUp";
        private const string EventKey_KeyDown = "CalbeviaVideoEvent:KeyDown";
        private const string EventKey_KeyUp = "CalbeviaVideoEvent:KeyUp";

        /// <summary>
        /// Prefix added to every line this class writes through Log.
        /// </summary>
        private const string _logPrefix = "[CalbeviaVideoControl]: ";

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CalbeviaVideoControl class.
        /// </summary>
        public CalbeviaVideoControl()
        {
            // Logging sits in its own try/catch so a failing logger or native thread-id call can
            // never stop the control from being constructed.
            var currentThread = Thread.CurrentThread;
            try
            {
                Log("Creating new {0} (0x{1:x}) on thread: [ManagedThreadId={2} (0x{2:x}), NativeThreadId={3} (0x{3:x}), Name={4}]", this.GetType().FullName, this.GetHashCode(), currentThread.ManagedThreadId, NativeMethods.GetCurrentThreadId(), currentThread.Name);
            }
            catch { }

            // Designer setup creates the components container first. InitializeCustom then builds
            // the child controls and wiring on top of it.
            InitializeComponent();

            InitializeCustom();
        }

        /// <summary>
        /// Builds the runtime state, the event wiring, the command manager and the three child
        /// controls. IsInitialized becomes true only after all of them exist, and EnableEvents
        /// depends on it.
        /// </summary>
        private void InitializeCustom()
        {
            // Keeps the container in place even if designer setup did not create one.
            if (components == null)
            {
                components = new Container();
            }

            _mainThread = Thread.CurrentThread;

            _audioData = new AudioData();
            _videoData = new VideoData();

            // The starting mode matches what Connect and PreparePlaybackMode later send to the
            // playback controller.
            _playerMode = Mode.ClientPlayback;
            _playbackSkipMode = PlaybackSkipModeData.Skip;

            // Going through a Control reference subscribes to the base WinForms events. The class
            // hides GotFocus, LostFocus, MouseDown, MouseUp, KeyDown and KeyUp with its own
            // internal events of the same names.
            Control baseControl = this;
            baseControl.Disposed += ThisControl_Disposed;
            baseControl.GotFocus += ThisControl_GotFocus;
            baseControl.LostFocus += ThisControl_LostFocus;
            baseControl.Click += ThisControl_Click;
            baseControl.DoubleClick += ThisControl_DoubleClick;
            baseControl.MouseClick += ThisControl_MouseClick;
            baseControl.MouseDown += ThisControl_MouseDown;
            baseControl.MouseUp += ThisControl_MouseUp;
            baseControl.MouseMove += ThisControl_MouseMove;
            baseControl.KeyDown += ThisControl_KeyDown;
            baseControl.KeyUp += ThisControl_KeyUp;
            baseControl.SizeChanged += ThisControl_SizeChanged;
            baseControl.VisibleChanged += ThisControl_VisibleChanged;

            // BuildCommandMaps must run before ProcessCommand asks IsCommandMapped. The three
            // notifications are hooked right after, so every command result is reported back
            // through ProcessedCommand.
            _cmdManager = new CommandManager(this);
            _cmdManager.BuildCommandMaps();

            _cmdManager.StartingCommand += CommandProcessor_StartingCommand;
            _cmdManager.ProcessedBackground += CommandProcessor_ProcessedBackground;
            _cmdManager.ProcessedImmediate += CommandProcessor_ProcessedImmediate;

            // Goes through SetFont so the font is converted by ControlHelper.GetAxFont like any
            // later font change.
            this.SetFont(ControlHelper.DefaultFont);

            this.ShowErrorPopups = true;

            // Layout stays suspended while the children are added, and ResumeLayout in the finally
            // block runs even when construction throws.
            this.SuspendLayout();
            try
            {
                this.BackColor = _defaultBgColor;
                this.ForeColor = _defaultFgColor;

                // The panel fills the control and comes first in tab order. Its focus, click,
                // double-click and key-up events are forwarded the same way as the control's own.
                _panel = new Panel();
                _panel.Name = "Video Panel";
                _panel.BackColor = _defaultBgColor;
                _panel.ForeColor = _defaultFgColor;
                _panel.Dock = DockStyle.Fill;
                _panel.TabIndex = 0;
                this.Controls.Add(_panel);
                _panel.GotFocus += Panel_GotFocus;
                _panel.Click += Panel_Click;
                _panel.DoubleClick += Panel_DoubleClick;
                _panel.KeyUp += Panel_KeyUp;

                // The progress overlay also fills the control but starts hidden. Its
                // ActionStarting and ActionFinished events show and hide it together with the bar.
                _progressControl = new ProgressControl();
                _progressControl.Name = "ProgressControl";
                _progressControl.Dock = DockStyle.Fill;
                _progressControl.BackColor = _progressBgColor;
                _progressControl.TabIndex = 1;
                _progressControl.Visible = false;
                this.Controls.Add(_progressControl);
                _progressControl.ActionStarting += ProgressControl_ActionStarting;
                _progressControl.ActionRunning += ProgressControl_ActionRunning;
                _progressControl.ActionFinished += ProgressControl_ActionFinished;

                var clientSize = this.ClientSize;
                _progressBar = new ProgressBar();
                _progressBar.Name = "ProgressBar";
                _progressBar.Size = new Size(35, 11);
                // Places the bar 3 pixels from the left and bottom edges. For a client height of
                // 150 the top is 150 − (3 + 11) = 136, and the bottom anchor keeps that margin
                // when the control is resized.
                _progressBar.Location = new Point(3, clientSize.Height - (3 + _progressBar.Size.Height));
                _progressBar.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
                _progressBar.Visible = false;
                _progressBar.Style = ProgressBarStyle.Marquee;
                _progressBar.MarqueeAnimationSpeed = 2000;
                this.Controls.Add(_progressBar);

                // Set last, so EnableEvents cannot report true for a control whose children failed
                // to build.
                this.IsInitialized = true;
            }
            catch (Exception ex)
            {
                // The failure is logged with the instance hash and rethrown, so the host sees that
                // creation failed.
                Log("Exception while creating new CalbeviaVideoControl (0x{0:x}): {1}", this.GetHashCode(), ex);
                throw;
            }
            finally
            {
                this.ResumeLayout(true);
            }
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the control raises its events.
        /// </summary>
        public bool EnableEvents
        {
            // Events are raised only when all three conditions hold: not disposed, fully
            // initialized, and enabled by the host. Disposal therefore silences events without
            // clearing the host's setting.
            get
            {
                // Locks on the instance, the same lock used for IsInitialized, so callers on other
                // threads see a consistent value.
                lock (this)
                {
                    return ((this.IsDisposed == false) && (_isInitialized == true) && (_enableEvents == true));
                }
            }

            set
            {
                lock (this)
                {
                    _enableEvents = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is control initialized, i.e., it's ready for commands.
        /// </summary>
        public bool IsInitialized
        {
            get
            {
                lock (this)
                {
                    return _isInitialized;
                }
            }

            // Only InitializeCustom sets it, once, after the child controls are built.
            private set
            {
                lock (this)
                {
                    _isInitialized = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the camera.
        /// </summary>
        public CameraInfo Camera
        {
            get
            {
                // Reads from the current _videoData, so it returns null after DisconnectCamera
                // replaces the record.
                return _videoData.CameraInfo;
            }

            set
            {
                // Assigning a camera connects it live right away. The session must be logged in,
                // and a null value disconnects both camera and microphone.
                this.SetLiveCamera(value);
            }
        }

        public string CameraName
        {
            get
            {
                // Null-tolerant and used when naming snapshot files, so a missing camera gives a
                // null name rather than an exception.
                return (_videoData != null && _videoData.CameraInfo != null) ? _videoData.CameraInfo.Name : null;
            }
        }

        public bool IsCameraConnected
        {
            // True only once ApiVideo_ConnectResponseEvent has moved the state to Connected. A
            // record still in Connecting reports false.
            get { return this.HasCamera && _videoData.ConnectionState == ConnectionState.Connected; }
        }

        public bool IsMicrophoneConnected
        {
            get { return this.HasMicrophone && _audioData.ConnectionState == ConnectionState.Connected; }
        }

        /// <summary>
        /// Set by Connect from the camera's PTZ property in live mode, and cleared by
        /// DisconnectCamera. The middle-click zoom reset checks it.
        /// </summary>
        public bool IsPtzEnabled
        {
            get; private set;
        }

        public bool HasCamera
        {
            get
            {
                // Requires both the descriptive info and the resolved SDK item. A camera that only
                // has info does not count.
                return _videoData.CameraInfo != null && _videoData.CameraItem != null;
            }
        }

        public bool HasMicrophone
        {
            get
            {
                return _audioData.MicInfo != null && _audioData.MicItem != null;
            }
        }

        /// <summary>
        /// Gets or sets the Microphone set to the CalbeviaVideoControl on the HTML page.
        /// </summary>
        public MicrophoneInfo Microphone
        {
            get
            {
                return _audioData.MicInfo;
            }

            // Connects the microphone live through the same checks as SetLiveMicrophone, including
            // showing and rethrowing errors.
            set
            {
                this.SetLiveMicrophone(value);
            }
        }

        public bool ShowErrorPopups
        {
            get
            {
                // Always false after disposal, so no popup can open on a disposed control whatever
                // the host has set.
                return !this.IsDisposed && _showErrorPopups;
            }
            set
            {
                _showErrorPopups = value;
            }
        }

        /// <summary>
        /// Gets or sets the calbevia session.
        /// </summary>
        public CalbeviaSession Session
        {
            get
            {
                return _session;
            }

            set
            {
                // Assigning the same instance again returns early, so its events are not unhooked
                // and hooked again.
                if (_session == value)
                {
                    return;
                }

                // Unhooks the old session before hooking the new one, so a replaced session can no
                // longer disconnect this control through its logout event.
                RemoveSession(_session);
                _session = value;
                AttachSession(_session);
            }
        }

        #endregion Properties

        #region Events

        /// <summary>
        /// Event accessors stored in Component.Events under string keys, so an event with no
        /// subscribers costs no field. Raising them goes through SafeInvokeVideoEvent or
        /// SafeInvokeCalbeviaVideoEvent.
        /// </summary>
        internal event CalbeviaVideoEventHandler CalbeviaVideoEvent
        {
            add { this.Events.AddHandler(EventKey_CalbeviaVideoEvent, value); }
            remove { this.Events.RemoveHandler(EventKey_CalbeviaVideoEvent, value); }
        }

        internal event VideoEventHandler GotFocus
        {
            add { this.Events.AddHandler(EventKey_GotFocus, value); }
            remove { this.Events.RemoveHandler(EventKey_GotFocus, value); }
        }

        internal event VideoEventHandler LostFocus
        {
            add { this.Events.AddHandler(EventKey_LostFocus, value); }
            remove { this.Events.RemoveHandler(EventKey_LostFocus, value); }
        }

        internal event VideoEventHandler Clicked
        {
            add { this.Events.AddHandler(EventKey_Clicked, value); }
            remove { this.Events.RemoveHandler(EventKey_Clicked, value); }
        }

        internal event VideoEventHandler DoubleClicked
        {
            add { this.Events.AddHandler(EventKey_DoubleClicked, value); }
            remove { this.Events.RemoveHandler(EventKey_DoubleClicked, value); }
        }

        internal event VideoEventHandler MouseDown
        {
            add { this.Events.AddHandler(EventKey_MouseDown, value); }
            remove { this.Events.RemoveHandler(EventKey_MouseDown, value); }
        }

        internal event VideoEventHandler MouseUp
        {
            add { this.Events.AddHandler(EventKey_MouseUp, value); }
            remove { this.Events.RemoveHandler(EventKey_MouseUp, value); }
        }

        internal event VideoEventHandler KeyDown
        {
            add { this.Events.AddHandler(EventKey_KeyDown, value); }
            remove { this.Events.RemoveHandler(EventKey_KeyDown, value); }
        }

        internal event VideoEventHandler KeyUp
        {
            add { this.Events.AddHandler(EventKey_KeyUp, value); }
            remove { this.Events.RemoveHandler(EventKey_KeyUp, value); }
        }

        /// <summary>
        /// Raised for every command result, whether it ran immediately or in the background.
        /// </summary>
        public event TaskCompletedEventHandler ProcessedCommand;

        /// <summary>
        /// Raised with the found sequences as the result array, which is empty rather than null
        /// when the session returns nothing.
        /// </summary>
        public event TaskCompletedEventHandler RecordingSequencesReceived;

        /// <summary>
        /// Raised after every connect response from the video viewer, whether the connection was
        /// granted or not.
        /// </summary>
        public event EventHandler VideoConnectionDone;

        public event EventHandler AudioConnectionDone;

        public event EventHandler AudioConnectionLost;

        #endregion Events

        /// <summary>
        /// Every font assignment goes through ControlHelper.GetAxFont, so the ActiveX host and the
        /// stored font stay consistent.
        /// </summary>
        public override Font Font
        {
            get
            {
                return base.Font;
            }

            set
            {
                this.SetFont(value);
            }
        }

        private void SetFont(Font font)
        {
            base.Font = ControlHelper.GetAxFont(this, font);
        }

        private void SetFont(string familyName, FontStyle style = FontStyle.Regular)
        {
            base.Font = ControlHelper.GetAxFont(this, familyName, style);
        }

        #region Logging

        /// <summary>
        /// Read on every call, so verbose logging can change while the control is running.
        /// </summary>
        private static bool IsLogVerbose => Calbevia.AxWrapper.Log.Verbose;

        /// <summary>
        /// Static, so every instance writes through the same shared log with the same prefix.
        /// </summary>
        private static void Log(string message, params object[] args)
        {
            message = _logPrefix + message;
            Calbevia.AxWrapper.Log.WriteLine(message, args);
        }

        /// <summary>
        /// Exceptions from formatting or writing are swallowed, so a verbose trace can never break
        /// the operation being traced.
        /// </summary>
        private static void LogVerbose(string message, params object[] args)
        {
            try
            {
                if (IsLogVerbose) Log(message, args);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Tries full JSON first. If serializing the result fails, it logs just the count and the
        /// first element's type; for a null result both log as null.
        /// </summary>
        private static void LogVerboseMessageResult(string prefix, IList<object> result)
        {
            if (!IsLogVerbose) return;

            try
            {
                Log("{0}[Result={1}]", prefix, result.ToJsonString());
            }
            catch
            {
                Log("{0}[Result.Count={1}, FirstType={2}]",
                    prefix,
                    result?.Count,
                    result != null && result.Count > 0 && result[0] != null ? result[0].GetType().FullName : null);
            }
        }

        /// <summary>
        /// The three speeds are kept per camera in _videoData and range from 0 to 1 once
        /// GetPtzSpeed has clamped them.
        /// </summary>
        private void LogVerbosePtzSpeed()
        {
            LogVerbose("Current PTZ Speeds: [PanSpeed={0}, TiltSpeed={1}, ZoomSpeed={2}]", _videoData.PanSpeed, _videoData.TiltSpeed, _videoData.ZoomSpeed);
        }

        #endregion Logging

        #region Event handling

        /// <summary>
        /// Turns events off before tearing anything down so no handler runs on a disposing control,
        /// then unregisters both playback receivers and nulls them so they are not unregistered
        /// twice.
        /// </summary>
        private void ThisControl_Disposed(object sender, EventArgs e)
        {
            Log("ThisControl_Disposed: Called on CalbeviaVideoControl (0x{2:x}): [sender={0}, args={1}]", sender, e.ToJsonString(), this.GetHashCode());

            Log("Disposing CalbeviaVideoControl (0x{0:x})...", this.GetHashCode());
            this.EnableEvents = false;

            if (_playbackTimeChangedReceiver != null)
            {
                ((EnvironmentManager)PribeZo.EnvironmentManager).UnRegisterReceiver(_playbackTimeChangedReceiver);
                _playbackTimeChangedReceiver = null;
            }
            if (_playbackIndicationReceiver != null)
            {
                ((EnvironmentManager)PribeZo.EnvironmentManager).UnRegisterReceiver(_playbackIndicationReceiver);
                _playbackIndicationReceiver = null;
            }
        }

        /// <summary>
        /// The base focus, click, mouse and key events below are forwarded to the internal events
        /// under the matching keys. SafeInvokeVideoEvent moves the call to the UI thread and drops
        /// it when events are off.
        /// </summary>
        private void ThisControl_GotFocus(object sender, EventArgs e)
        {
            LogVerbose("ThisControl_GotFocus: Called: [sender={0}, args={1}]", sender, e.ToJsonString());
            this.SafeInvokeVideoEvent(EventKey_GotFocus, e);
        }

        private void ThisControl_LostFocus(object sender, EventArgs e)
        {
            LogVerbose("ThisControl_LostFocus: Called: [sender={0}, args={1}]", sender, e.ToJsonString());
            this.SafeInvokeVideoEvent(EventKey_LostFocus, e);
        }

        private void ThisControl_Click(object sender, EventArgs e)
        {
            LogVerbose("ThisControl_Click: Called: [sender={0}, args={1}]", sender, e.ToJsonString());
            this.SafeInvokeVideoEvent(EventKey_Clicked, e);
        }

        private void ThisControl_DoubleClick(object sender, EventArgs e)
        {
            LogVerbose("ThisControl_DoubleClick: Called: [sender={0}, args={1}]", sender, e.ToJsonString());
            this.SafeInvokeVideoEvent(EventKey_DoubleClicked, e);
        }

        private void ThisControl_KeyDown(object sender, KeyEventArgs e)
        {
            LogVerbose("ThisControl_KeyDown: Called: [sender={0}, args={1}]", sender, e.ToJsonString());
            this.SafeInvokeVideoEvent(EventKey_KeyDown, e);
        }

        private void ThisControl_KeyUp(object sender, KeyEventArgs e)
        {
            LogVerbose("ThisControl_KeyDown: Called: [sender={0}, args={1}]", sender, e.ToJsonString());
            this.SafeInvokeVideoEvent(EventKey_KeyUp, e);
        }

        /// <summary>
        /// Only logs. Clicks reach the host through ThisControl_Click.
        /// </summary>
        private void ThisControl_MouseClick(object sender, MouseEventArgs e)
        {
            LogVerbose("ThisControl_MouseClick: Called: [sender={0}, args={1}]", sender, e.ToJsonString());
        }

        private void ThisControl_MouseDown(object sender, MouseEventArgs e)
        {
            LogVerbose("ThisControl_MouseDown: Called: [sender={0}, args={1}]", sender, e.ToJsonString());
            this.SafeInvokeVideoEvent(EventKey_MouseDown, e);
        }

        private void ThisControl_MouseUp(object sender, MouseEventArgs e)
        {
            LogVerbose("ThisControl_MouseUp: Called: [sender={0}, args={1}]", sender, e.ToJsonString());
            this.SafeInvokeVideoEvent(EventKey_MouseUp, e);
        }

        private void ThisControl_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void ThisControl_SizeChanged(object sender, EventArgs e)
        {
            LogVerbose("ThisControl_SizeChanged: Called: [sender={0}, args={1}, Size={2}]", sender, e.ToJsonString(), this.Size);
        }

        private void ThisControl_VisibleChanged(object sender, EventArgs e)
        {
            LogVerbose("ThisControl_VisibleChanged: Called: [sender={0}, args={1}, Visible={2}]", sender, e.ToJsonString(), this.Visible);
        }

        /// <summary>
        /// The panel covers the control, so most user input lands on it or on the viewer inside it.
        /// Its events are forwarded under the same keys as the control's.
        /// </summary>
        private void Panel_GotFocus(object sender, EventArgs e)
        {
            LogVerbose("Panel_GotFocus: Called: [sender={0}, args={1}]", sender, e.ToJsonString());
            this.SafeInvokeVideoEvent(EventKey_GotFocus, e);
        }

        private void Panel_Click(object sender, EventArgs e)
        {
            LogVerbose("Panel_Click: Called: [sender={0}, args={1}]", sender, e.ToJsonString());
            this.SafeInvokeVideoEvent(EventKey_Clicked, e);
        }

        private void Panel_DoubleClick(object sender, EventArgs e)
        {
            LogVerbose("Panel_DoubleClick: Called: [sender={0}, args={1}]", sender, e.ToJsonString());
            this.SafeInvokeVideoEvent(EventKey_DoubleClicked, e);
        }

        private void Panel_KeyUp(object sender, KeyEventArgs e)
        {
            LogVerbose("Panel_KeyUp: Called: [sender={0}, args={1}]", sender, e.ToJsonString());
            this.SafeInvokeVideoEvent(EventKey_KeyUp, e);
        }

        #endregion

        #region Progress handling

        /// <summary>
        /// ProgressHide and ProgressShow touch child controls, so they are run through SafeInvoke
        /// because progress events may arrive on another thread.
        /// </summary>
        private void ProgressControl_ActionFinished(object sender, ProgressActionArgs e)
        {
            LogVerbose("ProgressControl_ActionFinished: Called: [sender={0}, args={1}]", sender, e);
            this.SafeInvoke(this.ProgressHide);
        }

        private void ProgressControl_ActionRunning(object sender, ProgressActionArgs e)
        {
            LogVerbose("ProgressControl_ActionRunning: Called: [sender={0}, args={1}]", sender, e);
        }

        private void ProgressControl_ActionStarting(object sender, ProgressActionArgs e)
        {
            LogVerbose("ProgressControl_ActionStarting: Called: [sender={0}, args={1}]", sender, e);
            this.SafeInvoke(this.ProgressShow);
        }

        #endregion

        #region Video Client API notification handling

        /// <summary>
        /// All three overloads log the message and its result, and forward it to the PribeZo
        /// environment manager. The return value is the collection of answers from whichever
        /// receivers handled it.
        /// </summary>
        private Collection<object> SendMessage(Message message)
        {
            LogVerbose("SendMessage: Sending message: [Message={0}]", message.ToJsonString());
            var result = ((EnvironmentManager)PribeZo.EnvironmentManager).SendMessage(message);
            LogVerboseMessageResult("SendMessage: Command message sent: ", result);
            return result;
        }

        private Collection<object> SendMessage(Message message, FQID destination)
        {
            LogVerbose("SendMessage: Sending message: [Message={0}, Destination={1}]", message.ToJsonString(), destination.ToJsonString(Newtonsoft.Json.Formatting.None));
            var result = ((EnvironmentManager)PribeZo.EnvironmentManager).SendMessage(message, destination);
            LogVerboseMessageResult("SendMessage: Command message sent: ", result);
            return result;
        }

        private Collection<object> SendMessage(Message message, FQID destination, FQID sender)
        {
            LogVerbose("SendMessage: Sending message: [Message={0}, Destination={1}, Sender={2}]", message.ToJsonString(), destination.ToJsonString(Newtonsoft.Json.Formatting.None), sender.ToJsonString(Newtonsoft.Json.Formatting.None));
            var result = ((EnvironmentManager)PribeZo.EnvironmentManager).SendMessage(message, destination, sender);
            LogVerboseMessageResult("SendMessage: Command message sent: ", result);
            return result;
        }

        /// <summary>
        /// Registered nowhere in this class. Any exception is logged verbosely and null is returned
        /// to the message system.
        /// </summary>
        private object ApiMsg_LoginTokenChanged(Message message, FQID destination, FQID sender)
        {
            try
            {
                var useMic = this.HasMicrophone;
                var useCam = this.HasCamera;
            }
            catch (Exception exception)
            {
                LogVerbose("Exeption in ApiMsg_LoginTokenChanged: {0}", exception);
            }
            return null;
        }

        /// <summary>
        /// Listens for indications of the shared playback controller only. A PlayStop from it sets
        /// the stored speed to 0, so the next PlaybackPlayForward or PlaybackPlayReverse restarts
        /// at speed 1 instead of doubling.
        /// </summary>
        private object ApiMsg_PlaybackIndicationHandler(Message message, FQID destination, FQID sender)
        {
            try
            {
                if (_playbackControllerFqid != null && _playbackControllerFqid.EqualGuids(sender))
                {
                    if (message.Data is PlaybackCommandData command)
                    {
                        if (command.Command == "PlayStop")
                        {
                            _videoData.PlaybackSpeed = 0;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LogVerbose("Exeption in ApiMsg_PlaybackIndicationHandler: {0}", exception);
            }
            return null;
        }

        /// <summary>
        /// Keeps PlaybackCurrentTime up to date from the controller's time indications.
        /// GetCurrentImageDateTime falls back to that value when its own request gets no answer.
        /// </summary>
        private object ApiMsg_PlaybackTimeChangedHandler(Message message, FQID destination, FQID sender)
        {
            try
            {
                if (_playbackControllerFqid != null && _playbackControllerFqid.EqualGuids(sender))
                {
                    // If the data is not a DateTime the cast throws, and the catch below only logs
                    // it.
                    var time = (DateTime)message.Data;
                    _videoData.PlaybackCurrentTime = time;
                }
            }
            catch (Exception exception)
            {
                LogVerbose("Exeption in ApiMsg_PlaybackTimeChangedHandler: {0}", exception);
            }
            return null;
        }

        #endregion

        #region Initialization

        /// <summary>
        /// These helpers convert between DateTime and the numeric and string time forms of the
        /// image viewer, using the SDK TimeConverter. ToImageViewerTime first normalizes the time
        /// with CheckDateTimeKind.
        /// </summary>
        private static DateTime ParseImageViewerTime(double time)
        {
            return VideoOS.Platform.SDK.TimeConverter.FromDouble(time);
        }

        private static DateTime ParseImageViewerTime(string time)
        {
            return VideoOS.Platform.SDK.TimeConverter.FromString(time);
        }

        private static double ToImageViewerTime(DateTime time)
        {
            CommandHelper.CheckDateTimeKind(ref time);
            return VideoOS.Platform.SDK.TimeConverter.ToDouble(time);
        }

        #region Audio

        /// <summary>
        /// Builds a hidden audio player. The SDK generates it, it is initialized between BeginInit
        /// and EndInit, and it is added to the control at size 0×0 because it has nothing to draw.
        /// If generation throws, control stays null and the error is only logged.
        /// </summary>
        private void CreateControl(out Client.AudioPlayerControl control)
        {
            control = null;
            try
            {
                this.SuspendLayout();
                try
                {
                    control = ClientControl.Instance.GenerateAudioPlayerControl();

                    var iosi = control as ISupportInitialize;
                    if (iosi != null) iosi.BeginInit();

                    control.Font = this.Font;

                    this.Controls.Add(control);

                    control.Location = new Point(0, 0);
                    control.Size = new Size(0, 0);

                    // Events are attached before EndInit, so a handle created during
                    // initialization still reaches ApiAudio_HandleCreated.
                    this.AttachEvents(control);

                    if (iosi != null) iosi.EndInit();
                }
                finally
                {
                    this.ResumeLayout(false);
                }

                // Marks the audio record Initialized only if the handle already exists. Otherwise
                // ApiAudio_HandleCreated does it once the handle appears.
                this.Initialize(control);
            }
            catch (Exception ex)
            {
                LogVerbose("Exception while creating audio control: {0}", ex);
            }
        }

        /// <summary>
        /// Needs a created handle, so calling it early is harmless. The later HandleCreated event
        /// calls it again.
        /// </summary>
        private void Initialize(Client.AudioPlayerControl control)
        {
            if (control == null || control.IsHandleCreated == false) return;

            SetEventStatus(control);
            _audioData.Flags |= AudioFlags.Initialized;
        }

        /// <summary>
        /// Tears an audio player down step by step. Each of Disconnect and Close has its own try,
        /// so one failing does not stop the removal and dispose. The finally block always nulls the
        /// caller's field and clears the audio flags.
        /// </summary>
        private void Dispose(ref Client.AudioPlayerControl control)
        {
            if (control == null) return;
            try
            {
                DetachEvents(control);

                // Read before Disconnect runs. The SDK player is disconnected and closed only when
                // the microphone was reported Connected.
                bool disconnect = this.IsMicrophoneConnected;
                try
                {
                    if (disconnect) control.Disconnect();
                }
                catch (Exception) { }

                try
                {
                    if (disconnect) control.Close();
                }
                catch (Exception) { }

                if (this.Controls.Contains(control)) this.Controls.Remove(control);
                control.LoggedSafeDispose();
            }
            catch (Exception ex)
            {
                Log("Exception while removing audio control: {0}", ex);
            }
            finally
            {
                control = null;
                _audioData.Flags = AudioFlags.None;
            }
        }

        /// <summary>
        /// Pairs with DetachEvents below, which must unhook each handler added here so a disposed
        /// player does not keep calling into this control.
        /// </summary>
        private void AttachEvents(Client.AudioPlayerControl control)
        {
            if (control == null) return;

            control.HandleCreated += ApiAudio_HandleCreated;
            control.HandleDestroyed += ApiAudio_HandleDestroyed;
            control.Disposed += ApiAudio_Disposed;
            control.SizeChanged += ApiAudio_SizeChanged;
            control.ConnectionStateChangedEvent += ApiAudio_ConnectionStateChangedEvent;
            control.ConnectResponseEvent += ApiAudio_ConnectResponseEvent;
        }

        private void DetachEvents(Client.AudioPlayerControl control)
        {
            if (control == null) return;

            control.HandleCreated -= ApiAudio_HandleCreated;
            control.HandleDestroyed -= ApiAudio_HandleDestroyed;
            control.Disposed -= ApiAudio_Disposed;
            control.ConnectionStateChangedEvent -= ApiAudio_ConnectionStateChangedEvent;
            control.ConnectResponseEvent -= ApiAudio_ConnectResponseEvent;
        }

        private void SetEventStatus(Client.AudioPlayerControl control)
        {
            if (control == null) return;

            var handleCreated = control.IsHandleCreated;
        }

        private void DisableEvents(Client.AudioPlayerControl control)
        {
            if (control == null) return;

            var handleCreated = control.IsHandleCreated;
        }

        /// <summary>
        /// Replaces the audio player with a new one for the given record. The old player is
        /// disposed, a new one is created and configured, and a connect is started. The record's
        /// state becomes Connecting until ApiAudio_ConnectResponseEvent moves it on.
        /// </summary>
        private void Connect(ref Client.AudioPlayerControl control, AudioData data)
        {
            this.InitializePribeZoComponents();

            this.Dispose(ref control);
            // With no microphone item the old player is still released but no new one is made, so
            // the field stays null.
            if (data.MicItem == null) return;
            this.CreateControl(out control);

            SetEventStatus(control);

            // Dispose has reset the old record's flags, so this picks up only the status bits that
            // creating the new player set, such as Initialized, and carries them into the record
            // that replaces it.
            AudioFlags resetFlags = _audioData.Flags & AudioFlags.StatusFlags;
            _audioData = data;

            // A configuration XML takes priority and is loaded through the SDK audio control with
            // the session's user context. The microphone FQID is used only when there is no XML.
            if (data.ConfigurationXml != null)
            {
                var sdkControl = (VideoOS.Platform.SDK.UI.SDKAudioControl)control;
                sdkControl.SetAudioXml(this.Session.ApiUserContext.Configuration.ServerFQID.ServerId.UserContext, data.ConfigurationXml);
            }
            else
            {
                control.MicrophoneFQID = data.MicItem.FQID;
            }

            // Mute follows the record's flag. For example, Flags = Live|Microphone|Mute (0x11002)
            // masked with Mute (0x2) gives 0x2, so the player starts muted.
            control.Mute = (data.Flags & AudioFlags.Mute) == AudioFlags.Mute;

            control.Initialize();
            control.Connect();
            data.ConnectionState = ConnectionState.Connecting;

            // The record is the same object as _audioData now, so this also updates the control's
            // current audio state.
            data.Flags |= resetFlags | AudioFlags.Initialized;
        }

        /// <summary>
        /// Flips the Mute bit in _audioData and applies it to the player, so a later Connect with
        /// the same record starts with the same setting. The MUTE command passes the inverse of the
        /// current bit.
        /// </summary>
        private void SetAudioMute(Client.AudioPlayerControl control, bool mute)
        {
            if (mute)
                _audioData.Flags |= AudioFlags.Mute;
            else
                _audioData.Flags &= ~AudioFlags.Mute;

            control.Mute = mute;
        }

        #region Audio Event handlers

        private void ApiAudio_HandleCreated(object sender, EventArgs e)
        {
            LogVerbose("ApiAudio_HandleCreated: [sender={0}, args={1}]", sender, e);
            var control = (Client.AudioPlayerControl)sender;
            this.Initialize(control);
        }

        private void ApiAudio_HandleDestroyed(object sender, EventArgs e)
        {
            LogVerbose("ApiAudio_HandleDestroyed: [sender={0}, args={1}]", sender, e);
            var control = (Client.AudioPlayerControl)sender;
        }

        private void ApiAudio_Disposed(object sender, EventArgs e)
        {
            LogVerbose("ApiAudio_Disposed: [sender={0}, args={1}]", sender, e);
            var control = (Client.AudioPlayerControl)sender;
        }

        private void ApiAudio_SizeChanged(object sender, EventArgs e)
        {
            var control = (Client.AudioPlayerControl)sender;
            LogVerbose("ApiAudio_SizeChanged: [sender={0}, args={1}, Size={2}]", sender, e, control.Size);
        }

        /// <summary>
        /// A granted response counts only when the record is still Connecting. It moves to
        /// Connected, and the mode bits choose the next step: 0x11000 &amp; 0xF000 = 0x1000 starts
        /// live audio, while Playback hands the player to PreparePlaybackMode. AudioConnectionDone
        /// fires in every case.
        /// </summary>
        private void ApiAudio_ConnectResponseEvent(object sender, ConnectResponseEventEventArgs e)
        {
            var control = (Client.AudioPlayerControl)sender;
            bool connectGranted = e.ConnectionGranted != 0;
            AudioFlags flags = _audioData.Flags;

            if (connectGranted && _audioData.ConnectionState == ConnectionState.Connecting)
            {
                _audioData.ConnectionState = ConnectionState.Connected;
                switch (flags & AudioFlags.ModeFlags)
                {
                    case AudioFlags.Live:
                        control.StartLive();
                        break;

                    case AudioFlags.Playback:
                        this.PreparePlaybackMode(control);
                        break;
                }
            }

            this.SafeInvokeEvent(this.AudioConnectionDone);
        }

        /// <summary>
        /// Any state with Connected false marks the microphone as lost and raises
        /// AudioConnectionLost. A later reconnect is not tracked here.
        /// </summary>
        private void ApiAudio_ConnectionStateChangedEvent(object sender, Client.ConnectionState state)
        {
            var control = (Client.AudioPlayerControl)sender;
            if (state.Connected == false)
            {
                _audioData.ConnectionState = ConnectionState.ConnectionLost;
                this.SafeInvokeEvent(this.AudioConnectionLost);
            }
        }

        #endregion

        #endregion

        #region Video

        /// <summary>
        /// Same pattern as the audio CreateControl, except that the viewer is docked to fill
        /// _panel, so it covers the video area and follows its size.
        /// </summary>
        private void CreateControl(out Client.ImageViewerControl control)
        {
            control = null;
            try
            {
                this.SuspendLayout();
                try
                {
                    control = ClientControl.Instance.GenerateImageViewerControl();

                    var iosi = control as ISupportInitialize;
                    if (iosi != null) iosi.BeginInit();

                    control.Dock = DockStyle.Fill;
                    control.Font = this.Font;

                    _panel.Controls.Add(control);

                    this.AttachEvents(control);

                    if (iosi != null) iosi.EndInit();
                }
                finally
                {
                    this.ResumeLayout(false);
                }

                this.Initialize(control);
            }
            catch (Exception ex)
            {
                LogVerbose("Exception while creating video control: {0}", ex);
            }
        }

        /// <summary>
        /// Marks the video record Initialized only once the viewer has a handle, and switches on
        /// the viewer's event options through SetEventStatus.
        /// </summary>
        private void Initialize(Client.ImageViewerControl control)
        {
            if (control == null || control.IsHandleCreated == false) return;

            SetEventStatus(control);
            _videoData.Flags |= VideoFlags.Initialized;
        }

        /// <summary>
        /// Video counterpart of the audio Dispose. Disconnect runs only when a camera item is set,
        /// Close always runs, and the finally block nulls the field and clears the video flags
        /// whatever failed.
        /// </summary>
        private void Dispose(ref Client.ImageViewerControl control)
        {
            if (control == null) return;
            try
            {
                DetachEvents(control);

                try
                {
                    if (_videoData.CameraItem != null) control.Disconnect();
                }
                catch (Exception) { }

                try
                {
                    control.Close();
                }
                catch (Exception) { }

                if (_panel.Controls.Contains(control)) _panel.Controls.Remove(control);
                control.LoggedSafeDispose();
            }
            catch (Exception ex)
            {
                Log("Exception while removing video control: {0}", ex);
            }
            finally
            {
                control = null;
                _videoData.Flags = VideoFlags.None;
            }
        }

        /// <summary>
        /// Every viewer event handled here must also be unhooked in DetachEvents, or a disposed
        /// viewer keeps references to this control.
        /// </summary>
        private void AttachEvents(Client.ImageViewerControl control)
        {
            if (control == null) return;

            control.HandleCreated += ApiVideo_HandleCreated;
            control.HandleDestroyed += ApiVideo_HandleDestroyed;
            control.Disposed += ApiVideo_Disposed;
            control.GotFocus += ApiVideo_GotFocus;
            control.LostFocus += ApiVideo_LostFocus;
            control.SizeChanged += ApiVideo_SizeChanged;
            control.ConnectResponseEvent += ApiVideo_ConnectResponseEvent;
            control.ImageOrPaintInfoChanged += ApiVideo_ImageOrPaintInfoChanged;
            control.ImageReceivedEvent += ApiVideo_ImageReceivedEvent;
            control.LiveStreamInformationEvent += ApiVideo_LiveStreamInformationEvent;
            control.RecordedImageReceivedEvent += ApiVideo_RecordedImageReceivedEvent;
            control.ClickEvent += ApiVideo_ClickEvent;
            control.DoubleClickEvent += ApiVideo_DoubleClickEvent;
            control.MiddleClickEvent += ApiVideo_MiddleClickEvent;
            control.RightClickEvent += ApiVideo_RightClickEvent;
            control.MouseHoverEvent += ApiVideo_MouseHoverEvent;
            control.MouseLeaveEvent += ApiVideo_MouseLeaveEvent;
            control.MouseMoveEvent += ApiVideo_MouseMoveEvent;
            control.KeyUpEvent += ApiVideo_KeyUpEvent;
        }

        private void DetachEvents(Client.ImageViewerControl control)
        {
            if (control == null) return;

            control.HandleCreated -= ApiVideo_HandleCreated;
            control.HandleDestroyed -= ApiVideo_HandleDestroyed;
            control.Disposed -= ApiVideo_Disposed;
            control.GotFocus -= ApiVideo_GotFocus;
            control.LostFocus -= ApiVideo_LostFocus;
            control.SizeChanged -= ApiVideo_SizeChanged;
            control.ConnectResponseEvent -= ApiVideo_ConnectResponseEvent;
            control.ImageOrPaintInfoChanged -= ApiVideo_ImageOrPaintInfoChanged;
            control.ImageReceivedEvent -= ApiVideo_ImageReceivedEvent;
            control.LiveStreamInformationEvent -= ApiVideo_LiveStreamInformationEvent;
            control.RecordedImageReceivedEvent -= ApiVideo_RecordedImageReceivedEvent;
            control.ClickEvent -= ApiVideo_ClickEvent;
            control.DoubleClickEvent -= ApiVideo_DoubleClickEvent;
            control.MiddleClickEvent -= ApiVideo_MiddleClickEvent;
            control.RightClickEvent -= ApiVideo_RightClickEvent;
            control.MouseHoverEvent -= ApiVideo_MouseHoverEvent;
            control.MouseLeaveEvent -= ApiVideo_MouseLeaveEvent;
            control.MouseMoveEvent -= ApiVideo_MouseMoveEvent;
            control.KeyUpEvent -= ApiVideo_KeyUpEvent;
        }

        /// <summary>
        /// Turns on the middle button, the scroll wheel and the image notifications. Connect later
        /// overrides the scroll wheel with the PTZ decision.
        /// </summary>
        private void SetEventStatus(Client.ImageViewerControl control)
        {
            control.EnableMiddleButtonClick = true;
            control.EnableScrollWheel = true;
            control.EnableNextImageReceivedEvent = true;
            control.EnableRecordedImageDisplayedEvent = true;
        }

        /// <summary>
        /// Returns early when the viewer has no handle yet.
        /// </summary>
        private void DisableEvents(Client.ImageViewerControl control)
        {
            if (control == null || control.IsHandleCreated == false) return;

            control.EnableNextImageReceivedEvent = false;
            control.EnableRecordedImageDisplayedEvent = false;
        }

        /// <summary>
        /// Replaces the viewer for a camera record. The old viewer is disposed, a new one is
        /// created and configured, and a connect is started. The record stays in Connecting until
        /// ApiVideo_ConnectResponseEvent switches it by mode.
        /// </summary>
        private void Connect(ref Client.ImageViewerControl control, VideoData data)
        {
            this.InitializePribeZoComponents();

            Dispose(ref control);
            // Nothing to show means only the old viewer is released. The login check comes after
            // that, so a logged-out session still lets a disconnect happen.
            if (data.ConfigurationXml == null && data.CameraItem == null) return;
            this.GuardSessionLoggedIn();
            CreateControl(out control);

            // As in the audio Connect, this keeps only the status bits set while the new viewer
            // was created, such as Initialized, and moves them into the new record.
            VideoFlags resetFlags = _videoData.Flags & VideoFlags.StatusFlags;
            _videoData = data;

            // Mouse and scroll PTZ are offered only in live mode and only when the camera item has
            // its PTZ property enabled.
            bool enableAdvancedPtz = data.Flags.HasFlag(VideoFlags.Live) && data.CameraItem.IsPropertyEnabled("PTZ");

            Message message;
            // A configuration XML takes priority and is fed to the SDK viewer with the session's
            // user context. Otherwise the viewer is pointed at the camera FQID.
            if (data.ConfigurationXml != null)
            {
                var sdkControl = (VideoOS.Platform.SDK.PlatformImageViewerControl)control;
                sdkControl.SetCameraXml(this.Session.ApiUserContext.Configuration.ServerFQID.ServerId.UserContext, data.ConfigurationXml);
            }
            else if (data.CameraItem != null)
            {
                control.CameraFQID = data.CameraItem.FQID;
            }

            // All viewers share the one playback controller created in
            // InitializePribeZoComponents, which is what the playback commands address.
            control.PlaybackControllerFQID = _playbackControllerFqid;

            control.MaintainImageAspectRatio = true;

            control.SetVideoQuality(0, 1);

            control.Location = new Point(0, 0);
            control.Size = _panel.ClientSize;
            control.Dock = DockStyle.Fill;

            SetEventStatus(control);
            control.EnableVisibleHeader = true;
            control.EnableVisibleCameraName = true;
            control.EnableVisibleTimeStamp = true;
            control.EnableVisibleLiveIndicator = true;

            control.EnableNextImageReceivedEvent = true;
            control.EnableRecordedImageDisplayedEvent = true;

            // Initialize must come before Connect. The PTZ mouse options are set after connecting
            // and replace the scroll-wheel value set by SetEventStatus.
            control.Initialize();
            control.Connect();

            control.EnableScrollWheel = enableAdvancedPtz;
            control.EnableMouseControlledPtz = enableAdvancedPtz;
            control.EnableMousePtzEmbeddedHandler = enableAdvancedPtz;

            control.Selected = true;

            // Synchronization

            _playerMode = Mode.ClientPlayback;
            // Tells the playback controller to use client playback mode each time a camera is
            // connected.
            message = new Message(MessageId.System.ModeChangeCommand, _playerMode);
            this.SendMessage(message, _playbackControllerFqid);

            IsPtzEnabled = enableAdvancedPtz;

            // ApiVideo_ConnectResponseEvent acts only on a record still in Connecting, so this
            // marks the connect as pending.
            data.ConnectionState = ConnectionState.Connecting;

            data.Flags |= resetFlags;
        }

        private void LoadStrings(Client.ImageViewerControl control, string[] strings)
        {
        }

        #region Video Event handlers

        /// <summary>
        /// A viewer whose handle appears after CreateControl gets its Initialized flag here.
        /// </summary>
        private void ApiVideo_HandleCreated(object sender, EventArgs e)
        {
            LogVerbose("ApiVideo_HandleCreated: [sender={0}, args={1}]", sender, e);
            var control = (Client.ImageViewerControl)sender;
            Initialize(control);
        }

        private void ApiVideo_HandleDestroyed(object sender, EventArgs e)
        {
            LogVerbose("ApiVideo_HandleDestroyed: [sender={0}, args={1}]", sender, e);
            var control = (Client.ImageViewerControl)sender;
        }

        private void ApiVideo_Disposed(object sender, EventArgs e)
        {
            LogVerbose("ApiVideo_Disposed: [sender={0}, args={1}]", sender, e);
            var control = (Client.ImageViewerControl)sender;
        }

        private void ApiVideo_GotFocus(object sender, EventArgs e)
        {
            var control = (Client.ImageViewerControl)sender;

            LogVerbose("ApiVideo_GotFocus: [sender={0}, args={1}]", sender, e);

            // Viewer focus changes are forwarded to the host under the same keys as the control's
            // own focus events.
            this.SafeInvokeVideoEvent(EventKey_GotFocus, e);
        }

        private void ApiVideo_LostFocus(object sender, EventArgs e)
        {
            var control = (Client.ImageViewerControl)sender;

            LogVerbose("ApiVideo_LostFocus: [sender={0}, args={1}]", sender, e);

            this.SafeInvokeVideoEvent(EventKey_LostFocus, e);
        }

        private void ApiVideo_SizeChanged(object sender, EventArgs e)
        {
            var control = (Client.ImageViewerControl)sender;
            LogVerbose("ApiVideo_SizeChanged: [sender={0}, args={1}, Size={2}]", sender, e, control.Size);
        }

        /// <summary>
        /// Handles the viewer's answer to Connect while the record is Connecting. Live mode becomes
        /// Connected and starts streaming only when the connect was granted. Playback mode becomes
        /// Connected either way and applies the stored range. VideoConnectionDone fires in every
        /// case.
        /// </summary>
        private void ApiVideo_ConnectResponseEvent(object sender, ConnectResponseEventEventArgs e)
        {
            LogVerbose("ApiVideo_ConnectResponseEvent: [sender={0}, args={1}]", sender, e.ToJsonString());

            var control = (Client.ImageViewerControl)sender;

            bool connectGranted = e.ConnectionGranted != 0;
            VideoFlags flags = _videoData.Flags;

            if (_videoData.ConnectionState == ConnectionState.Connecting)
            {
                // Exact mode matches only. Live|Camera = 0x101000 masked with 0xFF000 gives 0x1000
                // and takes the Live case. A record with both Live and Playback, or with Browse
                // also set, matches neither.
                switch (flags & VideoFlags.ModeFlags)
                {
                    case VideoFlags.Live:
                        if (connectGranted)
                        {
                            _videoData.ConnectionState = ConnectionState.Connected;
                            control.StartLive();
                        }
                        break;

                    case VideoFlags.Playback:
                        _videoData.ConnectionState = ConnectionState.Connected;
                        // StartTime and EndTime must be set for a playback record, as
                        // SetPlaybackCameraCore does. PlaybackPlayPending decides whether play
                        // starts after the jump.
                        this.SetPlaybackRange(_videoData.StartTime.Value, _videoData.EndTime.Value, _videoData.PlaybackPlayPending);
                        break;
                }
            }

            this.SafeInvokeEvent(this.VideoConnectionDone);
        }

        /// <summary>
        /// Each time the image or paint layout changes, the viewer is resized to this control's
        /// client area, keeping it full size even if docking has not applied yet.
        /// </summary>
        private void ApiVideo_ImageOrPaintInfoChanged(object sender, EventArgs e)
        {
            var control = (Client.ImageViewerControl)sender;
            LogVerbose("ApiVideo_ImageOrPaintInfoChanged: [sender={0}, args={1}, Size={2}, Dock={3}, ImageSize={4}, PaintLocation={5}, PaintSize={6}]",
                sender, e.ToJsonString(), control.Size, control.Dock, control.ImageSize.ToJsonString(), control.PaintLocation.ToJsonString(), control.PaintSize.ToJsonString());
            control.Size = this.ClientSize;
        }

        private void ApiVideo_ImageReceivedEvent(object sender, EventArgs e)
        {
            LogVerbose("ApiVideo_ImageReceivedEvent: [sender={0}, args={1}]", sender, e.ToJsonString());
            var control = (Client.ImageViewerControl)sender;
        }

        private void ApiVideo_LiveStreamInformationEvent(object sender, LiveStreamInformationEventArgs e)
        {
        }

        private void ApiVideo_RecordedImageReceivedEvent(object sender, RecordedImageReceivedEventArgs e)
        {
            var control = (Client.ImageViewerControl)sender;
        }

        private void ApiVideo_ClickEvent(object sender, EventArgs e)
        {
            LogVerbose("ApiVideo_ClickEvent: [sender={0}, args={1}]", sender, e.ToJsonString());
            var control = (Client.ImageViewerControl)sender;
            this.SafeInvokeVideoEvent(EventKey_Clicked, e);
        }

        private void ApiVideo_DoubleClickEvent(object sender, EventArgs e)
        {
            LogVerbose("ApiVideo_DoubleClickEvent: [sender={0}, args={1}]", sender, e.ToJsonString());
            var control = (Client.ImageViewerControl)sender;
            this.SafeInvokeVideoEvent(EventKey_DoubleClicked, e);
        }

        /// <summary>
        /// With PTZ enabled and a camera whose zoom property is Absolute or Relative (compared
        /// ignoring case), a middle click sends an absolute move with Zoom 0 to the camera.
        /// </summary>
        private void ApiVideo_MiddleClickEvent(object sender, MouseEventArgs e)
        {
            LogVerbose("ApiVideo_MiddleClickEvent: [sender={0}, args={1}]", sender, e.ToJsonString());
            var control = (Client.ImageViewerControl)sender;

            if (this.IsPtzEnabled == false) return;

            if (_videoData.CameraItem.IsPropertyEqual("zoom", "Absolute", StringComparison.OrdinalIgnoreCase)
             || _videoData.CameraItem.IsPropertyEqual("zoom", "Relative", StringComparison.OrdinalIgnoreCase))
            {
                var destination = _videoData.CameraItem.FQID;
                var message = new Message("Control.PTZMoveAbsoluteCommand", destination, new PTZMoveAbsoluteCommandData() { Zoom = 0 });
                this.SendMessage(message, destination);
            }
        }

        private void ApiVideo_RightClickEvent(object sender, EventArgs e)
        {
            LogVerbose("ApiVideo_RightClickEvent: [sender={0}, args={1}]", sender, e.ToJsonString());
            var control = (Client.ImageViewerControl)sender;
        }

        private void ApiVideo_MouseHoverEvent(object sender, EventArgs e)
        {
            LogVerbose("ApiVideo_MouseHoverEvent: [sender={0}, args={1}]", sender, e.ToJsonString());
            var control = (Client.ImageViewerControl)sender;
        }

        private void ApiVideo_MouseLeaveEvent(object sender, EventArgs e)
        {
            LogVerbose("ApiVideo_MouseLeaveEvent: [sender={0}, args={1}]", sender, e.ToJsonString());
            var control = (Client.ImageViewerControl)sender;
        }

        private void ApiVideo_MouseMoveEvent(object sender, MouseEventArgs e)
        {
        }

        private void ApiVideo_KeyUpEvent(object sender, KeyEventArgs e)
        {
            LogVerbose("ApiVideo_KeyUpEvent: [sender={0}, args={1}]", sender, e.ToJsonString());
            var control = (Client.ImageViewerControl)sender;
            this.SafeInvokeVideoEvent(EventKey_KeyUp, e);
        }

        #endregion

        #endregion

        #region Sessions

        /// <summary>
        /// Null sessions are ignored, so the Session setter can pass the old or new value without
        /// checking it.
        /// </summary>
        private void AttachSession(CalbeviaSession session)
        {
            if (session == null) return;

            AttachEvents(session);
        }

        private void RemoveSession(CalbeviaSession session)
        {
            if (session == null) return;

            DetachEvents(session);
        }

        private void AttachEvents(CalbeviaSession session)
        {
            session.Disposed += CalbeviaSession_Disposed;
            session.LoginDone += CalbeviaSession_LoginDone;
            session.LogoutDone += CalbeviaSession_LogoutDone;
        }

        private void DetachEvents(CalbeviaSession session)
        {
            session.Disposed -= CalbeviaSession_Disposed;
            session.LoginDone -= CalbeviaSession_LoginDone;
            session.LogoutDone -= CalbeviaSession_LogoutDone;
        }

        /// <summary>
        /// A disposed session unhooks itself, but _session still refers to it until the host
        /// assigns another.
        /// </summary>
        private void CalbeviaSession_Disposed(object sender, EventArgs e)
        {
            var session = (CalbeviaSession)sender;
            this.RemoveSession(session);
        }

        /// <summary>
        /// Login failures are logged and shown as a popup titled Session Login Error, which appears
        /// only when ShowErrorPopups is on. Successful logins need no action here.
        /// </summary>
        private void CalbeviaSession_LoginDone(object sender, LoginEventArgs e)
        {
            var session = (CalbeviaSession)sender;
            if (e.HasException)
            {
                var prefix = "Exception while logging in:" + Environment.NewLine;
                Log("CalbeviaSession_LoginDone: {0}{1}", prefix, e.Exception);
                this.ShowCommandError(prefix, e.Exception, "Session Login Error");
            }
        }

        /// <summary>
        /// Any logout result without the LoggedIn bit disconnects both microphone and camera,
        /// because the devices cannot stay connected without a session.
        /// </summary>
        private void CalbeviaSession_LogoutDone(object sender, LoginEventArgs e)
        {
            if (!e.Result.HasFlag(LoginStatus.LoggedIn))
            {
                this.Disconnect();
            }
        }

        #endregion

        #region Progress BAR

        /// <summary>
        /// Update repaints right away so the overlay disappears before any long work on the UI
        /// thread continues.
        /// </summary>
        private void ProgressHide()
        {
            _progressControl.Hide();
            _progressBar.Hide();
            this.Update();
        }

        /// <summary>
        /// Both are brought to the front so they draw over the panel and the viewer added after
        /// them. Update paints them at once instead of waiting for the message loop.
        /// </summary>
        private void ProgressShow()
        {
            _progressControl.Show();
            _progressControl.BringToFront();
            _progressBar.Show();
            _progressBar.BringToFront();
            this.Update();
        }

        #endregion

        #endregion

        #region Event Invocators

        /// <summary>
        /// These overloads drop the call when there are no subscribers or events are off, and
        /// otherwise forward it to SafeInvoke with this control as sender.
        /// </summary>
        protected void SafeInvokeEvent(EventHandler handler)
        {
            if (handler == null || !this.EnableEvents) return;
            this.SafeInvoke(handler, this, EventArgs.Empty);
        }

        protected void SafeInvokeEvent(PropertyEventHandler handler, IPropertyDictionary e)
        {
            if (handler == null || !this.EnableEvents) return;
            this.SafeInvoke(handler, this, e);
        }

        protected void SafeInvokeEvent(TaskCompletedEventHandler handler, ITaskCompletedEventArgs e)
        {
            if (handler == null || !this.EnableEvents) return;
            this.SafeInvoke(handler, this, e);
        }

        /// <summary>
        /// Raises the generic CalbeviaVideoEvent on the UI thread. From another thread it re-queues
        /// itself with BeginInvoke and returns before the handler runs. A handler exception is
        /// logged with its arguments and rethrown.
        /// </summary>
        private void SafeInvokeCalbeviaVideoEvent(string eventId, object data)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<string, object>(this.SafeInvokeCalbeviaVideoEvent), eventId, data);
                return;
            }

            // Reading Handle creates the handle if it does not exist yet. The disposed check comes
            // before it, so a disposed control is never asked for a handle here.
            if (this.EnableEvents == false || this.IsDisposed || this.Handle == IntPtr.Zero) return;
            var handler = this.Events[EventKey_CalbeviaVideoEvent];
            if (handler != null)
            {
                var invokeParameters = new object[]
                {
                    this,
                    eventId,
                    data
                };
                try
                {
                    Calbevia.AxWrapper.Log.WriteHandlerInvoke(handler, invokeParameters);
                    ((CalbeviaVideoEventHandler)handler)(this, eventId, data);
                }
                catch (Exception exception)
                {
                    Calbevia.AxWrapper.Log.WriteHandlerInvokeError(exception, handler, invokeParameters);
                    throw;
                }
            }
        }

        /// <summary>
        /// Raises one of the keyed internal events on the UI thread, using the same queuing,
        /// checks, logging and rethrow as above. EventArgs are first turned into a
        /// PropertyDictionary for script consumers; if that conversion throws, the original args
        /// are passed.
        /// </summary>
        private void SafeInvokeVideoEvent(string eventKey, object args)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<string, object>(this.SafeInvokeVideoEvent), eventKey, args);
                return;
            }

            if (this.EnableEvents == false || this.IsDisposed || this.Handle == IntPtr.Zero) return;
            var handler = this.Events[eventKey];
            if (handler != null)
            {
                if (args is EventArgs ea)
                {
                    try
                    {
                        args = PropertyDictionary.FromSerializedJObject(ea);
                    }
                    catch (Exception) { }
                }
                var invokeParameters = new object[]
                {
                    this,
                    args
                };
                try
                {
                    Calbevia.AxWrapper.Log.WriteHandlerInvoke(handler, invokeParameters);
                    ((VideoEventHandler)handler)(this, args);
                }
                catch (Exception exception)
                {
                    Calbevia.AxWrapper.Log.WriteHandlerInvokeError(exception, handler, invokeParameters);
                    throw;
                }
            }
        }

        #endregion

        #region Cleanup

        /// <summary>
        /// Runs when the window handle is torn down. Events are turned off first so the disconnects
        /// below raise nothing. Any failure is logged, and base.DestroyHandle is always called.
        /// </summary>
        protected override void DestroyHandle()
        {
            this.EnableEvents = false;
            LogVerbose("DestroyHandle called.");

            try
            {
                this.Disconnect();

                if (_audioPlayer != null) DisposeAudioPlayer();
                if (_imageViewer != null) DisposeImageViewer();
            }
            catch (Exception ex)
            {
                Log("Exception in DestroyHandle: {0}", ex);
            }

            base.DestroyHandle();
        }

        /// <summary>
        /// Dispose(ref ...) already sets the field to null. The Remove and the assignment after it
        /// keep the field null however Dispose ends.
        /// </summary>
        private void DisposeAudioPlayer()
        {
            this.Dispose(ref _audioPlayer);
            this.Controls.Remove(_audioPlayer);

            _audioPlayer = null;
        }

        private void DisposeImageViewer()
        {
            this.Dispose(ref _imageViewer);
            _panel.Controls.Remove(_imageViewer);

            _imageViewer = null;
        }

        #endregion

        #region Command Processors & Helpers

        /// <summary>
        /// The microphone goes first. DisconnectCamera then stops recording and playback before
        /// disposing the viewer.
        /// </summary>
        public void Disconnect()
        {
            this.DisconnectMicrophone();
            this.DisconnectCamera();
        }

        /// <summary>
        /// Gives the time of the shown frame. In live mode it is DateTime.Now. In playback it is
        /// the controller's answer, or else the last time indication received. Otherwise it is
        /// default(DateTime).
        /// </summary>
        private DateTime GetCurrentImageDateTime()
        {
            if (((VideoFlags)_videoData.Flags).HasFlag(VideoFlags.Live))
            {
                return DateTime.Now;
            }
            if (((VideoFlags)_videoData.Flags).HasFlag(VideoFlags.Playback))
            {
                // The request goes to the shared playback controller. Only a first result that is
                // a DateTime is used; anything else falls through to the cached time.
                var request = new Message("SmartClient.GetCurrentPlaybackTimeRequest");
                var result = SendMessage(request, _playbackControllerFqid);
                if (result != null && result.Count > 0)
                {
                    var time = result[0] as DateTime?;
                    if (time.HasValue) return time.Value;
                }
                if (_videoData.PlaybackCurrentTime.HasValue)
                {
                    return _videoData.PlaybackCurrentTime.Value;
                }
            }
            return default(DateTime);
        }

        /// <summary>
        /// Sets the camera and microphone for the CalbeviaVideoControl on the HTML page.
        /// </summary>
        private void LiveStart()
        {
            // Takes the current camera and microphone and connects both again. SetLiveCamera also
            // connects the camera's own microphone, after which the previously set microphone
            // replaces it.
            CameraInfo cameraObject = this.Camera;
            MicrophoneInfo micObject = this.Microphone;

            this.SetLiveCamera(cameraObject);
            this.SetLiveMicrophone(micObject);
        }

        /// <summary>
        /// Stop the CalbeviaVideoControl.
        /// </summary>
        private void LiveStop()
        {
            // Stopping live view disconnects the microphone and the camera.
            this.Disconnect();
        }

        private void GuardDisposed()
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException("This video control is disposed.", innerException: null);
            }
        }

        /// <summary>
        /// Guards the device commands. It throws ObjectDisposedException after disposal, and
        /// InvalidOperationException when no session is set or it is not logged in.
        /// </summary>
        private void GuardSessionLoggedIn()
        {
            this.GuardDisposed();

            if (_session == null || !_session.IsLoggedIn)
            {
                throw new InvalidOperationException("Session must be set and logged in before calling.");
            }
        }

        /// <summary>
        /// Always logs. A disposed control shows nothing, and otherwise the prefix and the
        /// exception message are joined on two lines.
        /// </summary>
        private void ShowCommandError(string prefix, Exception exception, string title = "Command Error", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.Warning)
        {
            Log("ShowCommandError:  called: [Prefix={0}, Title={1}, Buttons={2}, Icon={3}, Exception={4}]", prefix, title, buttons, icon, exception);

            if (this.IsDisposed) return;

            var message = $"{prefix}{Environment.NewLine}{exception.Message}";
            this.ShowMessage(message, title, buttons, icon);
        }

        private void ShowError(string message, string title)
        {
            Log("ShowError:  called: [Title={0}, Message={1}]", title, message);

            if (this.IsDisposed) return;

            this.ShowMessage(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Logs first. From another thread it runs itself on the UI thread with Invoke and waits,
        /// so the popup is modal before the caller goes on. When ShowErrorPopups is off, only the
        /// log entry remains.
        /// </summary>
        private void ShowMessage(string message, string title, MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None)
        {
            Log("ShowMessage:  called: [Title={0}, Message={1}]", title, message);

            if (this.IsDisposed) return;

            if (this.InvokeRequired)
            {
                Action<string, string, MessageBoxButtons, MessageBoxIcon> showMessageSafe = this.ShowMessage;
                this.Invoke(showMessageSafe, message, title, buttons, icon);
                return;
            }

            if (this.ShowErrorPopups)
                MessageBox.Show(this, message, title, buttons, icon);
        }

        private void ShowWarning(string message, string title)
        {
            Log("ShowWarning:  called: [Title={0}, Message={1}]", title, message);

            if (this.IsDisposed) return;

            this.ShowMessage(message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Saves the shown frame as a JPEG in outputPath and returns the full path. It returns null
        /// when the camera is not Connected.
        /// </summary>
        public string ExportJpeg(string outputPath)
        {
            if (_videoData.ConnectionState != ConnectionState.Connected)
            {
                return null;
            }
            var dateTime = this.GetCurrentImageDateTime();
            string filePath;

            using (var bitmap = this.GetCurrentImage())
            {
                // The name is the frame time as yyyy-MM-dd_HHmmss, a space, the camera name and
                // .jpg. MakeValidFileName is then applied because camera names may hold characters
                // a file name cannot.
                var fileNameFormat = "{1:yyyy-MM-dd_HHmmss} {0}.jpg";
                var fileName = string.Format(fileNameFormat, CameraName, dateTime);
                fileName = CommandHelper.MakeValidFileName(fileName);

                filePath = Path.Combine(outputPath, fileName);
                bitmap.Save(filePath, ImageFormat.Jpeg);
            }

            return filePath;
        }

        /// <summary>
        /// Fills in the missing settings, then starts an export. The camera defaults to the
        /// attached one, the name is the start time plus camera name plus .avi, and the codec comes
        /// from the last export. On failure the exporter is ended and an ApplicationException
        /// carries the SDK error string and code.
        /// </summary>
        private void ExportAvi(ExportAviSettings settings)
        {
            if (settings == null) throw new ArgumentNullException(nameof(settings));

            if (settings.SdkCamera == null)
            {
                settings.SdkCamera = this.Camera.SdkItem;
            }

            if (string.IsNullOrEmpty(settings.Filename))
            {
                var fileNameFormat = "{1:yyyy-MM-dd_HHmmss} {0}.avi";
                var fileName = string.Format(fileNameFormat, settings.SdkCamera.Name, settings.StartTime);
                fileName = CommandHelper.MakeValidFileName(fileName);
                settings.Filename = fileName;
            }

            if (string.IsNullOrEmpty(settings.CodecName))
            {
                settings.CodecName = _exportSettings?.CodecName;
            }

            var exporter = new AVIExporter()
            {
                Filename = settings.Filename,
                Codec = settings.CodecName,
                FrameRate = settings.FrameRate,
                Timestamp = settings.IncludeTimestamp,
            };
            settings.SdkExporter = exporter;

            // Width and height are passed to the exporter only when positive, so 0 leaves the
            // exporter's own size.
            if (settings.Width > 0) exporter.Width = settings.Width;
            if (settings.Height > 0) exporter.Height = settings.Height;

            // Init runs before Path and the device lists are set. That order is what this code
            // keeps.
            exporter.Init();

            exporter.Path = settings.MediaPath;

            exporter.CameraList = new List<Item>() { settings.SdkCamera };
            if (settings.SdkAudio != null)
            {
                var audio = new List<Item>();
                audio.Add(settings.SdkAudio);
                exporter.AudioList = audio;
            }

            // The export runs in UTC. A true result keeps the exporter in _exporter. A false
            // result reads LastErrorString and LastError, for example "text ( 5 )", before
            // EndExport.
            if (exporter.StartExport(settings.StartTime.ToUniversalTime(), settings.EndTime.ToUniversalTime()))
            {
                settings.SdkExporter = exporter;
                _exporter = exporter;
            }
            else
            {
                var lastErrorCode = exporter.LastError;
                var lastErrorString = exporter.LastErrorString;
                var exceptionMessage = $"{lastErrorString} ( {lastErrorCode} )";
                exporter.EndExport();
                throw new ApplicationException(exceptionMessage);
            }
        }

        /// <summary>
        /// Uses _imageViewer directly, so a viewer must exist. The caller owns the returned bitmap,
        /// and ExportJpeg disposes it.
        /// </summary>
        public Bitmap GetCurrentImage()
        {
            var result = this._imageViewer.GetCurrentDisplayedImageAsBitmap();
            return result;
        }

        /// <summary>
        /// Runs the delimited command strings. Single-word general commands are tried first, then
        /// records[0] picks the group and records[1], split into units, carries its arguments. Any
        /// exception is logged and shown as a Video Command Error popup, and is not rethrown.
        /// </summary>
        private void ProcessVideoCommandInternal(string command)
        {
            try
            {
                if (this.ProcessGeneralCommand(command)) return;

                var records = CommandHelper.SplitRecords(command);
                // An empty split means there is nothing to run.
                if (records.Length == 0) return;

                string[] units = null;
                if (records.Length > 1)
                {
                    units = CommandHelper.SplitUnits(records[1]);
                }

                switch (records[0])
                {
                    case "LOADSTRINGS":
                        this.LoadStrings(_imageViewer, units);
                        break;

                    case "COMMAND":
                        // command=[command][,{async|sync}]
                        // The only purpose for the ASYNC/SYNC parameter is to provide
                        // command compatibility with COMMAND_PROCESSOR. Has no
                        // effect this command.
                        this.ProcessGeneralCommand(units[0], units);
                        break;

                    // units[0] is the camera id. ProcessLiveVideoCommand disconnects everything
                    // before connecting it.
                    case "LIVE_VIDEO":
                        this.ProcessLiveVideoCommand(units[0]);
                        break;

                    case "LIVE_MIC":
                        this.ProcessLiveMicrophoneCommand(units[0]);
                        break;

                    // units[0] names the playback action and the full units array carries its
                    // arguments at index 1 and up.
                    case "PLAYBACK":
                        this.ProcessPlaybackCommand(units[0], units);
                        break;

                    case "PTZ":
                        this.ProcessPtzCommand(units[0], units);
                        break;

                    case "PARENT+CHILD":
                        var parentChildUnits = records[2].Split('\u001F');
                        var mode = parentChildUnits[1];
                        var videoCommand = parentChildUnits[0];
                        var pType = units[1];
                        var pCommand = units[0];
                        break;
                }
            }
            catch (Exception exception)
            {
                Log("Exception in ProcessVideoCommand: {0}", exception);
                this.ShowError(exception.Message, "Video Command Error");
            }
        }

        /// <summary>
        /// Returns true when the word was handled, including the empty string, which is accepted
        /// and does nothing. Any other word returns false so ProcessVideoCommandInternal goes on to
        /// record parsing.
        /// </summary>
        private bool ProcessGeneralCommand(string command, string[] items = null)
        {
            switch (command)
            {
                case "":
                    break;

                case "DISCONNECT":
                    this.Disconnect();
                    break;

                case "LIVE_START":
                    this.LiveStart();
                    break;

                case "LIVE_STOP":
                    this.LiveStop();
                    break;

                case "START_RECORDING":
                    this.RecordingStart();
                    break;

                case "STOP_RECORDING":
                    this.RecordingStop();
                    break;

                // items[1] is the output folder. The returned file path is dropped on this path.
                case "SAVE_IMAGE":
                    this.ExportJpeg(items[1]);
                    break;

                // Toggles mute by passing the inverse of the current Mute bit of the audio record.
                case "MUTE":
                    this.SetAudioMute(_audioPlayer, !((AudioFlags)_audioData.Flags).HasFlag(AudioFlags.Mute));
                    break;

                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// The first comma-separated unit picks the PTZ action, and further units are speeds.
        /// Speeds may be fractions such as 0.5 or percentages such as 50%, and GetPtzSpeed clamps
        /// them to 0–1. Tilt −1 is up, pan −1 is left, zoom 1 is in.
        /// </summary>
        private void ProcessPtzCommand(string ptzCommand, string[] items = null)
        {
            var units = ptzCommand.Split(',');
            switch (units[0])
            {
                case "HOME_PRESET":
                    this.PtzMoveHome();
                    break;
                case "MOVE_STOP":
                case "STOP":
                case "STOP_ALL":
                case "STOP_MOVE":
                    this.PtzMoveStop();
                    break;
                case "TILT_UP":
                    if (units.Length > 1) this.PtzMoveStart(tilt: -1, tiltSpeed: GetPtzSpeed(units[1]));
                    else this.PtzMoveStart(tilt: -1);
                    break;
                case "TILT_DOWN":
                    if (units.Length > 1) this.PtzMoveStart(tilt: 1, tiltSpeed: GetPtzSpeed(units[1]));
                    else this.PtzMoveStart(tilt: 1);
                    break;
                case "PAN_LEFT":
                    if (units.Length > 1) this.PtzMoveStart(pan: -1, panSpeed: GetPtzSpeed(units[1]));
                    else this.PtzMoveStart(pan: -1);
                    break;
                case "PAN_RIGHT":
                    if (units.Length > 1) this.PtzMoveStart(pan: 1, panSpeed: GetPtzSpeed(units[1]));
                    else this.PtzMoveStart(pan: 1);
                    break;
                case "PAN_UP_LEFT":
                    // With two speeds, the first goes to tilt and the second to pan. With one
                    // speed, both axes use it. With none, the stored speeds apply.
                    if (units.Length > 2)
                    {
                        var speed = GetPtzSpeed(units[1]);
                        var speed2 = GetPtzSpeed(units[2]);

                        this.PtzMoveStart(pan: -1, tilt: -1, panSpeed: speed2, tiltSpeed: speed);
                    }
                    else if (units.Length > 1)
                    {
                        var speed = GetPtzSpeed(units[1]);
                        this.PtzMoveStart(pan: -1, tilt: -1, panSpeed: speed, tiltSpeed: speed);
                    }
                    else this.PtzMoveStart(pan: -1, tilt: -1);
                    break;
                case "PAN_UP_RIGHT":
                    if (units.Length > 2)
                    {
                        var speed = GetPtzSpeed(units[1]);
                        var speed2 = GetPtzSpeed(units[2]);

                        this.PtzMoveStart(pan: 1, tilt: -1, panSpeed: speed2, tiltSpeed: speed);
                    }
                    else if (units.Length > 1)
                    {
                        var speed = GetPtzSpeed(units[1]);
                        this.PtzMoveStart(pan: 1, tilt: -1, panSpeed: speed, tiltSpeed: speed);
                    }
                    else this.PtzMoveStart(pan: 1, tilt: -1);
                    break;
                case "PAN_DOWN_LEFT":
                    if (units.Length > 2)
                    {
                        var speed = GetPtzSpeed(units[1]);
                        var speed2 = GetPtzSpeed(units[2]);

                        this.PtzMoveStart(pan: -1, tilt: 1, panSpeed: speed2, tiltSpeed: speed);
                    }
                    else if (units.Length > 1)
                    {
                        var speed = GetPtzSpeed(units[1]);
                        this.PtzMoveStart(pan: -1, tilt: 1, panSpeed: speed, tiltSpeed: speed);
                    }
                    else this.PtzMoveStart(pan: -1, tilt: 1);
                    break;
                case "PAN_DOWN_RIGHT":
                    if (units.Length > 2)
                    {
                        var speed = GetPtzSpeed(units[1]);
                        var speed2 = GetPtzSpeed(units[2]);

                        this.PtzMoveStart(pan: 1, tilt: 1, panSpeed: speed2, tiltSpeed: speed);
                    }
                    else if (units.Length > 1)
                    {
                        var speed = GetPtzSpeed(units[1]);
                        this.PtzMoveStart(pan: 1, tilt: 1, panSpeed: speed, tiltSpeed: speed);
                    }
                    else this.PtzMoveStart(pan: 1, tilt: 1);
                    break;
                case "ZOOM_IN":
                    if (units.Length > 1) this.PtzMoveStart(zoom: 1, zoomSpeed: GetPtzSpeed(units[1]));
                    else this.PtzMoveStart(zoom: 1);
                    break;
                case "ZOOM_OUT":
                    if (units.Length > 1) this.PtzMoveStart(zoom: -1, zoomSpeed: GetPtzSpeed(units[1]));
                    else this.PtzMoveStart(zoom: -1);
                    break;
                case "FOCUS_NEAR":
                    // The near/far and open/close words become lens command names. PtzLensCommand
                    // throws for names it does not list, and the caller shows that error.
                    this.PtzLensCommand("FocusUp");
                    break;
                case "FOCUS_FAR":
                    this.PtzLensCommand("FocusDown");
                    break;
                case "IRIS_OPEN":
                    this.PtzLensCommand("IrisUp");
                    break;
                case "IRIS_CLOSE":
                    this.PtzLensCommand("IrisDown");
                    break;
                // One value sets pan, tilt and zoom speed together. Without a value the speeds
                // stay as they are and are only logged.
                case "PTZ_SPEED":
                    if (units.Length > 1)
                    {
                        var speed = GetPtzSpeed(units[1]);
                        _videoData.PanSpeed = speed;
                        _videoData.TiltSpeed = speed;
                        _videoData.ZoomSpeed = speed;
                    }
                    this.LogVerbosePtzSpeed();
                    break;
                case "PTZ_SPEED_UP":
                    // Steps of 0.1, clamped. A speed of 0.95 goes to 1.05 and is clamped to 1, and
                    // 0.05 − 0.1 goes to 0.
                    _videoData.PanSpeed = GetPtzSpeed(_videoData.PanSpeed + 0.1);
                    _videoData.TiltSpeed = GetPtzSpeed(_videoData.TiltSpeed + 0.1);
                    _videoData.ZoomSpeed = GetPtzSpeed(_videoData.ZoomSpeed + 0.1);
                    this.LogVerbosePtzSpeed();
                    break;
                case "PTZ_SPEED_DOWN":
                    _videoData.PanSpeed = GetPtzSpeed(_videoData.PanSpeed - 0.1);
                    _videoData.TiltSpeed = GetPtzSpeed(_videoData.TiltSpeed - 0.1);
                    _videoData.ZoomSpeed = GetPtzSpeed(_videoData.ZoomSpeed - 0.1);
                    this.LogVerbosePtzSpeed();
                    break;
                case "PAN_SPEED":
                    if (units.Length > 1) _videoData.PanSpeed = GetPtzSpeed(units[1]);
                    this.LogVerbosePtzSpeed();
                    break;
                case "PAN_SPEED_UP":
                    _videoData.PanSpeed = GetPtzSpeed(_videoData.PanSpeed + 0.1);
                    this.LogVerbosePtzSpeed();
                    break;
                case "PAN_SPEED_DOWN":
                    _videoData.PanSpeed = GetPtzSpeed(_videoData.PanSpeed - 0.1);
                    this.LogVerbosePtzSpeed();
                    break;
                case "TILT_SPEED":
                    if (units.Length > 1) _videoData.TiltSpeed = GetPtzSpeed(units[1]);
                    this.LogVerbosePtzSpeed();
                    break;
                case "TILT_SPEED_UP":
                    _videoData.TiltSpeed = GetPtzSpeed(_videoData.TiltSpeed + 0.1);
                    this.LogVerbosePtzSpeed();
                    break;
                case "TILT_SPEED_DOWN":
                    _videoData.TiltSpeed = GetPtzSpeed(_videoData.TiltSpeed - 0.1);
                    this.LogVerbosePtzSpeed();
                    break;
                case "ZOOM_SPEED":
                    if (units.Length > 1) _videoData.ZoomSpeed = GetPtzSpeed(units[1]);
                    this.LogVerbosePtzSpeed();
                    break;
                case "ZOOM_SPEED_UP":
                    _videoData.ZoomSpeed = GetPtzSpeed(_videoData.ZoomSpeed + 0.1);
                    this.LogVerbosePtzSpeed();
                    break;
                case "ZOOM_SPEED_DOWN":
                    _videoData.ZoomSpeed = GetPtzSpeed(_videoData.ZoomSpeed - 0.1);
                    this.LogVerbosePtzSpeed();
                    break;
                case "LENS_COMMAND":
                case "LENS":
                    if (units.Length > 1)
                        this.PtzLensCommand(units[1]);
                    break;
                // The preset id comes from the items array of the caller, not from the comma
                // split. An empty or missing id makes PtzMoveToPreset return false without moving.
                case "PRESET":
                    string presetId = null;
                    if (items.Length >= 3)
                    {
                        presetId = items[1];
                    }
                    else if (items.Length > 1)
                    {
                        presetId = items[1];
                    }
                    this.PtzMoveToPreset(presetId);
                    break;
            }
        }

        /// <summary>
        /// Disconnects first, so the old devices are released even if the session check then
        /// throws.
        /// </summary>
        private void ProcessLiveVideoCommand(string cameraId)
        {
            this.Disconnect();
            this.GuardSessionLoggedIn();

            var cameraGuid = GuidHelper.FromString(cameraId);
            this.SetLiveCamera(cameraGuid);
        }

        /// <summary>
        /// Playback actions from the delimited strings. All of them need a logged-in session. The
        /// CAMERA+ actions read their arguments by position from items, starting at index 1.
        /// </summary>
        private void ProcessPlaybackCommand(string command, string[] items)
        {
            this.GuardSessionLoggedIn();
            switch (command)
            {
                // items[1..3] hold the camera id, start and end in image-viewer string time. The
                // sequences found are raised through RecordingSequencesReceived and not returned.
                case "CAMERA+GET_ALARMS":
                    var cameraIdStr = items[1];
                    var startTimeStr = items[2];
                    var endTimeStr = items[3];
                    var cameraId = GuidHelper.FromString(cameraIdStr);
                    var startTime = ParseImageViewerTime(startTimeStr);
                    var endTime = ParseImageViewerTime(endTimeStr);
                    var sequences = new List<RecordingSequence>();
                    sequences = this.Session.GetRecordingSequences(cameraId, startTime, endTime);
                    var massage = new TaskCompletedEventArgs(sequences?.ToArray() ?? new RecordingSequence[0], null);
                    this.SafeInvokeEvent(this.RecordingSequencesReceived, massage);
                    break;

                // items[1..7] hold camera id, start time, duration in seconds, media path, codec
                // name, and two integers. The first integer becomes the frame rate and the second,
                // when not 0, turns on timestamps. For example, duration "30" gives end = start +
                // 30 s.
                case "CAMERA+SAVE_AVI":
                    cameraIdStr = items[1];
                    var timeStrFrom = items[2];
                    var durationStr = items[3];
                    var mediaPath = items[4];
                    var codecName = items[5];
                    var widthStr = items[6];
                    var heightStr = items[7];

                    var cameraGuid = GuidHelper.FromString(cameraIdStr);
                    var camera = this.Session.GetCameraById(cameraGuid);
                    var microphone = camera.Microphone;

                    startTime = ParseImageViewerTime(timeStrFrom);
                    var duration = TimeSpan.FromSeconds(double.Parse(durationStr));
                    var frameRate = int.Parse(widthStr);
                    var includeTimestamp = int.Parse(heightStr) != 0;
                    endTime = startTime + duration;

                    var settings = new ExportAviSettings()
                    {
                        SdkCamera = camera.SdkItem,
                        SdkAudio = microphone?.SdkItem,
                        StartTime = startTime,
                        EndTime = endTime,
                        MediaPath = mediaPath,
                        CodecName = codecName,
                        FrameRate = frameRate,
                        IncludeTimestamp = includeTimestamp
                    };

                    this.ExportAvi(settings);
                    _exportSettings = settings;
                    break;

                // Jumps to the given time for the camera and starts playing. The range ends at
                // DateTime.Now.
                case "CAMERA+GOTO_MS":
                    cameraIdStr = items[1];
                    var timeMalliseconds = items[2];
                    cameraGuid = GuidHelper.FromString(cameraIdStr);
                    startTime = ParseImageViewerTime(timeMalliseconds);
                    this.SetPlaybackRange(cameraGuid, startTime, DateTime.Now, true);
                    break;

                case "STEPBACK":
                    this.PlaybackPreviousFrame();
                    break;

                case "STEPFORWARD":
                    this.PlaybackNextFrame();
                    break;

                case "PREV_SEQ":
                    this.PlaybackPreviousSequence();
                    break;

                case "NEXT_SEQ":
                    this.PlaybackNextSequence();
                    break;

                case "BEGIN":
                    this.PlaybackBegin();
                    break;

                case "END":
                    this.PlaybackEnd();
                    break;

                case "PAUSE":
                    this.PlaybackPauseToggle();
                    break;

                case "PLAY_FORWARD":
                    this.PlaybackPlayForward();
                    break;

                case "PLAY_REVERSE":
                    this.PlaybackPlayReverse();
                    break;
            }
        }

        private void ProcessLiveMicrophoneCommand(string microphoneId)
        {
            this.Disconnect();
            this.GuardSessionLoggedIn();

            var microphoneGuid = GuidHelper.FromString(microphoneId);
            this.SetLiveMicrophone(microphoneGuid);
        }

        #endregion

        #region Asynchronous Callbacks

        /// <summary>
        /// These callbacks come from the CommandManager. Both processed callbacks raise
        /// ProcessedCommand, and background completions also raise the generic event with the id
        /// BackgroundTaskCompleted.
        /// </summary>
        private void CommandProcessor_StartingCommand(object sender, ProcessCommandState state)
        {
            LogVerbose("CommandProcessor_StartingCommand called with: [Properties={0}, AsyncState={1}]", state.Properties, state.AsyncState);
        }

        private void CommandProcessor_ProcessedBackground(object sender, ProcessCommandState state)
        {
            LogVerbose("CommandProcessor_ProcessedBackground called with: [Properties={0}, AsyncState={1}]", state.Properties, state.AsyncState);
            var eventArgs = state.ToTaskCompletedEventArgs();
            this.SafeInvokeEvent(this.ProcessedCommand, eventArgs);
            this.SafeInvokeCalbeviaVideoEvent("BackgroundTaskCompleted", eventArgs);
        }

        private void CommandProcessor_ProcessedImmediate(object sender, ProcessCommandState state)
        {
            LogVerbose("CommandProcessor_ProcessedImmediate called with: [Properties={0}, AsyncState={1}]", state.Properties, state.AsyncState);
            var eventArgs = state.ToTaskCompletedEventArgs();
            this.SafeInvokeEvent(this.ProcessedCommand, eventArgs);
        }
        #endregion

        #region COMMAND Processors

        /// <summary>
        /// Bound by the attributes to ExportAvi (immediate) and ExportAviAsync (background). It
        /// builds export settings from the property bag and starts the export. Errors become a
        /// popup plus state.Exception when popups are on, and are rethrown otherwise, like the
        /// other processors below.
        /// </summary>
        [CommandProcessor("ExportAvi", CommandProcessorExecution.Immediate)]
        [CommandProcessor("ExportAviAsync", CommandProcessorExecution.Background)]
        private void ProcessExportAvi(object sender, IProcessCommandState state)
        {
            LogVerbose("ProcessExportAvi called with: [Properties={0}, Data={1}]", state.Properties, state.Data);
            this.GuardSessionLoggedIn();

            var properties = (PropertyDictionary)state.Data;

            var mediaPath = properties.GetValueOrDefault<string>("MediaPath");

            var codecName = properties.GetValueOrDefault<string>("CodecName");
            var width = properties.GetInt32("Width");
            var height = properties.GetInt32("Height");
            var frameRate = properties.GetInt32("FrameRate");
            var includeTimestamp = properties.GetValueOrDefault<bool>("IncludeTimestamp");

            var sequence = properties.GetValueOrDefault<RecordingSequence>("RecordingSequence");

            Guid sourceId;
            DateTime startTime;
            DateTime endTime;

            // A RecordingSequence supplies source and times and takes priority. Without one,
            // DeviceId beats CameraId, StartTime is required, and EndTime beats Duration. Duration
            // is read as seconds, so "30" gives start + 30 s.
            if (sequence != null)
            {
                startTime = sequence.StartTime;
                CommandHelper.CheckDateTimeKind(ref startTime);
                endTime = sequence.EndTime;
                CommandHelper.CheckDateTimeKind(ref endTime);

                sourceId = sequence.SourceId;
            }
            else
            {
                sourceId = Guid.Empty;
                if (properties.ContainsKey("DeviceId"))
                {
                    sourceId = GuidHelper.FromString(properties.GetValue<string>("DeviceId"));
                }
                else if (properties.ContainsKey("CameraId"))
                {
                    sourceId = GuidHelper.FromString(properties.GetValue<string>("CameraId"));
                }

                if (!properties.ContainsKey("StartTime"))
                {
                    throw new InvalidOperationException("Either \"RecordingSequence\" or \"StartTime\" must be set.");
                }
                startTime = properties.GetValue<DateTime>("StartTime");
                CommandHelper.CheckDateTimeKind(ref startTime);

                if (properties.ContainsKey("EndTime"))
                {
                    endTime = properties.GetValue<DateTime>("EndTime");
                    CommandHelper.CheckDateTimeKind(ref endTime);
                }
                else if (properties.ContainsKey("Duration"))
                {
                    var duration = TimeSpan.FromSeconds(double.Parse(properties.GetValue<string>("Duration")));
                    endTime = startTime + duration;
                    CommandHelper.CheckDateTimeKind(ref endTime);
                }
                else
                {
                    throw new InvalidOperationException("Either \"EndTime\" or \"Duration\" must be set.");
                }
            }

            // When no source id was given, the attached camera is used, and it is an error to have
            // neither.
            if (sourceId == Guid.Empty)
            {
                if (Camera == null)
                {
                    throw new InvalidOperationException("No DeviceId. Either attach a camera or set a \"DeviceId\" value.");
                }

                sourceId = Camera.Id;
            }

            var camera = this.Session.GetCameraById(sourceId);
            if (camera == null)
            {
                throw new InvalidOperationException($"Device id \"{sourceId}\" wasn't found.");
            }
            var microphone = camera.Microphone;

            var settings = new ExportAviSettings()
            {
                SdkCamera = camera.SdkItem,
                SdkAudio = microphone?.SdkItem,
                StartTime = startTime,
                EndTime = endTime,
                MediaPath = mediaPath,
                CodecName = codecName,
                Width = width,
                Height = height,
                FrameRate = frameRate,
                IncludeTimestamp = includeTimestamp
            };

            try
            {
                this.ExportAvi(settings);
                _exportSettings = settings;
            }
            catch (Exception e)
            {
                this.ShowCommandError("Error while exporting AVI: ", e, "Export AVI Error");
                if (ShowErrorPopups)
                {
                    state.Exception = e;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Bound to GetAlarms and GetAlarmsAsync. It needs DeviceId, StartTime and StopTime.
        /// Sequences are both raised through RecordingSequencesReceived and stored as an array in
        /// state.Result.
        /// </summary>
        [CommandProcessor("GetAlarms", CommandProcessorExecution.Immediate)]
        [CommandProcessor("GetAlarmsAsync", CommandProcessorExecution.Background)]
        private void ProcessGetAlarms(object sender, IProcessCommandState state)
        {
            LogVerbose("ProcessGetAlarms called with: [Properties={0}, Data={1}]", state.Properties, state.Data);
            this.GuardSessionLoggedIn();

            var properties = (PropertyDictionary)state.Data;
            var sourceId = GuidHelper.FromString(properties.GetValue<string>("DeviceId"));
            var startTime = properties.GetValue<DateTime>("StartTime");
            var stopTime = properties.GetValue<DateTime>("StopTime");
            var preferAsync = properties.GetValueOrDefault<bool>("PreferAsync"); // IGNORED: Parameter for future compatibility.

            CommandHelper.CheckDateTimeKind(ref startTime);
            CommandHelper.CheckDateTimeKind(ref stopTime);

            List<RecordingSequence> sequences = null;
            try
            {
                sequences = this.Session.GetRecordingSequences(sourceId, startTime, stopTime);
                var massage = new TaskCompletedEventArgs(sequences?.ToArray() ?? new RecordingSequence[0], null);
                this.SafeInvokeEvent(this.RecordingSequencesReceived, massage);
            }
            catch (Exception e)
            {
                this.ShowCommandError("Error while getting alarms: ", e, "Get Alarms Error");
                if (ShowErrorPopups)
                {
                    state.Exception = e;
                }
                else
                {
                    throw;
                }
            }
            // A failure handled as a popup leaves sequences null, so no result is stored and the
            // state carries the exception instead.
            if (sequences != null)
            {
                state.Result = sequences.ToArray();
            }
        }

        /// <summary>
        /// Lists the exporter's codecs. No session is needed, but PribeZo must be initialized. The
        /// width and height fall back to 640 and 480, and the file name set here exists only so
        /// Init can run.
        /// </summary>
        [CommandProcessor("GetExportCodecNames", CommandProcessorExecution.Immediate)]
        private void ProcessGetExportCodecNames(object sender, IProcessCommandState state)
        {
            LogVerbose("ProcessGetExportCodecNames called with: [Properties={0}, Data={1}]", state.Properties, state.Data);

            var properties = (PropertyDictionary)state.Data;
            var width = properties.GetInt16("Width", 640);
            var height = properties.GetInt16("Height", 480);

            this.InitializePribeZoComponents();

            var exporter = new AVIExporter();
            exporter.Width = width;
            exporter.Height = height;
            exporter.Filename = "dummy.avi";
            exporter.Init();

            exporter.Path = string.Empty;
            var codecs = exporter.CodecList;

            state.Result = codecs;
        }

        /// <summary>
        /// Looks up sequences around one moment. MaxTimeBefore and MaxTimeAfter are milliseconds,
        /// so 60000 gives one minute each way, and the two counts cap how many sequences are
        /// returned on each side.
        /// </summary>
        [CommandProcessor("GetRecordingSequences", CommandProcessorExecution.Any)]
        private void ProcessGetRecordingSequences(object sender, IProcessCommandState state)
        {
            LogVerbose("ProcessGetRecordingSequences called with: [Properties={0}, Data={1}]", state.Properties, state.Data);
            this.GuardSessionLoggedIn();

            var properties = (PropertyDictionary)state.Data;
            var sourceId = GuidHelper.FromString(properties.GetValue<string>("DeviceId"));
            var time = properties.GetValue<DateTime>("Time");
            var timeBefore = TimeSpan.FromMilliseconds(properties.GetValue<double>("MaxTimeBefore"));
            var timeAfter = TimeSpan.FromMilliseconds(properties.GetValue<double>("MaxTimeAfter"));
            var countBefore = properties.GetValue<int>("MaxCountBefore");
            var countAfter = properties.GetValue<int>("MaxCountAfter");

            CommandHelper.CheckDateTimeKind(ref time);

            var session = this.Session;
            var sourceItem = session.TryGetItem(sourceId);
            var sequences = session.GetRecordingSequences(sourceItem, time, timeBefore, countBefore, timeAfter, countAfter);
            if (sequences != null)
            {
                state.Result = sequences.ToArray();
            }
        }

        /// <summary>
        /// Plays from StartTime to StopTime, or to DateTime.Now when StopTime is missing. AlarmTime
        /// is read and normalized but does not choose the range.
        /// </summary>
        [CommandProcessor("PlaybackAlarm", CommandProcessorExecution.Any)]
        private void ProcessPlaybackAlarm(object sender, IProcessCommandState state)
        {
            LogVerbose("ProcessPlaybackAlarm called with: [Properties={0}, Data={1}]", state.Properties, state.Data);
            this.GuardSessionLoggedIn();

            var properties = (PropertyDictionary)state.Data;
            var cameraId = GuidHelper.FromString(properties.GetValue<string>("CameraId"));
            var alarmTime = properties.GetValue<DateTime>("AlarmTime");
            var startTime = properties.GetValue<DateTime>("StartTime");
            var stopTime = properties.GetNullableValue<DateTime>("StopTime");

            CommandHelper.CheckDateTimeKind(ref alarmTime);
            CommandHelper.CheckDateTimeKind(ref startTime);
            CommandHelper.CheckDateTimeKind(ref stopTime);

            try
            {
                this.SetPlaybackRange(cameraId, startTime, stopTime ?? DateTime.Now, true);
            }
            catch (Exception e)
            {
                this.ShowCommandError("Error while playing alarm: ", e, "Playback Alarm Error");
                if (ShowErrorPopups)
                {
                    state.Exception = e;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Maps playback toolbar buttons to actions. Without a logged-in session or an attached
        /// camera, it returns quietly instead of throwing, so button presses while idle are
        /// ignored.
        /// </summary>
        [CommandProcessor("PlaybackButtonClicked", CommandProcessorExecution.Immediate)]
        private void ProcessPlaybackButtonClicked(object sender, IProcessCommandState state)
        {
            LogVerbose("ProcessPlaybackButtonClicked called with: [Properties={0}, Data={1}]", state.Properties, state.Data);

            if (_session == null || !_session.IsLoggedIn)
            {
                return;
            }

            if (_videoData.CameraInfo != null && _videoData.CameraItem != null && state.Data is string btn)
            {
                switch (btn)
                {
                    case "PlayPause":
                        this.PlaybackPauseToggle();
                        break;

                    case "Stop":
                        this.PlaybackStop();
                        break;

                    case "StepBackward":
                        this.PlaybackPreviousFrame();
                        break;

                    case "StepForward":
                        this.PlaybackNextFrame();
                        break;

                    case "Rewind":
                        this.PlaybackPlayReverse();
                        break;

                    case "FastForward":
                        this.PlaybackPlayForward();
                        break;

                    case "GotoStart":
                        this.PlaybackBegin();
                        break;

                    case "GotoEnd":
                        this.PlaybackEnd();
                        break;
                }
            }
        }

        /// <summary>
        /// state.Data may be a property bag holding a RecordingSequence and an optional CameraId,
        /// or the sequence itself. A given CameraId replaces the sequence's own source.
        /// </summary>
        [CommandProcessor("PlaybackRecordingSequence", CommandProcessorExecution.Any)]
        private void ProcessPlaybackRecordingSequence(object sender, IProcessCommandState state)
        {
            LogVerbose("ProcessPlaybackRecordingSequence called with: [Properties={0}, Data={1}]", state.Properties, state.Data);
            this.GuardSessionLoggedIn();

            Guid sourceId = Guid.Empty;
            RecordingSequence sequence = null;
            if (state.Data is PropertyDictionary properties)
            {
                sequence = properties.GetValue<RecordingSequence>("RecordingSequence");

                var sourceIdStr = properties.GetValueOrDefault<string>("CameraId");
                if (string.IsNullOrEmpty(sourceIdStr)) sourceId = sequence.SourceId;
                else sourceId = GuidHelper.FromString(sourceIdStr);
            }
            else if (state.Data is RecordingSequence)
            {
                sequence = (RecordingSequence)state.Data;
                sourceId = sequence.SourceId;
            }

            try
            {
                // Sets the range with play pending, then sends an explicit Play from the sequence
                // start at the stored speed.
                this.SetPlaybackRange(sourceId, sequence.StartTime, sequence.EndTime, true);
                this.PlaybackPlay(sequence.StartTime);
            }
            catch (Exception e)
            {
                this.ShowCommandError("Error while playing recording: ", e, "Playback Recording Error");
                if (ShowErrorPopups)
                {
                    state.Exception = e;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Press half of the PTZ toolbar. Each button starts a move or a lens action, and
        /// ProcessPtzButtonUp stops it. It does nothing without a logged-in session or a
        /// PTZ-enabled camera.
        /// </summary>
        [CommandProcessor("PtzButtonDown", CommandProcessorExecution.Immediate)]
        private void ProcessPtzButtonDown(object sender, IProcessCommandState state)
        {
            LogVerbose("ProcessPtzButtonDown called with: [Properties={0}, Data={1}]", state.Properties, state.Data);

            if (_session == null || !_session.IsLoggedIn)
            {
                return;
            }

            if (_videoData.CameraInfo != null && _videoData.CameraInfo.PtzEnabled && _videoData.CameraItem != null && state.Data is string btn)
            {
                switch (btn)
                {
                    case "Stop":
                        this.PtzMoveStop();
                        break;

                    case "Left":
                        this.PtzMoveStart(pan: -1);
                        break;

                    case "Right":
                        this.PtzMoveStart(pan: 1);
                        break;

                    case "Up":
                        this.PtzMoveStart(tilt: -1);
                        break;

                    case "Down":
                        this.PtzMoveStart(tilt: 1);
                        break;

                    case "UpRight":
                        this.PtzMoveStart(pan: 1, tilt: -1);
                        break;

                    case "DownRight":
                        this.PtzMoveStart(pan: 1, tilt: 1);
                        break;

                    case "UpLeft":
                        this.PtzMoveStart(pan: -1, tilt: -1);
                        break;

                    case "DownLeft":
                        this.PtzMoveStart(pan: -1, tilt: 1);
                        break;

                    case "ZoomIn":
                        this.PtzMoveStart(zoom: 1);
                        break;

                    case "ZoomOut":
                        this.PtzMoveStart(zoom: -1);
                        break;

                    case "FocusNear":
                        this.PtzLensCommand("FocusUpStart");
                        break;

                    case "FocusFar":
                        this.PtzLensCommand("FocusDownStart");
                        break;

                    case "AutoFocus":
                        this.PtzLensCommand("FocusAuto");
                        break;

                    case "IrisOpen":
                        this.PtzLensCommand("IrisUp");
                        break;

                    case "IrisClose":
                        this.PtzLensCommand("IrisDown");
                        break;

                    case "AutoIris":
                        this.PtzLensCommand("IrisReset");
                        break;
                }
            }
        }

        /// <summary>
        /// Release half of the PTZ toolbar. Movement and zoom stop with PtzMoveStop and focus with
        /// FocusStop. AutoFocus sends FocusAuto again, and the iris buttons send nothing on
        /// release.
        /// </summary>
        [CommandProcessor("PtzButtonUp", CommandProcessorExecution.Immediate)]
        private void ProcessPtzButtonUp(object sender, IProcessCommandState state)
        {
            LogVerbose("ProcessPtzButtonUp called with: [Properties={0}, Data={1}]", state.Properties, state.Data);

            if (_session == null || !_session.IsLoggedIn)
            {
                return;
            }

            if (_videoData.CameraInfo != null && _videoData.CameraInfo.PtzEnabled && _videoData.CameraItem != null && state.Data is string btn)
            {
                switch (btn)
                {
                    case "Left":
                    case "Down":
                    case "Up":
                    case "Right":
                    case "Stop":
                        this.PtzMoveStop();
                        break;

                    case "UpRight":
                    case "DownRight":
                    case "UpLeft":
                    case "DownLeft":
                        this.PtzMoveStop();
                        break;

                    case "ZoomIn":
                    case "ZoomOut":
                        this.PtzMoveStop();
                        break;

                    case "FocusNear":
                    case "FocusFar":
                        this.PtzLensCommand("FocusStop");
                        break;

                    case "AutoFocus":
                        this.PtzLensCommand("FocusAuto");
                        break;

                    case "IrisOpen":
                        break;

                    case "IrisClose":
                        break;

                    case "AutoIris":
                        break;
                }
            }
        }

        /// <summary>
        /// Saves a JPEG of the shown frame into MediaPath and returns the file path in
        /// state.Result. The result is null when the camera is not connected.
        /// </summary>
        [CommandProcessor("SaveImageSnapshot", CommandProcessorExecution.Immediate)]
        private void ProcessSaveImageSnapshot(object sender, IProcessCommandState state)
        {
            LogVerbose("ProcessSaveImageSnapshot called with: [Properties={0}, Data={1}]", state.Properties, state.Data);
            this.GuardSessionLoggedIn();

            var properties = (PropertyDictionary)state.Data;
            var mediaPath = properties.GetValueOrDefault<string>("MediaPath");

            string snapshotFilePath = null;
            try
            {
                snapshotFilePath = this.ExportJpeg(mediaPath);
                state.Result = snapshotFilePath;
            }
            catch (Exception e)
            {
                this.ShowCommandError("Error while saving image snapshot: ", e, "Save Image Snapshot Error");
                if (ShowErrorPopups)
                {
                    state.Exception = e;
                }
                else
                {
                    throw;
                }
            }
        }

        [CommandProcessor("StartExportUI", CommandProcessorExecution.Immediate)]
        private void ProcessStartExportUI(object sender, IProcessCommandState state)
        {
            LogVerbose("ProcessStartExportUI called with: [Properties={0}, Data={1}]", state.Properties, state.Data);
            this.GuardSessionLoggedIn();

            var properties = (PropertyDictionary)state.Data;
            var mediaPath = properties.GetValueOrDefault<string>("MediaPath");

            var dateTime = properties.GetValueOrDefault<DateTime>("StartTime");

            var sequence = properties.GetValueOrDefault<RecordingSequence>("RecordingSequence");

            CommandHelper.CheckDateTimeKind(ref dateTime);
        }

        /// <summary>
        /// Jumps to Time on the given camera, with the range ending at DateTime.Now. Play defaults
        /// to false, so the view stays paused unless asked.
        /// </summary>
        [CommandProcessor("PlaybackGoto", CommandProcessorExecution.Immediate)]
        private void ProcessPlaybackGoto(object sender, IProcessCommandState state)
        {
            LogVerbose("ProcessPlaybackGoto called with: [Properties={0}, Data={1}]", state.Properties, state.Data);
            this.GuardSessionLoggedIn();

            var properties = (PropertyDictionary)state.Data;
            var cameraIdStr = properties.GetValue<string>("CameraId");
            var time = properties.GetValue<DateTime>("Time");
            var play = properties.GetValueOrDefault<bool>("Play");

            var cameraId = GuidHelper.FromString(cameraIdStr);
            CommandHelper.CheckDateTimeKind(ref time);

            try
            {
                this.SetPlaybackRange(cameraId, time, DateTime.Now, play);
            }
            catch (Exception e)
            {
                this.ShowCommandError("Error in playback goto: ", e, "Playback Goto Error");
                if (ShowErrorPopups)
                {
                    state.Exception = e;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Same as StartPlayback except that Play defaults to false. EndTime defaults to
        /// DateTime.Now.
        /// </summary>
        [CommandProcessor("SetPlaybackRange", CommandProcessorExecution.Immediate)]
        private void ProcessSetPlaybackRange(object sender, IProcessCommandState state)
        {
            LogVerbose("ProcessSetPlaybackRange called with: [Properties={0}, Data={1}]", state.Properties, state.Data);
            this.GuardSessionLoggedIn();

            var properties = (PropertyDictionary)state.Data;
            var cameraIdStr = properties.GetValue<string>("CameraId");
            var startTime = properties.GetValue<DateTime>("StartTime");
            var endTime = properties.GetValueOrDefault<DateTime>("EndTime", DateTime.Now);
            var play = properties.GetValueOrDefault<bool>("Play");

            var cameraId = GuidHelper.FromString(cameraIdStr);
            CommandHelper.CheckDateTimeKind(ref startTime);
            CommandHelper.CheckDateTimeKind(ref endTime);

            try
            {
                this.SetPlaybackRange(cameraId, startTime, endTime, play);
            }
            catch (Exception e)
            {
                this.ShowCommandError("Error while starting playback: ", e, "Start Playback Error");
                if (ShowErrorPopups)
                {
                    state.Exception = e;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Play defaults to true here, so playback starts unless the caller says otherwise.
        /// </summary>
        [CommandProcessor("StartPlayback", CommandProcessorExecution.Any)]
        private void ProcessStartPlayback(object sender, IProcessCommandState state)
        {
            LogVerbose("ProcessStartPlayback called with: [Properties={0}, Data={1}]", state.Properties, state.Data);
            this.GuardSessionLoggedIn();

            var properties = (PropertyDictionary)state.Data;
            var cameraIdStr = properties.GetValue<string>("CameraId");
            var startTime = properties.GetValue<DateTime>("StartTime");
            var endTime = properties.GetValueOrDefault<DateTime>("EndTime", DateTime.Now);
            var play = properties.GetValueOrDefault<bool>("Play", true);

            var cameraGuid = GuidHelper.FromString(cameraIdStr);
            CommandHelper.CheckDateTimeKind(ref startTime);
            CommandHelper.CheckDateTimeKind(ref endTime);

            try
            {
                this.SetPlaybackRange(cameraGuid, startTime, endTime, play);
            }
            catch (Exception e)
            {
                this.ShowCommandError("Error while starting playback: ", e, "Start Playback Error");
                if (ShowErrorPopups)
                {
                    state.Exception = e;
                }
                else
                {
                    throw;
                }
            }
        }

        #endregion

        #region Playback

        /// <summary>
        /// Puts the attached camera into playback over a range. The times are stored, speed resets
        /// to 1, both players are prepared, and the viewer jumps to the start. With startPlayback
        /// it then plays at speed 1. It throws when no camera is attached.
        /// </summary>
        private void SetPlaybackRange(DateTime startTime, DateTime endTime, bool startPlayback = false)
        {
            LogVerbose("SetPlaybackRange: [StartTime={0}, EndTime={1}]", startTime.ToJsonString(), endTime.ToJsonString());
            CommandHelper.CheckDateTimeKind(ref startTime);
            CommandHelper.CheckDateTimeKind(ref endTime);

            if (this.HasCamera == false)
            {
                LogVerbose("SetPlaybackRange: {0}", "Can't goto a time when no camera is attached.");
                throw new InvalidOperationException("Can't goto a time when no camera is attached.");
            }

            _videoData.StartTime = startTime;
            _videoData.EndTime = endTime;
            _videoData.PlaybackSpeed = 1;
            _videoData.PlaybackPlayPending = startPlayback;

            this.PreparePlaybackMode(_audioPlayer);
            this.PreparePlaybackMode(_imageViewer);

            this.PlaybackGoto(startTime);
            if (startPlayback)
            {
                this.PlaybackPlay(startTime, 1);
            }
        }

        /// <summary>
        /// Reuses the attached camera when the id matches. Otherwise it looks the camera up,
        /// disconnects the current one and connects the new one in playback mode.
        /// </summary>
        private void SetPlaybackRange(Guid cameraGuid, DateTime startTime, DateTime endTime, bool startPlayback = false)
        {
            LogVerbose("SetPlaybackRange: [Camera={0}, StartTime={1}, EndTime={2}]", cameraGuid, startTime.ToJsonString(), endTime.ToJsonString());
            CommandHelper.CheckDateTimeKind(ref startTime);
            CommandHelper.CheckDateTimeKind(ref endTime);

            if (this.Camera != null && this.Camera.Id == cameraGuid)
            {
                this.SetPlaybackRange(startTime, endTime, startPlayback);
                return;
            }

            var camera = this.Session.GetCameraById(cameraGuid);
            this.DisconnectCamera();
            this.SetPlaybackCameraCore(camera, startTime, endTime, startPlayback);
        }

        /// <summary>
        /// Begin, End, and the next/previous sequence and frame helpers share one pattern. They
        /// enter playback mode if needed, send the command with the stored speed, and, if
        /// connected, re-enable image notifications, repaint and mark the state Paused. Begin, End
        /// and the sequence helpers also clear the stored range.
        /// </summary>
        private void PlaybackBegin()
        {
            if (!((AudioFlags)_audioData.Flags).HasFlag(AudioFlags.Playback)) this.PreparePlaybackMode(_audioPlayer);
            if (!((VideoFlags)_videoData.Flags).HasFlag(VideoFlags.Playback)) this.PreparePlaybackMode(_imageViewer);

            var message = new Message("SmartClient.PlaybackCommand", new PlaybackCommandData() { Command = "Begin", Speed = _videoData.PlaybackSpeed });
            this.SendMessage(message, _playbackControllerFqid);

            if (_videoData.ConnectionState == ConnectionState.Connected)
            {
                _imageViewer.EnableNextImageReceivedEvent = true;
                _imageViewer.EnableRecordedImageDisplayedEvent = true;
                _imageViewer.Invalidate();
                _videoData.PlaybackState = PlaybackState.Paused;
                _videoData.StartTime = default(DateTime?);
                _videoData.EndTime = default(DateTime?);
            }
        }

        private void PlaybackEnd()
        {
            if (!((AudioFlags)_audioData.Flags).HasFlag(AudioFlags.Playback)) this.PreparePlaybackMode(_audioPlayer);
            if (!((VideoFlags)_videoData.Flags).HasFlag(VideoFlags.Playback)) this.PreparePlaybackMode(_imageViewer);

            var message = new Message("SmartClient.PlaybackCommand", new PlaybackCommandData() { Command = "End", Speed = _videoData.PlaybackSpeed });
            this.SendMessage(message, _playbackControllerFqid);

            if (_videoData.ConnectionState == ConnectionState.Connected)
            {
                _imageViewer.EnableNextImageReceivedEvent = true;
                _imageViewer.Invalidate();
                _videoData.PlaybackState = PlaybackState.Paused;
                _videoData.StartTime = default(DateTime?);
                _videoData.EndTime = default(DateTime?);
            }
        }

        /// <summary>
        /// Unlike the helpers above, this always prepares both players, whatever the flags, before
        /// sending Goto with the given time.
        /// </summary>
        private void PlaybackGoto(DateTime time)
        {
            LogVerbose("PlaybackGoto: [Time={0}]", time.ToJsonString());
            if (!this.HasCamera)
            {
                LogVerbose("PlaybackGoto: {0}", "Can't goto a time when no camera is attached.");
                throw new InvalidOperationException("Can't goto a time when no camera is attached.");
            }

            this.PreparePlaybackMode(_audioPlayer);
            this.PreparePlaybackMode(_imageViewer);

            var message = new Message("SmartClient.PlaybackCommand",
                new PlaybackCommandData() { Command = "Goto", DateTime = time });
            SendMessage(message, _playbackControllerFqid);

            if (_videoData.ConnectionState == ConnectionState.Connected)
            {
                _imageViewer.EnableNextImageReceivedEvent = true;
                _imageViewer.EnableRecordedImageDisplayedEvent = true;
                _imageViewer.Invalidate();
            }
        }

        /// <summary>
        /// A given time is normalized and sent in UTC. A given speed is also stored, and otherwise
        /// the stored speed is sent. The state becomes Playing right after the message is sent.
        /// </summary>
        private void PlaybackPlay(DateTime? time = null, double? speed = null)
        {
            var commandData = new PlaybackCommandData
            {
                Command = "Play"
            };

            if (time != null)
            {
                var dateTime = time.Value;
                CommandHelper.CheckDateTimeKind(ref dateTime);
                commandData.DateTime = dateTime.ToUniversalTime();
            }
            if (speed != null)
            {
                commandData.Speed = speed.Value;
                _videoData.PlaybackSpeed = speed.Value;
            }
            else
            {
                commandData.Speed = _videoData.PlaybackSpeed;
            }

            var message = new Message("SmartClient.PlaybackCommand", commandData);
            SendMessage(message, _playbackControllerFqid);
            _videoData.PlaybackState = PlaybackState.Playing;
        }

        /// <summary>
        /// Pauses playback. Without a speed the command carries none and the stored speed resets to
        /// 1.
        /// </summary>
        private void PlaybackPlayStop(DateTime? time = null, double? speed = null)
        {
            var commandData = new PlaybackCommandData
            {
                Command = "PlayStop"
            };

            if (time != null)
            {
                var dateTime = time.Value;
                CommandHelper.CheckDateTimeKind(ref dateTime);
                commandData.DateTime = dateTime.ToUniversalTime();
            }
            if (speed != null)
            {
                commandData.Speed = speed.Value;
                _videoData.PlaybackSpeed = speed.Value;
            }
            else
            {
                _videoData.PlaybackSpeed = 1;
            }

            var message = new Message("SmartClient.PlaybackCommand", commandData);
            SendMessage(message, _playbackControllerFqid);

            _videoData.PlaybackState = PlaybackState.Paused;
        }

        /// <summary>
        /// Each call doubles the forward speed, 1 → 2 → 4 → 8. A speed of 0, as set after a
        /// controller PlayStop, restarts at 1. PlaybackPlayReverse below follows the same rule and
        /// shares the same stored speed.
        /// </summary>
        private void PlaybackPlayForward()
        {
            double playbackSpeed = _videoData.PlaybackSpeed;

            if (playbackSpeed == 0)
            {
                playbackSpeed = 1;
            }
            else
            {
                playbackSpeed = playbackSpeed * 2;
            }

            _videoData.PlaybackSpeed = playbackSpeed;

            var message = new Message("SmartClient.PlaybackCommand",
                new PlaybackCommandData() { Command = "PlayForward", Speed = playbackSpeed });
            SendMessage(message, _playbackControllerFqid);
        }

        private void PlaybackPlayReverse()
        {
            double playbackSpeed = _videoData.PlaybackSpeed;

            if (playbackSpeed == 0)
            {
                playbackSpeed = 1;
            }
            else
            {
                playbackSpeed = playbackSpeed * 2;
            }

            _videoData.PlaybackSpeed = playbackSpeed;

            var message = new Message("SmartClient.PlaybackCommand",
                new PlaybackCommandData() { Command = "PlayReverse", Speed = playbackSpeed });
            SendMessage(message, _playbackControllerFqid);
        }

        private void PlaybackNextSequence()
        {
            if (!((AudioFlags)_audioData.Flags).HasFlag(AudioFlags.Playback)) this.PreparePlaybackMode(_audioPlayer);
            if (!((VideoFlags)_videoData.Flags).HasFlag(VideoFlags.Playback)) this.PreparePlaybackMode(_imageViewer);

            var message = new Message("SmartClient.PlaybackCommand",
                new PlaybackCommandData() { Command = "NextSequence", Speed = _videoData.PlaybackSpeed });
            this.SendMessage(message, _playbackControllerFqid);

            if (_videoData.ConnectionState == ConnectionState.Connected)
            {
                _imageViewer.EnableNextImageReceivedEvent = true;
                _imageViewer.Invalidate();
                _videoData.PlaybackState = PlaybackState.Paused;
                _videoData.StartTime = default(DateTime?);
                _videoData.EndTime = default(DateTime?);
            }
        }

        private void PlaybackPreviousSequence()
        {
            if (!((AudioFlags)_audioData.Flags).HasFlag(AudioFlags.Playback)) this.PreparePlaybackMode(_audioPlayer);
            if (!((VideoFlags)_videoData.Flags).HasFlag(VideoFlags.Playback)) this.PreparePlaybackMode(_imageViewer);

            var message = new Message("SmartClient.PlaybackCommand",
                new PlaybackCommandData() { Command = "PreviousSequence", Speed = _videoData.PlaybackSpeed });
            this.SendMessage(message, _playbackControllerFqid);

            if (_videoData.ConnectionState == ConnectionState.Connected)
            {
                _imageViewer.EnableNextImageReceivedEvent = true;
                _imageViewer.Invalidate();
                _videoData.PlaybackState = PlaybackState.Paused;
                _videoData.StartTime = default(DateTime?);
                _videoData.EndTime = default(DateTime?);
            }
        }

        private void PlaybackNextFrame()
        {
            if (!((AudioFlags)_audioData.Flags).HasFlag(AudioFlags.Playback)) this.PreparePlaybackMode(_audioPlayer);
            if (!((VideoFlags)_videoData.Flags).HasFlag(VideoFlags.Playback)) this.PreparePlaybackMode(_imageViewer);

            var message = new Message("SmartClient.PlaybackCommand",
                new PlaybackCommandData() { Command = "Next", Speed = _videoData.PlaybackSpeed });
            this.SendMessage(message, _playbackControllerFqid);

            if (_videoData.ConnectionState == ConnectionState.Connected)
            {
                _imageViewer.EnableNextImageReceivedEvent = true;
                _imageViewer.Invalidate();
                _videoData.PlaybackState = PlaybackState.Paused;
            }
        }

        private void PlaybackPreviousFrame()
        {
            if (!((AudioFlags)_audioData.Flags).HasFlag(AudioFlags.Playback)) this.PreparePlaybackMode(_audioPlayer);
            if (!((VideoFlags)_videoData.Flags).HasFlag(VideoFlags.Playback)) this.PreparePlaybackMode(_imageViewer);

            var message = new Message("SmartClient.PlaybackCommand",
                new PlaybackCommandData() { Command = "Previous", Speed = _videoData.PlaybackSpeed });
            this.SendMessage(message, _playbackControllerFqid);

            if (_videoData.ConnectionState == ConnectionState.Connected)
            {
                _imageViewer.EnableNextImageReceivedEvent = true;
                _imageViewer.Invalidate();
                _videoData.PlaybackState = PlaybackState.Paused;
            }
        }

        /// <summary>
        /// Without playback mode, this enters it at the current moment and stays paused. In
        /// playback, Playing or Stopped is paused, and any other state resumes at speed 1.
        /// </summary>
        private void PlaybackPauseToggle()
        {
            if (this.Camera == null || _videoData.CameraItem == null) return;
            if (((VideoFlags)_videoData.Flags).HasFlag(VideoFlags.Playback))
            {
                var playbackState = _videoData.PlaybackState;
                if (playbackState == PlaybackState.Playing || playbackState == PlaybackState.Stopped)
                {
                    this.PlaybackPlayStop(null, null);
                }
                else
                {
                    if (!((AudioFlags)_audioData.Flags).HasFlag(AudioFlags.Playback)) this.PreparePlaybackMode(_audioPlayer);
                    if (!((VideoFlags)_videoData.Flags).HasFlag(VideoFlags.Playback)) this.PreparePlaybackMode(_imageViewer);

                    this.PlaybackPlay(null, 1);
                }
            }
            else
            {
                this.SetPlaybackRange(DateTime.Now, DateTime.Now, false);
            }
        }

        /// <summary>
        /// Audio is not carried into playback. The microphone is disconnected and its Live bit
        /// cleared.
        /// </summary>
        private void PreparePlaybackMode(Client.AudioPlayerControl control)
        {
            LogVerbose("PreparePlaybackMode: Preparing audio player...");

            this.DisconnectMicrophone();

            if (((AudioFlags)_audioData.Flags).HasFlag(AudioFlags.Live)) _audioData.Flags &= ~AudioFlags.Live;
        }

        /// <summary>
        /// Switches the viewer into playback. Browse and Live are cleared and Playback set, the
        /// state becomes Preparing, the playback receivers are registered on first use, and mouse
        /// PTZ is turned off. The mode and skip setting are sent to the controller.
        /// </summary>
        private void PreparePlaybackMode(Client.ImageViewerControl control)
        {
            LogVerbose("PreparePlaybackMode: Preparing video player...");

            if (((VideoFlags)_videoData.Flags).HasFlag(VideoFlags.Browse))
            {
                control.EnableBrowseMode = false;
                _videoData.Flags &= ~VideoFlags.Browse;
            }

            if (((VideoFlags)_videoData.Flags).HasFlag(VideoFlags.Live)) _videoData.Flags &= ~VideoFlags.Live;
            _videoData.Flags |= VideoFlags.Playback;
            _videoData.PlaybackState = PlaybackState.Preparing;

            if (_playbackTimeChangedReceiver == null)
            {
                var playbackCurrentTimeIndicationFilter = new MessageIdFilter("SmartClient.PlaybackCurrentTimeIndication");
                _playbackTimeChangedReceiver = ((EnvironmentManager)PribeZo.EnvironmentManager).RegisterReceiver(ApiMsg_PlaybackTimeChangedHandler, playbackCurrentTimeIndicationFilter);
            }
            if (_playbackIndicationReceiver == null)
            {
                var playbackIndicationFilter = new MessageIdFilter("SmartClient.PlaybackIndication");
                _playbackIndicationReceiver = ((EnvironmentManager)PribeZo.EnvironmentManager).RegisterReceiver(ApiMsg_PlaybackIndicationHandler, playbackIndicationFilter);
            }

            control.EnableScrollWheel = false;
            control.EnableMouseControlledPtz = false;
            control.EnableMousePtzEmbeddedHandler = false;
            control.EnableNextImageReceivedEvent = true;
            control.EnableRecordedImageDisplayedEvent = true;

            // The mode change goes out only when the stored mode differs. The skip mode is sent on
            // every call.
            if (_playerMode != Mode.ClientPlayback)
            {
                _playerMode = Mode.ClientPlayback;
                var message = new Message(MessageId.System.ModeChangeCommand, _playerMode);
                this.SendMessage(message, _playbackControllerFqid);
            }

            var skipModeMessage = new Message("SmartClient.PlaybackSkipModeCommand", _playbackSkipMode);
            this.SendMessage(skipModeMessage, _playbackControllerFqid);
        }

        #endregion

        #region Video Device

        /// <summary>
        /// Connect reads and writes _imageViewer by reference, so the new viewer replaces the old
        /// one in the field.
        /// </summary>
        private void ConnectCamera(VideoData data)
        {
            Connect(ref _imageViewer, data);
        }

        /// <summary>
        /// Stops recording and playback while the old record is still current, then disposes the
        /// viewer. The finally block always resets the record, PTZ and mode state, so the control
        /// ends up empty even if disposal throws.
        /// </summary>
        public void DisconnectCamera()
        {
            if (((VideoFlags)_videoData.Flags).HasFlag(VideoFlags.Recording)) this.RecordingStop();
            if (((VideoFlags)_videoData.Flags).HasFlag(VideoFlags.Playback)) this.PlaybackStop();
            try
            {
                if (_imageViewer != null)
                    this.SafeInvoke(this.DisposeImageViewer);
            }
            finally
            {
                _videoData = new VideoData() { Flags = VideoFlags.None };
                IsPtzEnabled = false;

                _playerMode = Mode.ClientPlayback;
                _playbackSkipMode = PlaybackSkipModeData.Skip;
            }
        }

        /// <summary>
        /// Public entry points log the call, check the session and run the core method. Errors are
        /// logged, shown as a popup when allowed, and then rethrown to the caller either way.
        /// </summary>
        public void SetLiveCamera(CameraInfo camera)
        {
            if (IsLogVerbose)
            {
                Log("SetLiveCamera called: [Camera={0}]", camera.ToJsonString());
            }
            try
            {
                this.GuardSessionLoggedIn();
                this.SetLiveCameraCore(camera);
            }
            catch (Exception e)
            {
                Log("Exception in {0}.SetLiveCamera(CameraInfo): {1}", typeof(CalbeviaVideoControl).FullName, e);
                this.ShowError(e.Message, "Set Live Camera Error");
                throw;
            }
        }

        public void SetLiveCamera(Guid cameraGuid)
        {
            if (IsLogVerbose)
            {
                Log("SetLiveCamera called: [CameraId={0}]", cameraGuid.ToJsonString());
            }
            try
            {
                this.GuardSessionLoggedIn();

                var camera = this.Session.GetCameraById(cameraGuid);
                this.SetLiveCameraCore(camera);
            }
            catch (Exception e)
            {
                Log("Exception in {0}.SetLiveCamera(Guid): {1}", typeof(CalbeviaVideoControl).FullName, e);
                this.ShowError(e.Message, "Set Live Camera Error");
                throw;
            }
        }

        /// <summary>
        /// Connects a camera live. The SDK item comes from the info or is looked up by id, and a
        /// Live|Camera record with the server configuration XML is built. The microphone is
        /// dropped, the camera connected, and the camera's own microphone connected. A null camera
        /// disconnects both.
        /// </summary>
        private void SetLiveCameraCore(CameraInfo camera)
        {
            this.GuardSessionLoggedIn();

            if (camera != null)
            {
                var item = camera.SdkItem ?? this.Session.TryGetItem(camera.Id);
                if (item == null)
                {
                    throw new InvalidOperationException("Can't find camera item in server configuration.");
                }
                var data = new VideoData()
                {
                    CameraInfo = camera,
                    CameraItem = item,
                    ConfigurationXml = this.Session.BuildCameraConfigurationXml(item.FQID),
                    Flags = VideoFlags.Live | VideoFlags.Camera
                };

                this.DisconnectMicrophone();
                // Connecting goes through SafeInvoke because it creates and adds WinForms
                // controls.
                this.SafeInvoke(this.ConnectCamera, data);
                this.LogVerbosePtzSpeed();
                this.SetLiveMicrophoneCore(camera.Microphone);
            }
            else
            {
                this.DisconnectMicrophone();
                this.DisconnectCamera();
            }
        }

        public void SetPlaybackCamera(CameraInfo camera, DateTime startTime, DateTime? endTime = null)
        {
            if (IsLogVerbose)
            {
                Log("SetPlaybackCamera called: [Camera={0}, StartTime={1}, EndTime={2}]", camera.ToJsonString(), startTime.ToJsonString(), endTime.ToJsonString());
            }
            try
            {
                this.GuardSessionLoggedIn();
                this.SetPlaybackCameraCore(camera, startTime, endTime);
            }
            catch (Exception e)
            {
                Log("Exception in {0}.SetLiveCamera(CameraInfo): {1}", typeof(CalbeviaVideoControl).FullName, e);
                this.ShowError(e.Message, "Set Playback Camera Error");
                throw;
            }
        }

        public void SetPlaybackCamera(Guid cameraGuid, DateTime startTime, DateTime? endTime = null)
        {
            if (IsLogVerbose)
            {
                Log("SetPlaybackCamera called: [CameraId={0}, StartTime={1}, EndTime={2}]", cameraGuid.ToJsonString(), startTime.ToJsonString(), endTime.ToJsonString());
            }
            try
            {
                this.GuardSessionLoggedIn();

                var camera = this.Session.GetCameraById(cameraGuid);
                this.SetPlaybackCameraCore(camera, startTime, endTime);
            }
            catch (Exception e)
            {
                Log("Exception in {0}.SetPlaybackCamera(Guid, DateTime): {1}", typeof(CalbeviaVideoControl).FullName, e);
                this.ShowError(e.Message, "Set Playback Camera Error");
                throw;
            }
        }

        /// <summary>
        /// Like the live core, but the record has the Playback flag and the range, with the end
        /// defaulting to DateTime.Now. SetPlaybackRange is queued with BeginInvoke, so it runs on
        /// the UI thread after the current call finishes. It passes false, so play does not start
        /// here.
        /// </summary>
        private void SetPlaybackCameraCore(CameraInfo camera, DateTime startTime, DateTime? endTime, bool startPlayback = false)
        {
            this.GuardSessionLoggedIn();

            if (camera != null)
            {
                var item = camera.SdkItem ?? this.Session.TryGetItem(camera.Id);
                if (item == null)
                {
                    throw new InvalidOperationException("Can't find camera item in server configuration.");
                }
                if (endTime == null) endTime = DateTime.Now;
                var data = new VideoData()
                {
                    CameraInfo = camera,
                    CameraItem = item,
                    ConfigurationXml = this.Session.BuildCameraConfigurationXml(item.FQID),
                    Flags = VideoFlags.Playback | VideoFlags.Camera,
                    StartTime = startTime,
                    EndTime = endTime.Value,
                    PlaybackPlayPending = startPlayback
                };

                this.DisconnectMicrophone();
                this.SafeInvoke(this.ConnectCamera, data);
                this.BeginInvoke(new Action<DateTime, DateTime, bool>(this.SetPlaybackRange), startTime, endTime.Value, false);
            }
            else
            {
                this.DisconnectMicrophone();
                this.DisconnectCamera();
            }
        }

        /// <summary>
        /// Sends the start-recording command to the camera item and sets the Recording flag, so
        /// DisconnectCamera stops recording later. The flag is set whenever the send is reached,
        /// including a failure that was shown as a popup instead of rethrown.
        /// </summary>
        public void RecordingStart()
        {
            if (_videoData.CameraItem == null) return;
            FQID destination = null;
            Message message = null;

            LogVerbose("RecordingStart: Building command message...");

            destination = _videoData.CameraItem.FQID;
            message = new Message(MessageId.Control.StartRecordingCommand);

            LogVerbose("RecordingStart: Sending command message: [MessageId={0}, CameraId={1}]", message.MessageId, destination.ObjectId);
            try
            {
                this.SendMessage(message, destination);
            }
            catch (Exception exception)
            {
                Log("RecordingStart: Error while sending message: {0}", exception);
                if (!ShowErrorPopups)
                {
                    throw;
                }
                this.ShowCommandError("Error while starting camera recording: ", exception, "Start Recording Error");
            }

            _videoData.Flags |= VideoFlags.Recording;
        }

        /// <summary>
        /// Mirror of RecordingStart. The Recording bit is cleared after the stop command is sent.
        /// </summary>
        public void RecordingStop()
        {
            if (_videoData.CameraItem == null) return;
            FQID destination = null;
            Message message = null;

            LogVerbose("RecordingStop: Building command message...");

            destination = _videoData.CameraItem.FQID;
            message = new Message(MessageId.Control.StopRecordingCommand);

            LogVerbose("RecordingStop: Sending command message: [MessageId={0}, CameraId={1}]", message.MessageId, destination.ObjectId);
            try
            {
                this.SendMessage(message, destination);
            }
            catch (Exception exception)
            {
                Log("RecordingStop: Error while sending message: {0}", exception);
                if (!ShowErrorPopups)
                {
                    throw;
                }
                this.ShowCommandError("Error while stopping camera recording: ", exception, "Stop Recording Error");
            }

            _videoData.Flags &= ~VideoFlags.Recording;
        }

        /// <summary>
        /// Runs on the UI thread, using Invoke and waiting when called from elsewhere. It clears
        /// Browse and Playback, disables image notifications, sends PlayStop and clears the audio
        /// Playback bit. It expects _imageViewer to exist.
        /// </summary>
        public void PlaybackStop()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(this.PlaybackStop));
                return;
            }

            if (((VideoFlags)_videoData.Flags).HasFlag(VideoFlags.Browse))
            {
                _imageViewer.EnableBrowseMode = false;
                _videoData.Flags &= ~VideoFlags.Browse;
            }
            _videoData.PlaybackState = PlaybackState.None;
            _videoData.Flags &= ~VideoFlags.Playback;
            _imageViewer.EnableNextImageReceivedEvent = false;

            PlaybackCommandData playbackCommandData = new PlaybackCommandData()
            {
                Command = "PlayStop"
            };

            var message = new Message("SmartClient.PlaybackCommand", playbackCommandData);
            SendMessage(message, _playbackControllerFqid);
            _audioData.Flags &= ~AudioFlags.Playback;
        }

        #region PTZ

        /// <summary>
        /// Clamps a speed to the range 0–1. −0.2 gives 0, 1.3 gives 1, and 0.4 stays 0.4.
        /// </summary>
        private static double GetPtzSpeed(double value)
        {
            if (value < 0) return 0;
            if (value > 1) return 1;
            return value;
        }

        /// <summary>
        /// Reads a speed as a percentage or a plain number. "50%" has its percent sign removed, 50
        /// / 100 = 0.5. "0.25" stays 0.25, "150%" clamps to 1, and text that does not parse gives
        /// 0.
        /// </summary>
        private static double GetPtzSpeed(string value)
        {
            double dvalue;
            if (System.Text.RegularExpressions.Regex.IsMatch(value, @"\d+(\.\d+)?%"))
            {
                if (double.TryParse(value.Replace("%", string.Empty), out dvalue))
                {
                    return GetPtzSpeed(dvalue / 100.0);
                }
            }
            else
            {
                if (double.TryParse(value, out dvalue))
                {
                    return GetPtzSpeed(dvalue);
                }
            }
            return 0;
        }

        /// <summary>
        /// Asks the camera for its absolute position, sets Zoom to −1 so the zoom is left alone,
        /// and sends that position back as a center command. It expects at least one answer to the
        /// request.
        /// </summary>
        private void PtzCenter()
        {
            if (_videoData.CameraItem == null) return;
            var destination = _videoData.CameraItem.FQID;
            var request = new Message("Control.PTZGetAbsoluteRequest");
            var result = this.SendMessage(request, destination);

            var absoluteRequest = (PTZGetAbsoluteRequestData)result[0];
            absoluteRequest.Zoom = -1; // Ignore overriding zoom.

            var message = new Message("Control.PTZCenterCommand", absoluteRequest);
            this.SendMessage(message, destination);
        }

        /// <summary>
        /// Centers on a point within a reference frame. Cameras with the PanoramicLens property do
        /// it through the viewer with integer coordinates, and others get a PTZ center command.
        /// </summary>
        private void PtzCenter(double refWidth, double refHeight, double centerX, double centerY, double zoom)
        {
            if (_videoData.CameraItem == null) return;

            if (_videoData.CameraItem.IsPropertyEnabled("PanoramicLens"))
            {
                _imageViewer.PtzCenter((int)refWidth, (int)refHeight, (int)centerX, (int)centerY, (int)zoom);
                return;
            }

            var panCenterCommandData = new PTZCenterCommandData() { RefWidth = refWidth, RefHeight = refHeight, CenterX = centerX, CenterY = centerY, Zoom = zoom };
            var message = new Message("Control.PTZCenterCommand", panCenterCommandData);
            var destination = _videoData.CameraItem.FQID;
            this.SendMessage(message, destination);
        }

        private void PtzMoveHome()
        {
            if (_videoData.CameraItem == null) return;
            var message = new Message("Control.PTZMoveCommand", "Home");
            var destination = _videoData.CameraItem.FQID;
            this.SendMessage(message, destination);
        }

        private void PtzRectangle(double width, double height, double left, double top, double right, double bottom)
        {
            if (_videoData.CameraItem == null) return;
            var commandData = new PTZRectangleCommandData() { RefWidth = width, RefHeight = height, Left = left, Top = top, Right = right, Bottom = bottom };
            var destination = _videoData.CameraItem.FQID;
            var message = new Message("Control.PTZRectangleCommand", commandData);
            this.SendMessage(message, destination);
        }

        /// <summary>
        /// Finds a preset by text in a fixed order. If the text is a non-empty GUID, the camera
        /// info's preset with that id is tried first. Then the preset with that name, then the
        /// camera item's children by object id, then by name. It returns true once a match is
        /// triggered.
        /// </summary>
        private bool PtzMoveToPreset(string presetId)
        {
            LogVerbose("PtzMoveToPreset: PresetId={0}", presetId);
            if (string.IsNullOrEmpty(presetId) || _videoData.CameraItem == null) return false;

            PtzPresetInfo preset = null;

            Guid presetGuid;
            bool parseSucceeded = GuidHelper.TryFromString(presetId, out presetGuid) && presetGuid != Guid.Empty;

            if (parseSucceeded)
            {
                preset = this.Camera.GetPresetById(presetGuid);
                if (preset != null)
                {
                    return this.PtzMoveToPreset(preset);
                }
            }

            preset = this.Camera.GetPresetByName(presetId);
            if (preset != null)
            {
                return this.PtzMoveToPreset(preset);
            }

            var presetItems = _videoData.CameraItem.GetChildren();
            if (presetItems == null || presetItems.Count == 0)
            {
                return false;
            }

            if (parseSucceeded)
            {
                foreach (var presetItem in presetItems)
                {
                    if (presetItem.FQID.ObjectId == presetGuid)
                    {
                        this.PtzMoveToPreset(presetItem);
                        return true;
                    }
                }
            }

            foreach (var presetItem in presetItems)
            {
                if (presetItem.Name == presetId)
                {
                    this.PtzMoveToPreset(presetItem);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the preset's own SDK item when there is one. Otherwise it searches the camera
        /// item's children by id (skipped for an empty id) and then by name.
        /// </summary>
        public bool PtzMoveToPreset(PtzPresetInfo preset)
        {
            LogVerbose("PtzMoveToPreset: Preset={0}", preset.ToJsonString());
            if (preset == null || _videoData.CameraItem == null) return false;

            if (preset.SdkItem != null)
            {
                this.PtzMoveToPreset(preset.SdkItem);
                return true;
            }

            var presetItems = _videoData.CameraItem.GetChildren();
            if (presetItems == null || presetItems.Count == 0)
            {
                return false;
            }

            if (preset.Id != Guid.Empty)
            {
                foreach (var presetItem in presetItems)
                {
                    if (presetItem.FQID.ObjectId == preset.Id)
                    {
                        this.PtzMoveToPreset(presetItem);
                        return true;
                    }
                }
            }

            foreach (var presetItem in presetItems)
            {
                if (presetItem.Name == preset.Name)
                {
                    this.PtzMoveToPreset(presetItem);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A preset is activated by sending TriggerCommand to the preset item itself, not to the
        /// camera.
        /// </summary>
        private void PtzMoveToPreset(Item presetItem)
        {
            if (IsLogVerbose)
            {
                object presetItemJson;

                try
                {
                    presetItemJson = presetItem.ToJsonString(Newtonsoft.Json.Formatting.None);
                }
                catch
                {
                    presetItemJson = (object)presetItem ?? "(null)";
                }

                Log("PtzMoveToPreset: PresetItem={0}", presetItemJson);
            }

            if (presetItem == null) return;

            var cameraFQID = _videoData.CameraItem.FQID;
            var destination = presetItem.FQID;

            var message = new Message(MessageId.Control.TriggerCommand);
            SendMessage(message, destination);
        }

        /// <summary>
        /// Only the listed lens command names reach the camera. Any other name throws
        /// InvalidOperationException before a message is built.
        /// </summary>
        private void PtzLensCommand(string command)
        {
            LogVerbose("PtzLensCommand: {0}", command);

            switch (command)
            {
                default:
                    throw new InvalidOperationException();

                case "BrightnessDown":
                case "BrightnessReset":
                case "BrightnessUp":
                case "FocusAuto":
                case "FocusDown":
                case "FocusDownStart":
                case "FocusStop":
                case "FocusUp":
                case "FocusUpStart":
                case "GainDown":
                case "GainReset":
                case "GainUp":
                case "IrisDown":
                case "IrisReset":
                case "IrisUp":
                case "ShutterDown":
                case "ShutterReset":
                case "ShutterUp":

                    if (_videoData.CameraItem == null) return;
                    var destination = _videoData.CameraItem.FQID;
                    var message = new Message("Control.LensCommand", command);
                    this.SendMessage(message, destination);
                    break;
            }
        }

        /// <summary>
        /// Each axis speed is the given speed or, if none, 0 for a still axis and the stored speed
        /// for a moving one. pan: −1 with PanSpeed 0.6 sends Pan −1, PanSpeed 0.6 and both other
        /// speeds 0.
        /// </summary>
        private void PtzMoveStart(double? pan = null, double? tilt = null, double? zoom = null, double? panSpeed = null, double? tiltSpeed = null, double? zoomSpeed = null)
        {
            if (_videoData.CameraItem == null) return;
            var destination = _videoData.CameraItem.FQID;
            var moveStartData = new PTZMoveStartCommandData2
            {
                Pan = pan ?? 0,
                Tilt = tilt ?? 0,
                Zoom = zoom ?? 0,
                PanSpeed = panSpeed ?? ((pan ?? 0) == 0 ? 0 : _videoData.PanSpeed),
                TiltSpeed = tiltSpeed ?? ((tilt ?? 0) == 0 ? 0 : _videoData.TiltSpeed),
                ZoomSpeed = zoomSpeed ?? ((zoom ?? 0) == 0 ? 0 : _videoData.ZoomSpeed)
            };

            LogVerbose("PtzMoveStart: Pan={0}, Tilt={1}, Zoom={2}, PanSpeed={3}, TiltSpeed={4}, ZoomSpeed={5}",
                moveStartData.Pan, moveStartData.Tilt, moveStartData.Zoom, moveStartData.PanSpeed, moveStartData.TiltSpeed, moveStartData.ZoomSpeed);

            var message = new Message("Control.PTZMoveStartCommand", moveStartData);
            this.SendMessage(message, destination);
        }

        private void PtzMoveStop()
        {
            if (_videoData.CameraItem == null) return;
            LogVerbose("PtzMoveStop called.");
            var destination = _videoData.CameraItem.FQID;
            var message = new Message("Control.PTZMoveStopCommand");
            this.SendMessage(message, destination);
        }

        /// <summary>
        /// Each step helper sends one PTZMoveCommand with a direction word to the camera, a single
        /// step rather than a continuous move.
        /// </summary>
        private void PtzStepUp()
        {
            if (_videoData.CameraItem == null) return;
            var destination = _videoData.CameraItem.FQID;
            var message = new Message("Control.PTZMoveCommand", "Up");
            this.SendMessage(message, destination);
        }

        private void PtzStepDown()
        {
            if (_videoData.CameraItem == null) return;
            var destination = _videoData.CameraItem.FQID;
            var message = new Message("Control.PTZMoveCommand", "Down");
            this.SendMessage(message, destination);
        }

        private void PtzStepLeft()
        {
            if (_videoData.CameraItem == null) return;
            var destination = _videoData.CameraItem.FQID;
            var message = new Message("Control.PTZMoveCommand", "Left");
            this.SendMessage(message, destination);
        }

        private void PtzStepRight()
        {
            if (_videoData.CameraItem == null) return;
            var destination = _videoData.CameraItem.FQID;
            var message = new Message("Control.PTZMoveCommand", "Right");
            this.SendMessage(message, destination);
        }

        #endregion

        #endregion

        #region Audio Device

        /// <summary>
        /// Connect reads and writes _audioPlayer by reference, so the field always holds the
        /// current player or null.
        /// </summary>
        private void ConnectMicrophone(AudioData data)
        {
            Connect(ref _audioPlayer, data);
        }

        /// <summary>
        /// Disposes the player through SafeInvoke. The finally block always starts a new empty
        /// audio record, even if disposal throws.
        /// </summary>
        public void DisconnectMicrophone()
        {
            try
            {
                if (_audioPlayer != null)
                    this.SafeInvoke(this.DisposeAudioPlayer);
            }
            finally
            {
                _audioData = new AudioData() { Flags = AudioFlags.None };
            }
        }

        /// <summary>
        /// Public microphone entry points make sure PribeZo is initialized before touching the
        /// session. Errors are logged, shown when allowed, and rethrown.
        /// </summary>
        public void SetLiveMicrophone(Guid microphoneGuid)
        {
            if (IsLogVerbose)
            {
                Log("SetLiveMicrophone called: [MicrophoneId={0}]", microphoneGuid.ToJsonString());
            }
            try
            {
                this.InitializePribeZoComponents();

                var microphone = this.Session.GetMicrophoneById(microphoneGuid);
                this.SetLiveMicrophoneCore(microphone);
            }
            catch (Exception e)
            {
                Log("Exception in {0}.SetLiveMicrophone: {1}", typeof(CalbeviaVideoControl).FullName, e);
                this.ShowError(e.Message, "Set Live Microphone Error");
                throw;
            }
        }

        public void SetLiveMicrophone(MicrophoneInfo microphone)
        {
            if (IsLogVerbose)
            {
                Log("SetLiveMicrophone called: [Microphone={0}]", microphone.ToJsonString());
            }
            try
            {
                this.InitializePribeZoComponents();

                this.SetLiveMicrophoneCore(microphone);
            }
            catch (Exception e)
            {
                Log("Exception in {0}.SetLiveMicrophone: {1}", typeof(CalbeviaVideoControl).FullName, e);
                this.ShowError(e.Message, "Set Live Microphone Error");
                throw;
            }
        }

        /// <summary>
        /// Connects a microphone live with a Live|Microphone record built from its SDK item and
        /// configuration XML. A null microphone disconnects audio only.
        /// </summary>
        private void SetLiveMicrophoneCore(MicrophoneInfo microphone)
        {
            this.InitializePribeZoComponents();

            this.GuardSessionLoggedIn();

            if (microphone != null)
            {
                var item = microphone.SdkItem ?? Session.TryGetItem(microphone.Id);
                var data = new AudioData()
                {
                    MicInfo = microphone,
                    MicItem = item,
                    ConfigurationXml = this.Session.BuildMicrophoneConfigurationXml(item.FQID),
                    Flags = AudioFlags.Live | AudioFlags.Microphone
                };

                this.SafeInvoke(this.ConnectMicrophone, data);
            }
            else
            {
                this.DisconnectMicrophone();
            }
        }

        public void SetPlaybackMicrophone(Guid microphoneGuid, DateTime startTime, DateTime? endTime = null)
        {
            if (IsLogVerbose)
            {
                Log("SetPlaybackMicrophone called: [MicrophoneId={0}, StartTime={1}, EndTime={2}]", microphoneGuid.ToJsonString(), startTime.ToJsonString(), endTime.ToJsonString());
            }
            try
            {
                this.InitializePribeZoComponents();

                var microphone = this.Session.GetMicrophoneById(microphoneGuid);
                this.SetPlaybackMicrophoneCore(microphone, startTime, endTime);
            }
            catch (Exception e)
            {
                Log("Exception in {0}.SetLiveMicrophone: {1}", typeof(CalbeviaVideoControl).FullName, e);
                this.ShowError(e.Message, "Set Playback Microphone Error");
                throw;
            }
        }

        public void SetPlaybackMicrophone(MicrophoneInfo microphone, DateTime startTime, DateTime? endTime = null)
        {
            if (IsLogVerbose)
            {
                Log("SetPlaybackMicrophone called: [Microphone={0}, StartTime={1}, EndTime={2}]", microphone.ToJsonString(), startTime.ToJsonString(), endTime.ToJsonString());
            }
            try
            {
                this.InitializePribeZoComponents();

                this.SetPlaybackMicrophoneCore(microphone, startTime, endTime);
            }
            catch (Exception e)
            {
                Log("Exception in {0}.SetLiveMicrophone: {1}", typeof(CalbeviaVideoControl).FullName, e);
                this.ShowError(e.Message, "Set Playback Microphone Error");
                throw;
            }
        }

        /// <summary>
        /// Like the live core, but it throws when the microphone's SDK item cannot be found and
        /// marks the record Playback. The start and end times are accepted here but not stored in
        /// the audio record.
        /// </summary>
        private void SetPlaybackMicrophoneCore(MicrophoneInfo microphone, DateTime startTime, DateTime? endTime)
        {
            this.InitializePribeZoComponents();

            this.GuardSessionLoggedIn();

            if (microphone != null)
            {
                var item = microphone.SdkItem ?? Session.TryGetItem(microphone.Id);
                if (item == null)
                {
                    throw new InvalidOperationException("Can't find microphone item configuration.");
                }
                var data = new AudioData()
                {
                    MicInfo = microphone,
                    MicItem = item,
                    ConfigurationXml = this.Session.BuildMicrophoneConfigurationXml(item.FQID),
                    Flags = AudioFlags.Playback | AudioFlags.Microphone
                };

                this.SafeInvoke(this.ConnectMicrophone, data);
            }
            else
            {
                this.DisconnectMicrophone();
            }
        }

        #endregion

        #region Parent-child relationships

        /// <summary>
        /// Caches the first answer, so TryGetAllVideoControl runs once per control. An answer taken
        /// before the handle existed stays false for later calls too.
        /// </summary>
        internal bool GetParentIsAllVideoControlWindow()
        {
            if (!this._parentAllVideoControlChecked)
            {
                IntPtr hWindow;
                this.TryGetAllVideoControl(out hWindow);
                this._parentAllVideoControlWindow = hWindow;
                this._parentAllVideoControlChecked = true;
            }
            return this._parentAllVideoControlWindow != IntPtr.Zero;
        }

        /// <summary>
        /// Checks whether the parent window hosts an object that supports IID_DAllVideoControl. It
        /// sends the parent a window message, treats the result as a COM pointer, and queries it
        /// for that interface. Both references are released in finally, and any failure returns
        /// false with hWindow zero.
        /// </summary>
        internal bool TryGetAllVideoControl(out IntPtr hWindow)
        {
            if (IsLogVerbose)
            {
                Log("TryGetAllVideoControl called: [control={0}]", this);
            }
            hWindow = IntPtr.Zero;

            IntPtr handle;
            if ((handle = this.Handle) == IntPtr.Zero) return false;

            var punkCtrl = IntPtr.Zero;
            var punkVc = IntPtr.Zero;
            try
            {
                var hParent = NativeMethods.GetAncestor(handle, NativeMethods.GetAncestorFlags.Parent);
                if (hParent == IntPtr.Zero) return false;

                punkCtrl = NativeMethods.SendMessage(hParent, 0x2303, IntPtr.Zero, IntPtr.Zero);
                if (punkCtrl == IntPtr.Zero) return false;

                // Results below 0x10000 are rejected. The local is zeroed first so the finally
                // block does not release it.
                if ((int)punkCtrl < 0x10000)
                {
                    punkCtrl = IntPtr.Zero;
                    return false;
                }

                var iid = CalbeviaVideoControl.IID_DAllVideoControl;
                if (Marshal.QueryInterface(punkCtrl, ref iid, out punkVc) < 0) return false;

                hWindow = hParent;
                return true;
            }
            catch (Exception ex)
            {
                Log("TryGetAllVideoControlHandle(...) exception: {0}", ex);
            }
            finally
            {
                if (punkVc != IntPtr.Zero) Marshal.Release(punkVc);
                if (punkCtrl != IntPtr.Zero) Marshal.Release(punkCtrl);
            }

            return false;
        }

        #endregion

        #region ApiAdapter.ICalbeviaVideo Implementation

        /// <summary>
        /// The interface setters and methods cast to the concrete types, so passing another
        /// implementation of ICameraInfo, IMicrophoneInfo or ICalbeviaSession throws
        /// InvalidCastException.
        /// </summary>
        void ICalbeviaVideo.Close()
        {
            this.Disconnect();
        }

        ICameraInfo ICalbeviaVideo.Camera { get => Camera; set => SetLiveCamera((CameraInfo)value); }

        ICalbeviaSession ICalbeviaVideo.CreateServerSession()
        {
            return new CalbeviaSession();
        }

        ICalbeviaSession ICalbeviaVideo.Session { get => Session; set => Session = (CalbeviaSession)value; }

        bool ICalbeviaVideo.IsDisposed => this.IsDisposed;

        bool ICalbeviaVideo.IsHandleCreated => this.IsHandleCreated;

        void ICalbeviaVideo.SetLiveCamera(ICameraInfo cameraObject)
        {
            this.SetLiveCamera((CameraInfo)cameraObject);
        }

        void ICalbeviaVideo.SetLiveCameraById(string cameraId)
        {
            this.SetLiveCamera(GuidHelper.FromString(cameraId));
        }

        /// <summary>
        /// The time is normalized, and a null end means the core method plays up to DateTime.Now.
        /// </summary>
        void ICalbeviaVideo.SetPlaybackCamera(ICameraInfo cameraObject, DateTime playbackTime)
        {
            CommandHelper.CheckDateTimeKind(ref playbackTime);
            this.SetPlaybackCamera((CameraInfo)cameraObject, playbackTime, null);
        }

        void ICalbeviaVideo.SetPlaybackCameraById(string cameraId, DateTime playbackTime)
        {
            CommandHelper.CheckDateTimeKind(ref playbackTime);
            this.SetPlaybackCamera(GuidHelper.FromString(cameraId), playbackTime, null);
        }

        void ICalbeviaVideo.SetLiveMicrophone(IMicrophoneInfo microphoneObject)
        {
            this.SetLiveMicrophone((MicrophoneInfo)microphoneObject);
        }

        void ICalbeviaVideo.SetLiveMicrophoneById(string microphoneId)
        {
            this.SetLiveMicrophone(GuidHelper.FromString(microphoneId));
        }

        void ICalbeviaVideo.SetPlaybackMicrophone(IMicrophoneInfo microphoneObject, DateTime playbackTime)
        {
            CommandHelper.CheckDateTimeKind(ref playbackTime);
            this.SetPlaybackMicrophone((MicrophoneInfo)microphoneObject, playbackTime, null);
        }

        void ICalbeviaVideo.SetPlaybackMicrophoneById(string microphoneId, DateTime playbackTime)
        {
            CommandHelper.CheckDateTimeKind(ref playbackTime);
            this.SetPlaybackMicrophone(GuidHelper.FromString(microphoneId), playbackTime, null);
        }

        /// <summary>
        /// Main command entry. "preload" and "SetHotControl" are handled here; SetHotControl
        /// selects the viewer and returns whether focus is inside the control. Mapped names go to
        /// the CommandManager and return its Result or else its Task. Anything else is parsed as a
        /// delimited command and returns null.
        /// </summary>
        object ICalbeviaVideo.ProcessCommand(string command, object data)
        {
            this.InitializePribeZoComponents();

            try
            {
                LogVerbose("ICalbeviaVideo.ProcessCommand: Called [Command={0}, Data={1}]", command, data.ToJsonString());
            }
            catch
            {
                LogVerbose("ICalbeviaVideo.ProcessCommand: Called [Command={0}, Data={1}]", command, data);
            }

            switch (command)
            {
                case "preload":
                    this.Preload();
                    return null;

                case "SetHotControl":
                    var hotControl = (bool)data;
                    if (_imageViewer != null)
                    {
                        _imageViewer.Selected = hotControl;
                    }

                    return this.ContainsFocus;
            }

            if (_cmdManager.IsCommandMapped(command))
            {
                var cmdState = _cmdManager.ProcessCommand(command, data);
                var result = cmdState.Result ?? cmdState.Task;
                try
                {
                    LogVerbose("ICalbeviaVideo.ProcessCommand: Received result: [Command={0}, Data={1}, Result={2}]", command, data.ToJsonString(), result.ToJsonString());
                }
                catch
                {
                    LogVerbose("ICalbeviaVideo.ProcessCommand: Received result: [Command={0}, Data={1}, Result={2}]", command, data, result);
                }
                return result;
            }

            this.ProcessVideoCommandInternal(command);
            return null;
        }

        void ICalbeviaVideo.ProcessVideoCommand(string command)
        {
            this.InitializePribeZoComponents();
            LogVerbose("ICalbeviaVideo.ProcessVideoCommand: {0}", Newtonsoft.Json.JsonConvert.SerializeObject(command));

            if (command == "preload")
            {
                this.Preload();
            }
            else
            {
                this.ProcessVideoCommandInternal(command);
            }
        }

        /// <summary>
        /// Creates the audio player and the viewer ahead of time. Fields already holding a control
        /// are kept, so calling it twice creates nothing new.
        /// </summary>
        private void Preload()
        {
            this.InitializePribeZoComponents();
            if (_audioPlayer == null)
            {
                this.CreateControl(out _audioPlayer);
            }
            if (_imageViewer == null)
            {
                this.CreateControl(out _imageViewer);
            }
        }

        /// <summary>
        /// Initializes PribeZo and creates the playback controller the first time it is called on
        /// this instance. Later calls return at once, so the controller FQID stays the same for the
        /// control's life.
        /// </summary>
        private void InitializePribeZoComponents()
        {
            if (!_isPribeZoInitialized)
            {
                PribeZo.Initialize();
                _playbackControllerFqid = ClientControl.Instance.GeneratePlaybackController();
                _isPribeZoInitialized = true;
            }
        }

        #endregion

        #region Nested types

        /// <summary>
        /// Per-microphone state. It is replaced wholesale on connect and disconnect, and shared
        /// with the connect event handlers through _audioData.
        /// </summary>
        internal class AudioData
        {
            public MicrophoneInfo MicInfo { get; set; }

            public Item MicItem { get; set; }

            public string ConfigurationXml { get; set; }

            public AudioFlags Flags { get; set; }

            public string Username { get; set; }

            public string Password { get; set; }

            public string XmlEncoding { get; set; }

            public ConnectionState ConnectionState { get; set; }

            public bool IsMicrophone
            {
                get { return Flags.HasFlag(AudioFlags.Microphone); }
            }
        }

        /// <summary>
        /// Per-camera state. Playback and PTZ speeds start at 1, so a fresh record moves PTZ at
        /// full speed and plays at normal speed until changed.
        /// </summary>
        internal class VideoData
        {
            public VideoData()
            {
                PlaybackSpeed = 1;
                PanSpeed = 1;
                TiltSpeed = 1;
                ZoomSpeed = 1;
            }

            public CameraInfo CameraInfo { get; set; }

            public Item CameraItem { get; set; }

            public Guid StreamId { get; set; }

            public string ConfigurationXml { get; set; }

            public VideoFlags Flags { get; set; }

            public string Username { get; set; }

            public string Password { get; set; }

            public string XmlEncoding { get; set; }

            public ConnectionState ConnectionState { get; set; }

            public double PanSpeed { get; set; }

            public double TiltSpeed { get; set; }

            public double ZoomSpeed { get; set; }

            public bool IsCamera
            {
                get { return Flags.HasFlag(VideoFlags.Camera); }
            }

            public PlaybackState PlaybackState { get; set; }

            public double PlaybackSpeed { get; set; }

            public bool PlaybackPlayPending { get; set; }

            public DateTime? PlaybackCurrentTime { get; set; }

            public DateTime? StartTime { get; set; }

            public DateTime? EndTime { get; set; }
        }

        /// <summary>
        /// Export input gathered by the processors and completed by ExportAvi. A Width or Height of
        /// 0 leaves the exporter's size unchanged.
        /// </summary>
        internal class ExportAviSettings
        {
            public AVIExporter SdkExporter { get; set; }

            public Item SdkCamera { get; set; }

            public Item SdkAudio { get; set; }

            public DateTime StartTime { get; set; }

            public DateTime EndTime { get; set; }

            public string Filename { get; set; }

            public string MediaPath { get; set; }

            public string CodecName { get; set; }

            public int Width { get; set; }

            public int Height { get; set; }

            public int FrameRate { get; set; }

            public bool IncludeTimestamp { get; set; }
        }

        internal enum AudioApi : short
        {
            None = 0,
            Waveout = 1,
            DirectSound = 2,
            /// <summary>
            /// DirectX shares the value 2 with DirectSound, so the two names are equal.
            /// </summary>
            DirectX = 2,
        }

        /// <summary>
        /// Low byte holds status bits, 0xF000 the mode and 0xF0000 the device. For example,
        /// Live|Microphone|Mute = 0x11002 splits into status 0x2, mode 0x1000 and device 0x10000.
        /// Connect keeps only the status part from the old record.
        /// </summary>
        [Flags]
        internal enum AudioFlags : int
        {
            None = 0,
            Initialized = 0x1,
            Mute = 0x2,
            Live = 0x1000,
            Playback = 0x2000,
            Microphone = 0x10000,
            StatusFlags = 0xFF,
            ModeFlags = 0xF000,
            DeviceFlags = 0xF0000,
        }

        /// <summary>
        /// The EnumMember values set the names used when the state is serialized, matching the
        /// member names.
        /// </summary>
        [DataContract]
        internal enum ConnectionState : int
        {
            [EnumMember(Value = "Initial")]
            Initial = 0,
            [EnumMember(Value = "Connecting")]
            Connecting = 1,
            [EnumMember(Value = "Connected")]
            Connected = 2,
            [EnumMember(Value = "ConnectionLost")]
            ConnectionLost = 3,
            [EnumMember(Value = "Reconnecting")]
            Reconnecting = 4,
            [EnumMember(Value = "Disconnected")]
            Disconnected = 5,
        }

        internal enum ImageViewerPlaybackMode : short
        {
            Forward = 0,
            Stop = 1,
            Reverse = 2,
        }

        /// <summary>
        /// Signature of the generic internal event: the raising control, an event id such as
        /// BackgroundTaskCompleted, and its data.
        /// </summary>
        internal delegate void CalbeviaVideoEventHandler(ICalbeviaVideo sender, string eventId, object data);

        [DataContract]
        internal enum PlaybackState : int
        {
            [EnumMember(Value = "None")]
            None = 0,
            [EnumMember(Value = "Preparing")]
            Preparing = 1,
            [EnumMember(Value = "Starting")]
            Starting = 2,
            [EnumMember(Value = "Ready")]
            Ready = 3,
            [EnumMember(Value = "Playing")]
            Playing = 4,
            [EnumMember(Value = "Paused")]
            Paused = 5,
            [EnumMember(Value = "Stopped")]
            Stopped = 6,
        }

        /// <summary>
        /// Signature of the keyed input events. args is usually a PropertyDictionary made from the
        /// original EventArgs.
        /// </summary>
        internal delegate void VideoEventHandler(ICalbeviaVideo sender, object args);

        /// <summary>
        /// Status bits are in the low byte, the modes Live, Playback and Browse fall under 0xFF000,
        /// and Camera is under 0xF00000. For example, Playback|Camera = 0x102000 masks to mode
        /// 0x2000 and device 0x100000, so the connect handler takes its Playback case.
        /// </summary>
        [Flags]
        internal enum VideoFlags : int
        {
            None = 0,
            Initialized = 0x1,
            Recording = 0x2,
            Live = 0x1000,
            Playback = 0x2000,
            Browse = 0x4000,
            Camera = 0x100000,
            StatusFlags = 0xFF,
            ModeFlags = 0xFF000,
            DeviceFlags = 0xF00000,
        }

        #endregion
    }
}
