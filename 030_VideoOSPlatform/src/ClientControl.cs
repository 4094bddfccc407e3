using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Client;
using VideoOS.Platform.Data;
using VideoOS.Platform.Telemetry;

namespace VideoOS.Platform
{
    /// <summary>
    /// The user interface services of the program that hosts the plug-ins: the controls it makes,
    /// its playback controllers, workspaces, theme and time zone. The host sets <see cref="Instance"/>
    /// to its own subclass; this class gives what a host without a user interface can give, and
    /// throws <see cref="NotSupportedException"/> for controls that only a host can make.
    /// </summary>
    public abstract class ClientControl
    {
        /// <summary>
        /// Id of the built-in Live workspace.
        /// </summary>
        public static readonly Guid LiveBuildInWorkSpaceId = new Guid("2A6D34C0-5C35-4E1B-9B55-1F7C3D3B0A01");

        /// <summary>
        /// Id of the built-in Playback workspace.
        /// </summary>
        public static readonly Guid PlaybackBuildInWorkSpaceId = new Guid("2A6D34C0-5C35-4E1B-9B55-1F7C3D3B0A02");

        /// <summary>
        /// Id of the built-in Exports workspace.
        /// </summary>
        public static readonly Guid ExportBuildInWorkSpaceId = new Guid("2A6D34C0-5C35-4E1B-9B55-1F7C3D3B0A03");

        /// <summary>
        /// Id of the built-in Search (sequence explorer) workspace.
        /// </summary>
        public static readonly Guid SequenceExplorerBuildInWorkSpaceId = new Guid("2A6D34C0-5C35-4E1B-9B55-1F7C3D3B0A04");

        /// <summary>
        /// Id of the built-in System Monitor workspace.
        /// </summary>
        public static readonly Guid SystemMonitorBuildInWorkSpaceId = new Guid("2A6D34C0-5C35-4E1B-9B55-1F7C3D3B0A05");

        /// <summary>
        /// Id of the built-in Access Control workspace.
        /// </summary>
        public static readonly Guid AccessControlBuildInWorkSpaceId = new Guid("2A6D34C0-5C35-4E1B-9B55-1F7C3D3B0A06");

        /// <summary>
        /// Id of the built-in Transact workspace.
        /// </summary>
        public static readonly Guid TransactBuildInWorkSpaceId = new Guid("2A6D34C0-5C35-4E1B-9B55-1F7C3D3B0A07");

        /// <summary>
        /// Id of the built-in Alarm Manager workspace.
        /// </summary>
        public static readonly Guid AlarmManagementBuildInWorkSpaceId = new Guid("2A6D34C0-5C35-4E1B-9B55-1F7C3D3B0A08");

        /// <summary>
        /// Key of the item property that holds the exported time intervals of an item, as XML.
        /// </summary>
        public const string ExportTimeIntervals = "ExportTimeIntervals";

        /// <summary>
        /// Called when an image viewer is made, so a plug-in can add to it.
        /// </summary>
        public delegate void NewImageViewerControlHandler(ImageViewerAddOn imageViewerAddOn);

        /// <summary>
        /// The client control of this process, set by the host program.
        /// </summary>
        public static ClientControl Instance { get; set; }

        private TimeZoneInfo _selectedTimeZoneInfo = TimeZoneInfo.Local;

        /// <summary>
        /// Raised when an image viewer is made.
        /// </summary>
        public virtual event NewImageViewerControlHandler NewImageViewerControlEvent;

        /// <summary>
        /// Raised when the host program closes.
        /// </summary>
        public virtual event EventHandler ApplicationCloseEvent;

        /// <summary>
        /// Raised when <see cref="FlowDirection"/> changes.
        /// </summary>
        public event EventHandler FlowDirectionChanged;

        /// <summary>
        /// Tells listeners that <see cref="FlowDirection"/> changed.
        /// </summary>
        protected void RaiseFlowDirectionChanged()
        {
            FlowDirectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The telemetry of the host; one that records nothing unless the host gives another.
        /// </summary>
        internal virtual TelemetryClient TelemetryClient { get; } = new TelemetryClient();

        /// <summary>
        /// True when the host has set up its user interface.
        /// </summary>
        public virtual bool Initialized => false;

        /// <summary>
        /// The time zone that times are shown in.
        /// </summary>
        public virtual TimeZoneInfo SelectedTimeZoneInfo
        {
            get { return _selectedTimeZoneInfo; }
            set { _selectedTimeZoneInfo = value ?? TimeZoneInfo.Local; }
        }

        /// <summary>
        /// The direction text is written in.
        /// </summary>
        public virtual FlowDirection FlowDirection => FlowDirection.LeftToRight;

        /// <summary>
        /// The colours of the host; null when the host has none.
        /// </summary>
        public virtual Theme Theme => null;

        /// <summary>
        /// The workspace shown, or null.
        /// </summary>
        public virtual Item ShownWorkSpace
        {
            get { return null; }
            set { throw new NotSupportedException("This environment has no workspaces"); }
        }

        /// <summary>
        /// The state of the workspace shown.
        /// </summary>
        public virtual WorkSpaceState WorkSpaceState
        {
            get { return WorkSpaceState.Normal; }
            set { throw new NotSupportedException("This environment has no workspaces"); }
        }

        /// <summary>
        /// Sets up the user interface of the host.
        /// </summary>
        public virtual void Init()
        {
        }

        /// <summary>
        /// Closes down the user interface of the host.
        /// </summary>
        public virtual void Close()
        {
        }

        /// <summary>
        /// Lets the host colour a control by its theme; a host without a theme leaves it alone.
        /// </summary>
        public virtual void RegisterUIControlForAutoTheming(object uiControl)
        {
        }

        /// <summary>
        /// Lets the host colour a control by its theme; a host without a theme leaves it alone.
        /// </summary>
        public virtual void RegisterUIControlForAutoTheming(FrameworkElement uiControl)
        {
        }

        /// <summary>
        /// Runs the action on the user interface thread and waits for it; on the calling thread
        /// when there is no user interface control.
        /// </summary>
        public virtual void CallOnUiThread(Action actionToBeInvoked)
        {
            if (actionToBeInvoked == null)
                throw new ArgumentNullException(nameof(actionToBeInvoked));
            System.Windows.Forms.Control control = EnvironmentManager.ControlOnUI;
            if (control != null && control.InvokeRequired)
                control.Invoke(actionToBeInvoked);
            else
                actionToBeInvoked();
        }

        public virtual ImageViewerControl GenerateImageViewerControl()
        {
            throw NotInThisEnvironment(nameof(ImageViewerControl));
        }

        public virtual ImageViewerControl GenerateImageViewerControl(WindowInformation windowInformation)
        {
            return GenerateImageViewerControl();
        }

        public virtual AdminImageViewerControl GenerateAdminImageViewerControl()
        {
            throw NotInThisEnvironment(nameof(AdminImageViewerControl));
        }

        public virtual ImageViewerWpfControlInternal CreateImageViewerWpfControlInternal(WindowInformation windowInformation)
        {
            throw NotInThisEnvironment(nameof(ImageViewerWpfControl));
        }

        public virtual PlaybackWpfUserControlInternal CreatePlaybackWpfUserControlInternal(WindowInformation windowInformation)
        {
            throw NotInThisEnvironment(nameof(PlaybackWpfUserControl));
        }

        public virtual IAudioPlayerInternal CreateAudioPlayerInternal(FQID playbackControllerFQID)
        {
            throw NotInThisEnvironment(nameof(AudioPlayer));
        }

        public virtual IAudioRecorder GeneratePcAudioRecorder()
        {
            throw NotInThisEnvironment(nameof(IAudioRecorder));
        }

        public virtual VideoControl GenerateVideoControl()
        {
            throw NotInThisEnvironment(nameof(VideoControl));
        }

        public virtual ViewControl GenerateViewControl(List<ViewControlItem> items, List<Rectangle> viewLayout)
        {
            throw NotInThisEnvironment(nameof(ViewControl));
        }

        public virtual ViewControl GenerateViewControl(List<ViewControlItem> items, List<Rectangle> viewLayout, WindowInformation windowInformation)
        {
            return GenerateViewControl(items, viewLayout);
        }

        public virtual AudioPlayerControl GenerateAudioPlayerControl()
        {
            throw NotInThisEnvironment(nameof(AudioPlayerControl));
        }

        public virtual AudioPlayerControl GenerateAudioPlayerControl(WindowInformation windowInformation)
        {
            return GenerateAudioPlayerControl();
        }

        /// <summary>
        /// Makes a playback control for a playback controller: the host's own, or a compact
        /// playback bar.
        /// </summary>
        public virtual PlaybackUserControl GeneratePlaybackUserControl()
        {
            return new PlaybackUserControlMini();
        }

        public virtual PlaybackUserControl GeneratePlaybackUserControl(WindowInformation windowInformation)
        {
            return GeneratePlaybackUserControl();
        }

        /// <summary>
        /// Makes a playback controller and gives its FQID.
        /// </summary>
        public virtual FQID GeneratePlaybackController()
        {
            throw NotInThisEnvironment(nameof(PlaybackController));
        }

        /// <summary>
        /// The playback controller with the given FQID.
        /// </summary>
        public virtual PlaybackController GetPlaybackController(FQID fqid)
        {
            throw NotInThisEnvironment(nameof(PlaybackController));
        }

        /// <summary>
        /// The FQID of the playback controller of a window.
        /// </summary>
        public virtual FQID GetPlaybackController(WindowInformation windowInformation)
        {
            throw NotInThisEnvironment(nameof(PlaybackController));
        }

        /// <summary>
        /// Closes a playback controller made by <see cref="GeneratePlaybackController"/>.
        /// </summary>
        public virtual void ReleasePlaybackController(FQID fqid)
        {
            throw NotInThisEnvironment(nameof(PlaybackController));
        }

        public virtual List<Item> GetViewGroupItems()
        {
            return new List<Item>();
        }

        public virtual List<Item> GetSmartWallItems()
        {
            return new List<Item>();
        }

        public virtual List<Item> GetWorkSpaceItems()
        {
            return new List<Item>();
        }

        public virtual Item CreateTemporaryGroupItem(string name)
        {
            throw NotInThisEnvironment("view group");
        }

        public virtual void DeleteTemporaryGroupItem(Item groupItem)
        {
            throw NotInThisEnvironment("view group");
        }

        public virtual void ShowHelp(System.Windows.Forms.Control control, int id)
        {
        }

        public virtual void ShowHelp(int topicId)
        {
        }

        /// <summary>
        /// Passes a key press on to the host.
        /// </summary>
        public virtual void RaiseKeyDownEvent(System.Windows.Forms.KeyEventArgs e)
        {
        }

        public virtual void Print(Bitmap bitmap, string name, string extraInformation)
        {
            throw NotInThisEnvironment("printing");
        }

        public virtual void Print(Bitmap bitmap, string name, string extraInformation, string cameraName)
        {
            Print(bitmap, name, extraInformation);
        }

        public virtual void Print(ImageSource imageSource, string name, string extraInformation)
        {
            throw NotInThisEnvironment("printing");
        }

        public virtual void Print(ImageSource imageSource, string name, string extraInformation, string cameraName)
        {
            Print(imageSource, name, extraInformation);
        }

        /// <summary>
        /// A setting of the Smart Client profile of the user; null when there is no such profile.
        /// </summary>
        public virtual SmartClientProfileSetting GetSmartClientProfileSetting(int smartClientProfileSettingKey)
        {
            return null;
        }

        /// <summary>
        /// The state of a window of the host.
        /// </summary>
        public virtual System.Windows.WindowState GetWindowState(FQID window)
        {
            return System.Windows.WindowState.Normal;
        }

        private static NotSupportedException NotInThisEnvironment(string what)
        {
            return new NotSupportedException("The program hosting the plug-ins provides no " + what);
        }
    }
}
