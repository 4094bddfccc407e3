/*
 * Hosts a WPF timeline inside a WinForms control and keeps it in step with an SCPlaybackController
 * in both directions. Init must run before any other member: it fetches the controller, builds and
 * themes the timeline, wires events, applies the display flags and places the timeline in an
 * ElementHost. Timeline events (time drag, navigation buttons, play state, speed, selection) drive
 * the controller. Controller events (time, mode, speed) drive the timeline. Bookmark changes are
 * queued in a coalescer that later repaints only the affected device and time span, and Close
 * detaches the host and unwires every handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.RemoteClient.Application.UI.Timeline;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;
using System.Linq;
using VideoOS.UI.Common.WPF.Timeline;
using VideoOS.UI.Common.WPF.Timeline.Events;
using VideoOS.UI.Common.WPF.Utils.FormIntegration;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.UI.Common.WPF.Timeline;
using VideoOS.UI.Common.WPF.Timeline.Events;
using PlaybackSpeedEventArgs = VideoOS.UI.Common.WPF.Timeline.Events.PlaybackSpeedEventArgs;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    public class SCPlaybackUserControl : PlaybackUserControl
    {
        #region Variable declaration
        /// <summary>
        /// Created in Init; the selection and span properties dereference it without a null check,
        /// so they fail if read before Init.
        /// </summary>
        private Timeline _timeline;
        /// <summary>
        /// Created in RegisterEvents with InvalidateBookmarkRange as its callback, then stopped and
        /// nulled in UnRegisterEvents so that late bookmark events are ignored.
        /// </summary>
        private BookmarkInvalidationCoalescer _bookmarkInvalidation;
        /// <summary>
        /// Object ids of the cameras from the latest SetCameras call, rebuilt from empty on each
        /// call.
        /// </summary>
        private readonly List<Guid> cameraGuids = new List<Guid>();

        private SCPlaybackController _playbackController;

        private IControllerManager _controllerManager;
        private ElementHost _elementHost;

        /// <summary>
        /// Pushed to the controller only by UpdateBrowseControllerState in Init; nothing here
        /// changes it, so gap skipping stays on.
        /// </summary>
        private bool _skipGaps = true;
        /// <summary>
        /// Nothing in this class assigns these two flags, so they stay false and
        /// UpdateTimelineState hides the upper timeline's bottom line.
        /// </summary>
        private bool _incomingAudioVisible;
        private bool _outgoingAudioVisible;
        /// <summary>
        /// In tall mode the upper controls area is shown and the playback control inside the
        /// timeline area is hidden.
        /// </summary>
        private bool _showTallUserControl;
        private bool _showSpeedControl;
        private bool _showTimeSpanControl;

        /// <summary>
        /// Copied onto the timeline each time UpdateTimelineState runs.
        /// </summary>
        private string _upperTimelineLabel = string.Empty;
        private string _lowerTimelineLabel = string.Empty;
        private System.ComponentModel.IContainer components; 
        #endregion

        internal SCPlaybackUserControl(IControllerManager controllerManager)
        {
            InitializeComponent();
            // Kept for Init, which needs it for theming, the time zone and building sequence
            // sources.
            _controllerManager = controllerManager;
        }
        /// <summary>
        /// Init playback
        /// </summary>
        /// <param name="playbackControllerFQID"></param>
        public override void Init(FQID playbackControllerFQID)
        {
            // The cast requires ClientControl.Instance to be an SCClientControl; any other type
            // throws InvalidCastException here.
            _playbackController = ((SCClientControl)ClientControl.Instance).GetBrowseController(playbackControllerFQID);
            _timeline = new Timeline();
            SmartClientTimelineHelper.InitTheme(_controllerManager, _timeline);
            // The timeline starts at the controller's current browse time, so the two agree before
            // any events are wired.
            _timeline.Time = _playbackController.BrowseTime;
            _timeline.TimeZone = _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;

            RegisterEvents();

            // The Show* setters skip the update while _timeline is null, so flags set before Init
            // take effect here.
            UpdateTimelineState();
            // Sends the gap-skipping setting to the controller once.
            UpdateBrowseControllerState();

            _elementHost = new ElementHost();
            _elementHost.Dock = DockStyle.Fill;
            Controls.Add(_elementHost);
            // The child is set after the host joins Controls, so the timeline fills this control.
            _elementHost.Child = _timeline;

            // Routes WPF key presses from the hosted timeline back through this control's WinForms
            // OnKeyDown.
            FormWPFKeyboardHandling formWpfKeyboardHandling1 = new FormWPFKeyboardHandling(_elementHost);
            formWpfKeyboardHandling1.KeyDown += formWpfKeyboardHandling_KeyDown;
        }

        private void formWpfKeyboardHandling_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        public override void SetCameras(List<FQID> sources)
        {
            List<ISequenceSource> cameras = new List<ISequenceSource>();
            cameraGuids.Clear();
            foreach (FQID fqid in sources)
            {
                cameraGuids.Add(fqid.ObjectId);
                // Each camera can yield several sequence sources, all added to one list; the flag
                // pattern differs from the one used when repainting bookmarks.
                cameras.AddRange(SequenceSourceFactory.CreateSequenceSourceFromCamera(_controllerManager, fqid.ObjectId, true, true, false, true, false, false));
            }

            // The second argument is an empty list, so every camera source goes only into the
            // first set.
            _timeline.SetSequenceSources(cameras, new List<ISequenceSource>());
        }

        public override void Close()
        {
            if (_elementHost != null)
            {
                FrameworkElement fe = _elementHost.Child as FrameworkElement;
                if (fe != null)
                {
                    // Builds a delegate for the host's own childFrameworkElement_SizeChanged
                    // method bound to the host; delegate equality compares target and method, so
                    // removing it detaches the handler the host attached to the child.
                    SizeChangedEventHandler sizechangedeventhandler = (SizeChangedEventHandler) Delegate.CreateDelegate(typeof (SizeChangedEventHandler), _elementHost, "childFrameworkElement_SizeChanged");
                    fe.SizeChanged -= sizechangedeventhandler;
                }
                // The child is cleared before Dispose so the timeline is no longer parented to a
                // disposed host.
                _elementHost.Child = null;
                _elementHost.Dispose();
                _elementHost.Parent = null;
                _elementHost = null;
            }

            // Uses _timeline and _playbackController, so Close assumes Init has run.
            UnRegisterEvents();

            // Removes the host from the control; it was already disposed above.
            Controls.Clear();
        }

        public override bool ShowTallUserControl
        {
            get { return _showTallUserControl; }

            set
            {
                _showTallUserControl = value;
                // Before Init there is no timeline yet; the stored value is applied by Init.
                if (_timeline != null)
                    UpdateTimelineState();
            }
        }

        public override bool ShowSpeedControl
        {
            get { return _showSpeedControl; }

            set
            {
                _showSpeedControl = value;
                if (_timeline != null)
                    UpdateTimelineState();
            }
        }

        public override bool ShowTimeSpanControl
        {
            get { return _showTimeSpanControl; }

            set
            {
                _showTimeSpanControl = value;
                if (_timeline != null)
                    UpdateTimelineState();
            }
        }

        public override void SetSequence(DateTime startTime, DateTime endTime)
        {
            // Passed straight to the controller; the timeline follows through the controller's
            // events.
            _playbackController.SetSequence(startTime, endTime);
        }

        public override DateTime SelectionFromTime
        {
            get { return _timeline.SelectionFromTime; }
            set { _timeline.SelectionFromTime = value; }
        }

        public override DateTime SelectionToTime
        {
            get { return _timeline.SelectionToTime; }
            set { _timeline.SelectionToTime = value; }
        }

        public override TimeSpan TimeSpan
        {
            get { return _timeline.Span; }
            set { _timeline.Span = value; }
        }

        #region Event registration and handling
        private void RegisterEvents()
        {
            _timeline.TimeChanged += _timeline_TimeChanged;
            _timeline.PlaybackNavigationOccurred += _timeline_PlaybackNavigationOccurred;
            _timeline.PlaybackStateChanged += _timeline_PlaybackStateChanged;
            _timeline.PlaybackSpeedChanged += _timeline_PlaybackSpeedChanged;
            _timeline.SelectionStateChanged += _timeline_SelectionStateChanged;
            _timeline.PreviewMouseDown += _timeline_PreviewMouseDown;

            _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZoneChanged += TimeZoneManager_SelectedTimeZoneChanged;

            // The coalescer must exist before the bookmark event is subscribed, because the
            // handler feeds it.
            _bookmarkInvalidation = new BookmarkInvalidationCoalescer(InvalidateBookmarkRange);
            _controllerManager.ApplicationController.BookmarkChangeEvent += ApplicationController_BookmarkChangeEvent;

            _playbackController.PlaybackTimeChangedEvent += PlaybackController_PlaybackTimeChangedEvent;
            _playbackController.PlaybackModeChangedEvent +=
                BrowseController_PlaybackModeChangedEvent;
            _playbackController.PlaybackSpeedChangedEvent +=
                BrowseController_PlaybackSpeedChangedEvent;
        }

        private void UnRegisterEvents()
        {
            _timeline.TimeChanged -= _timeline_TimeChanged;
            _timeline.PlaybackNavigationOccurred -= _timeline_PlaybackNavigationOccurred;
            _timeline.PlaybackStateChanged -= _timeline_PlaybackStateChanged;
            _timeline.PlaybackSpeedChanged -= _timeline_PlaybackSpeedChanged;
            _timeline.SelectionStateChanged -= _timeline_SelectionStateChanged;
            _timeline.PreviewMouseDown -= _timeline_PreviewMouseDown;

            _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZoneChanged -= TimeZoneManager_SelectedTimeZoneChanged;

            _controllerManager.ApplicationController.BookmarkChangeEvent -= ApplicationController_BookmarkChangeEvent;

            if (_bookmarkInvalidation != null)
            {
                _bookmarkInvalidation.Stop();
                _bookmarkInvalidation = null;
            }

            _playbackController.PlaybackTimeChangedEvent -= PlaybackController_PlaybackTimeChangedEvent;
            _playbackController.PlaybackModeChangedEvent -=
                BrowseController_PlaybackModeChangedEvent;
            _playbackController.PlaybackSpeedChangedEvent -=
                BrowseController_PlaybackSpeedChangedEvent;
        }

        private void PlaybackController_PlaybackTimeChangedEvent(object sender, SCPlaybackController.TimeEventArgs e)
        {
            // If the timeline answers by raising TimeChanged, that handler finds the same browse
            // time and does not call the controller back.
            _timeline.Time = e.Time;
        }

        private void UpdateTimelineState()
        {
            // With both audio flags false this stays false.
            _timeline.ShowUpperTimelineBottomLine = _incomingAudioVisible || _outgoingAudioVisible;
            _timeline.ShowUpperTimelineTopLine = true;
            _timeline.ShowLowerTimelineTopLine = false;
            _timeline.ShowLowerTimelineBottomLine = false;
            _timeline.UpperTimelineLabel = _upperTimelineLabel;
            _timeline.LowerTimelineLabel = _lowerTimelineLabel;
            _timeline.UserPlaybackNavigationControlEnabled = true;
            // Tall mode moves the playback controls out of the timeline area into the upper
            // controls area.
            _timeline.ShowTimelineAreaPlaybackControl = !_showTallUserControl;
            _timeline.ShowSecondaryNavigationControl = true;
            _timeline.ShowPlaybackSpeedControl = _showTallUserControl;
            _timeline.ShowPrimaryNavigationControl = true;
            _timeline.ShowControlsAreaUpper = _showTallUserControl;
            // This later assignment overrides the one above, so speed-control visibility follows
            // ShowSpeedControl, not tall mode.
            _timeline.ShowPlaybackSpeedControl = _showSpeedControl;
            _timeline.ShowSpanControl = _showTimeSpanControl;
            _timeline.ShowSetupControl = false;
            // The time zone is reapplied here, which is why a time-zone change simply reruns this
            // whole method.
            _timeline.TimeZone = _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;
        }

        private void UpdateBrowseControllerState()
        {
            _playbackController.SkipGapsWhenPlaying = _skipGaps;
        }

        private void TimeZoneManager_SelectedTimeZoneChanged(object sender, TimeZoneChangedEventArgs e)
        {
            UpdateTimelineState();
        }

        private void ApplicationController_BookmarkChangeEvent(object sender, BookmarkChangeEventArgs e)
        {
            // The coalescer is null before RegisterEvents and after UnRegisterEvents, so events
            // arriving then are dropped.
            if (_bookmarkInvalidation == null)
                return;

            _bookmarkInvalidation.Add(e.DeviceId, e.TimeBegin, e.TimeEnd);

            // When a bookmark was moved, its old span is queued as well, so both the old and the
            // new positions are repainted.
            if (e.PreviousTimeBegin != null && e.PreviousTimeEnd != null)
                _bookmarkInvalidation.Add(e.DeviceId, e.PreviousTimeBegin.Value, e.PreviousTimeEnd.Value);
        }

        private void InvalidateBookmarkRange(Guid deviceId, DateTime timeBegin, DateTime timeEnd)
        {
            // Builds sources for just the changed device, so only that camera's sequences within
            // the given range are refreshed.
            List<ISequenceSource> sources = SequenceSourceFactory.CreateSequenceSourceFromCamera(_controllerManager, deviceId, false, false, false, true, false, false).ToList();

            _timeline.InvalidateSequences(sources, timeBegin, timeEnd);
        }

        #region BrowseController event handling

        private void BrowseController_PlaybackModeChangedEvent(object sender, SCPlaybackController.PlaybackModeEventArgs e)
        {
            switch (e.PlaybackMode)
            {
                case SCPlaybackController.PlaybackModeType.Stop:
                    _timeline.PlaybackState = PlaybackState.Stopped;
                    break;
                case SCPlaybackController.PlaybackModeType.Forward:
                    _timeline.PlaybackState = PlaybackState.Forward;
                    break;
                case SCPlaybackController.PlaybackModeType.Reverse:
                    _timeline.PlaybackState = PlaybackState.Backward;
                    break;
                // Any mode not listed is shown as forward play.
                default:
                    _timeline.PlaybackState = PlaybackState.Forward;
                    break;
            }
        }

        private void BrowseController_PlaybackSpeedChangedEvent(object sender, SCPlaybackController.PlaybackSpeedEventArgs e)
        {
            _timeline.PlaybackSpeed = e.Speed;
        }
        #endregion

        #region Timeline event handling
        private void _timeline_TimeChanged(object sender, DateTimeEventArgs e)
        {
            // The controller is given UTC; the timeline may report local times.
            DateTime browseTime = EnsureUtcTime(e.DateTime);

            // Skipping equal times stops the controller and the timeline from echoing each other's
            // time updates.
            if (browseTime != _playbackController.BrowseTime)
                _playbackController.SetBrowseTime(browseTime, true);
        }

        private void _timeline_PlaybackNavigationOccurred(object sender, PlaybackNavigationEventArgs e)
        {
            // Every navigation first forces forward play; navigation types not listed only change
            // the mode.
            _playbackController.PlaybackMode = SCPlaybackController.PlaybackModeType.Forward;

            switch (e.PlaybackNavigation)
            {
                case PlaybackNavigationEventArgs.PlaybackNavigationType.First:
                    _playbackController.BrowseBegin();
                    break;
                case PlaybackNavigationEventArgs.PlaybackNavigationType.PreviousSequence:
                    _playbackController.BrowsePreviousSequence();
                    break;
                case PlaybackNavigationEventArgs.PlaybackNavigationType.Previous:
                    _playbackController.BrowsePrevious();
                    break;
                case PlaybackNavigationEventArgs.PlaybackNavigationType.Next:
                    _playbackController.BrowseNext();
                    break;
                case PlaybackNavigationEventArgs.PlaybackNavigationType.NextSequence:
                    _playbackController.BrowseNextSequence();
                    break;
                case PlaybackNavigationEventArgs.PlaybackNavigationType.Last:
                    _playbackController.BrowseEnd();
                    break;
            }
        }

        private void _timeline_PlaybackStateChanged(object sender, PlaybackStateEventArgs e)
        {
            if (e.PlaybackState == PlaybackState.Forward)
            {
                _playbackController.PlaybackMode = SCPlaybackController.PlaybackModeType.Forward;
            }
            else
            {
                // The loop is set only when a selection is enabled and the browse time lies inside
                // it, bounds included; with a 10:00–10:05 selection, a browse time of 10:02 sets
                // the loop, while 10:07 leaves it unchanged.
                if (_timeline.SelectionState == SelectionState.Enabled &&
                    _playbackController.BrowseTime >= _timeline.SelectionFromTime &&
                    _playbackController.BrowseTime <= _timeline.SelectionToTime)
                {
                    _playbackController.SetPlaybackLoopInterval(_timeline.SelectionFromTime, _timeline.SelectionToTime);
                }

                // Any state other than Forward and Stopped maps to Reverse.
                if (e.PlaybackState == PlaybackState.Stopped)
                    _playbackController.PlaybackMode = SCPlaybackController.PlaybackModeType.Stop;
                else
                    _playbackController.PlaybackMode = SCPlaybackController.PlaybackModeType.Reverse;
            }
        }

        private void _timeline_PlaybackSpeedChanged(object sender, PlaybackSpeedEventArgs e)
        {
            // The speed value is passed through as is, with no range check here.
            _playbackController.PlaybackSpeed = e.PlaybackSpeed;
        }

        private void _timeline_SelectionStateChanged(object sender, EventArgs e)
        {
            // Turning the selection off clears the loop; any other state loops over the current
            // selection bounds.
            if (_timeline.SelectionState == SelectionState.Disabled)
                _playbackController.ClearPlaybackLoopInterval();
            else
                _playbackController.SetPlaybackLoopInterval(_timeline.SelectionFromTime, _timeline.SelectionToTime);
        }

        private void _timeline_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // PreviewMouseDown fires before the timeline handles the press, so the host sees a
            // click even when the timeline consumes the mouse event.
            OnClick(e);
        }
        #endregion

        private static DateTime EnsureUtcTime(DateTime time)
        {
            // Local and Unspecified kinds are both converted, with Unspecified treated as local;
            // for example, a Local 12:00 at UTC+2 becomes 10:00 UTC.
            if (time.Kind != DateTimeKind.Utc)
                return time.ToUniversalTime();

            // A value already marked Utc is returned unchanged, so it is never shifted twice.
            return time;
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the ElementHost is disposed in Close.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base call still runs when disposing is false, so base cleanup always happens.
            base.Dispose(disposing);
        }

        #region Windows.Forms Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
        #endregion
    }
}
