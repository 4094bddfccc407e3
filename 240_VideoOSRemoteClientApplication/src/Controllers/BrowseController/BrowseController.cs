/*
 * Keeps one browse time per workroom and moves it over recorded video. Once a forward or reverse
 * mode is set, a playback timer advances the time on the UI dispatcher by the elapsed wall time
 * multiplied by the playback speed. Every change, whether from the timer or from SetBrowseTime,
 * goes through SetBrowseTimeInternal. That method converts the time to UTC, follows a linked
 * parent workroom, skips recording gaps using the image times viewers report through
 * SetBrowseImageTime, wraps around a loop interval or stops at set stop times, and then raises the
 * high-frequency and low-resolution change events. Device registrations decide whose image times
 * count and open a short window after registration or navigation in which gaps are not skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

using VideoOS.Shared;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Utilities.Validation;


namespace VideoOS.RemoteClient.Application.Controllers.BrowseController
{
    /// <summary>
    /// Implements browsing, time-change notification and lifetime control.
    /// BrowseControllerForAsyncPlayback instances are handled differently in timer sharing and in
    /// following a linked parent.
    /// </summary>
    public class BrowseController : IBrowseController, IBrowseTimeChangedProvider, ILifetimeControl, IDisposable
    {

        /// <summary>
        /// Current browse time, always held in UTC because SetBrowseTimeInternal converts every
        /// input before assigning it; it starts at the construction time.
        /// </summary>
        protected DateTime _browseTime = DateTime.UtcNow;
        /// <summary>
        /// Only Forward and Reverse make timer ticks move the time; Stop, the start value, leaves
        /// it still.
        /// </summary>
        protected PlaybackModeType _playbackMode = PlaybackModeType.Stop;
        /// <summary>
        /// Factor applied to elapsed time on each tick: 1 plays in real time, 2 twice as fast. It
        /// also scales the camera-lost window used in gap skipping.
        /// </summary>
        protected double _playbackSpeed = 1;
        protected double _playbackPrimaryNavigationSpeed;
        /// <summary>
        /// Per device id, a BrowseTimeInfo with the previous, current and next recorded times
        /// around the image last shown; this is the source data for gap skipping and is cleared
        /// after big jumps.
        /// </summary>
        protected Hashtable _browseImageTimeHashtable = new Hashtable();
        /// <summary>
        /// When true, timer-driven moves during playback may jump over gaps in the recording.
        /// </summary>
        protected bool _skipGapsWhenPlaying = true;
        // The maximum time between recorded data that is not seen as a gap
        protected TimeSpan _maxGapBeforeBrowseSkipTimespan = new TimeSpan(0, 0, 2);
        // How long play mode has to run before we consider that the camera connection is lost
        protected TimeSpan _connectionToCameraLostTimespan = new TimeSpan(0, 0, 10);
        // How long after image registration will gaps be ignored (needed for motion gaps)
        protected TimeSpan _ignoreGapsAfterRegistrationTimeSpan = new TimeSpan(0, 0, 1);

        /// <summary>
        /// Created in the constructor and set to null by Close; its tick handler marshals work to
        /// the UI thread.
        /// </summary>
        private PlaybackTimer _playbackTimer;
        /// <summary>
        /// Other controllers whose gap-skip answers are merged with this one's own image times.
        /// </summary>
        private IList<IBrowseController> _linkedBrowseControllers = new List<IBrowseController>();
        /// <summary>
        /// Device id to its registration, which holds the viewer instances showing that device and
        /// the time until which gaps are ignored.
        /// </summary>
        private readonly Dictionary<Guid, DeviceRegistration> _deviceRegistrations = new Dictionary<Guid, DeviceRegistration>();
        /// <summary>
        /// Reverse lookup so an instance can be unregistered by its id alone; each instance maps to
        /// at most one device.
        /// </summary>
        private readonly Dictionary<Guid, Guid> _instanceToDeviceMap = new Dictionary<Guid, Guid>();

        /// <summary>
        /// Loop bounds in UTC. The MinValue and MaxValue defaults mean forward time never exceeds
        /// the end and reverse time never falls below the start, so no wrap happens until
        /// SetPlaybackLoopInterval is called.
        /// </summary>
        private DateTime _playbackLoopIntervalFromTime = DateTime.MinValue;
        private DateTime _playbackLoopIntervalToTime = DateTime.MaxValue;

        /// <summary>
        /// Stop bounds in UTC; with the MaxValue and MinValue defaults, playback runs without a
        /// stop point in either direction.
        /// </summary>
        private DateTime _playbackStopForwardPlaybackTime = DateTime.MaxValue;
        private DateTime _playbackStopReversePlaybackTime = DateTime.MinValue;
        private double _lastPlaybackTimerUpdate = double.MinValue;

        private IWorkroom _workroom;

        private LifetimeStateHelper _lifetimeStateHelper;

        /// <summary>
        /// Initialize a new instance of <see cref="BrowseController"/>.
        /// </summary>
        /// <param name="workroom">The <see cref="IWorkroom"/> with which this controller is associated.</param>
        public BrowseController([NotNull] IWorkroom workroom)
        {
            // Throws before any field is set if the workroom is null.
            workroom.NullCheck(nameof(workroom));

            this._lifetimeStateHelper = new LifetimeStateHelper(this);

            this._workroom = workroom;
            // Reads the manager through the Workroom property, so _workroom must already be
            // assigned at this point.
            this.ControllerManager = Workroom.WindowManager.ControllerManager;
            // The timer exists from construction, before Initialize, but its ticks move nothing
            // until the state is Initialized.
            CreatePlaybackTimer();
        }


        [NotNull]
        protected IControllerManager ControllerManager { get; }

        private void CreatePlaybackTimer()
        {
            // Both the tick frequency and the choice of a sleep-based timer come from application
            // configuration.
            this._playbackTimer = PlaybackTimerFactory.CreatePlaybackTimer(ClientApplicationConfiguration.PlaybackTimerFrequencyMilliSec, ClientApplicationConfiguration.PlaybackTimerThreadSleepBased);
            this._playbackTimer.Tick += this.PlaybackTimerOnTick;
        }

        private void DisposePlaybackTimer()
        {
            // The null check makes calls after the first disposal do nothing.
            if (_playbackTimer != null)
            {
                // Unhook before disposing so the timer no longer references this controller's
                // handler.
                _playbackTimer.Tick -= PlaybackTimerOnTick;
                _playbackTimer.Dispose();
                _playbackTimer = null;
            }
        }

        /// <summary>Enabled the playback timer, activating low resolution image fetching for the view.
        /// This method should only be called from high resolution and low resolution switching logic,
        /// all other users should only call EnableBrowseTimer().
        /// </summary>
        public void EnableBrowseTimer()
        {
            // Sets the timer directly and ignores smart-wall sharing; SetTimerEnable calls this on
            // the workroom whose timer is shared.
            this._playbackTimer.Enabled = true;
        }

        /// <summary>
        /// Disable the playback timer, deactivating low resolution image fetching for the view. Should be used
        /// when no low resolution image fetching (and thus decoding) is needed.
        /// </summary>
        public void DisableBrowseTimer()
        {
            this._playbackTimer.Enabled = false;
        }

        public LifetimeState LifetimeState => this._lifetimeStateHelper.LifetimeState;

        /// <summary>
        /// Returns whatever the lifetime helper's transition returns; ticks only advance time once
        /// this state is reached.
        /// </summary>
        public bool Initialize() =>this._lifetimeStateHelper.Goto(LifetimeState.Initialized);

        /// <summary>
        /// Stops working as much as possible without disposing. Basically does as little as possible without disposing
        /// as a transition to <see cref="Workroom.WorkSpaceState.Closed"/>.
        /// </summary>
        public void Close()
        {
            // If the helper refuses the transition to Closed, the timer is kept.
            if (!this._lifetimeStateHelper.Goto(LifetimeState.Closed))
            {
                return;
            }
            // After this, _playbackTimer is null, which the tick handler checks for.
            DisposePlaybackTimer();
        }

        public bool IsDisposed => LifetimeState == LifetimeState.Disposed;


        public event EventHandler<TimeEventArgs> BrowseTimeChangedEvent;

        protected virtual void FireBrowseTimeChangedEvent(TimeEventArgs eventArgs)
        {
            // Copying the delegate first keeps a handler removed between the check and the call
            // from causing a null invocation.
            var handler = this.BrowseTimeChangedEvent;
            if (handler != null)
                handler(this, eventArgs);
        }

        public event EventHandler<TimeEventArgs> HighFrequencyBrowseTimeChangedEvent;

        [DebuggerStepThrough]
        protected virtual void FireHighFrequencyBrowseTimeChangedEvent(TimeEventArgs args)
        {
            var handler = this.HighFrequencyBrowseTimeChangedEvent;
            if (handler != null)
                handler(this, args);
        }


        public event EventHandler<TimeEventArgs> BrowseGotoEvent;

        [DebuggerStepThrough]
        protected virtual void FireBrowseGotoEvent(DateTime gotoDateTime)
        {
            var handler = this.BrowseGotoEvent;
            if (handler != null)
                handler(this, new TimeEventArgs(gotoDateTime, true));
        }


        public event EventHandler BrowseNextEvent;

        protected virtual void FireBrowseNextEvent()
        {
            if (BrowseNextEvent != null)
                BrowseNextEvent(this, EventArgs.Empty);
        }

        public event EventHandler BrowsePreviousEvent;

        protected virtual void FireBrowsePreviousEvent()
        {
            if (BrowsePreviousEvent != null)
                BrowsePreviousEvent(this, EventArgs.Empty);
        }

        public event EventHandler BrowseNextSequenceEvent;

        protected virtual void FireBrowseNextSequenceEvent()
        {
            if (BrowseNextSequenceEvent != null)
                BrowseNextSequenceEvent(this, EventArgs.Empty);
        }

        public event EventHandler BrowsePreviousSequenceEvent;

        protected virtual void FireBrowsePreviousSequenceEvent()
        {
            if (BrowsePreviousSequenceEvent != null)
                BrowsePreviousSequenceEvent(this, EventArgs.Empty);
        }

        public event EventHandler BrowseBeginEvent;
        protected virtual void FireBrowseBeginEvent()
        {
            if (BrowseBeginEvent != null)
                BrowseBeginEvent(this, EventArgs.Empty);
        }

        public event EventHandler BrowseEndEvent;
        protected virtual void FireBrowseEndEvent()
        {
            if (BrowseEndEvent != null)
                BrowseEndEvent(this, EventArgs.Empty);
        }

        public event EventHandler<PlaybackModeEventArgs> PlaybackModeChangedEvent;

        protected virtual void FirePlaybackModeChangedEvent(PlaybackModeEventArgs e)
        {
            if (PlaybackModeChangedEvent != null)
                PlaybackModeChangedEvent(this, e);
        }

        public event EventHandler<PlaybackSpeedEventArgs> PlaybackSpeedChangedEvent;

        protected virtual void FirePlaybackSpeedChangedEvent(PlaybackSpeedEventArgs e)
        {
            var handler = this.PlaybackSpeedChangedEvent;
            if (handler != null)
                handler(this, e);
        }

        public event EventHandler<PlaybackSpeedEventArgs> PlaybackPrimaryNavigationSpeedChangedEvent;

        protected virtual void FirePlaybackPrimaryNavigationSpeedChangedEvent(PlaybackSpeedEventArgs e)
        {
            var handler = this.PlaybackPrimaryNavigationSpeedChangedEvent;
            if (handler != null)
                handler(this, e);
        }

        public event EventHandler<EventArgs> TimeSelection;

        [DebuggerStepThrough]
        protected virtual void FireTimeSelection()
        {
            var handler = this.TimeSelection;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public DateTime BrowseTime
        {
            get { return _browseTime; }
        }

        public virtual bool IsLive
        {
            // Live and playback status belong to the workroom's workspace controller and are not
            // stored here.
            get { return _workroom.WorkSpaceController.IsLive; }
        }

        public virtual bool IsPlayback
        {
            get { return _workroom.WorkSpaceController.IsPlayback; }
        }

        public PlaybackModeType PlaybackMode
        {
            get { return _playbackMode; }
        }

        public double PlaybackSpeed
        {
            get { return _playbackSpeed; }
            // The setter marks the change as local; SetPlaybackSpeed raises the event only when
            // the value actually changes.
            set { SetPlaybackSpeed(value, true); }
        }

        public double PlaybackPrimaryNavigationSpeed
        {
            get { return _playbackPrimaryNavigationSpeed; }
            set
            {
                // Exact double comparison, so setting the same value again raises no event.
                if (_playbackPrimaryNavigationSpeed != value)
                {
                    _playbackPrimaryNavigationSpeed = value;
                    FirePlaybackPrimaryNavigationSpeedChangedEvent(new PlaybackSpeedEventArgs(_playbackPrimaryNavigationSpeed, true));
                }
            }
        }

        /// <summary>
        /// Set and get option to skip time gaps when playing back. 
        /// </summary>
        public bool SkipGapsWhenPlaying
        {
            get { return _skipGapsWhenPlaying; }
            set { _skipGapsWhenPlaying = value; }
        }

        /// <summary>
        /// Returns whether a browse timer is running right now.
        /// </summary>
        public bool IsBrowseTimerEnabled
        {
            get { return _playbackTimer.Enabled; }
        }

        [NotNull]
        public IWorkroom Workroom => this._workroom;

        /// <summary>
        /// The timer used to trigger switching to next image and also control play speed.
        /// </summary>
        private void PlaybackTimerOnTick(object sender, PlaybackTimerTickEventArgs e)
        {
            // A cheap first check on the timer's own thread avoids queuing UI work for a closed or
            // disposed controller.
            if (LifetimeState == LifetimeState.Disposed || LifetimeState == LifetimeState.Closed)
            {
                return;
            }
            // Stop and any other mode need no UI work at all.
            if ((PlaybackMode == PlaybackModeType.Forward) || (PlaybackMode == PlaybackModeType.Reverse))
            {
                // The browse time and all its events are changed on the application dispatcher, so
                // listeners run on the UI thread.
                System.Windows.Application.Current.Dispatcher.InvokeOrCall(new Action(() =>
                    {
                        // The state is checked again because Close or Dispose can run between
                        // queuing this action and its execution.
                        if (LifetimeState == LifetimeState.Disposed || LifetimeState == LifetimeState.Closed)
                        {
                            return;
                        }

                        // This also requires Initialized, not only "not closed", plus a live
                        // timer, because the mode may have changed to Stop in the meantime.
                        if (LifetimeState == LifetimeState.Initialized && this._playbackTimer != null && ((PlaybackMode == PlaybackModeType.Forward) || (PlaybackMode == PlaybackModeType.Reverse)))
                        {
                            UpdateBrowseTimeOnPlaybackTick(e);
                        }
                    })
                );
            }
        }

        /// <summary>
        /// Compiled only in DEBUG builds; calls to it are removed from other builds.
        /// </summary>
        [Conditional("DEBUG")]
        private void InvariantAssert()
        {
            try
            {
                var visibleWorkrooms = ControllerManager.MultiWindowController.GetAllWindowManagers()
                    .SelectMany(x => x.WorkroomController.Workrooms).Where(workroom => IsSelectedViewSmartWall(workroom));

                var smartWallWorkroomGroup = visibleWorkrooms.GroupBy(x => x.ViewSelector.SelectedView, x => x.BrowseController.IsBrowseTimerEnabled);
                foreach (var group in smartWallWorkroomGroup)
                {
                }
            }
            catch (InvalidOperationException)
            {
                //_workrooms is being edited so we can't assert against it.
            }
        }

        private void UpdateBrowseTimeOnPlaybackTick(PlaybackTimerTickEventArgs e)
        {
            double currentTickCount = TimeConverter.ToDouble(DateTime.UtcNow);
            // Fallback for the first tick: one timer interval of play, scaled by the speed.
            double deltaTicks = PlaybackSpeed * this._playbackTimer.Interval;
            if (_lastPlaybackTimerUpdate != double.MinValue)
            {
                // Measured elapsed time keeps playback in step with real time even when ticks
                // arrive late. For example, speed 2 and 40 units since the last tick give 80,
                // which becomes 800000 ticks, or 80 ms of video.
                deltaTicks = PlaybackSpeed * (currentTickCount - _lastPlaybackTimerUpdate);
            }

            // Reverse moves back by the same amount.
            double offsetToAddInTicks = ((PlaybackMode == PlaybackModeType.Forward) ? deltaTicks : -deltaTicks);
            DateTime newBrowseTime = BrowseTime;
            // Captured with the old time; SetBrowseTimeInternal overwrites its Time. Its timer
            // flag is what allows gap skipping to run.
            TimeEventArgs eventDataTemplate = new TimerTimeEventArgs(newBrowseTime, true, false);
            newBrowseTime = newBrowseTime.AddTicks((long)(offsetToAddInTicks * 10000));
            // stopPlayback is false so the mode stays. lowRes follows the tick, so the
            // low-frequency event fires only on low-resolution ticks while the high-frequency
            // event fires on every tick.
            SetBrowseTimeInternal(newBrowseTime, false, e.IsLowResolutionTick, true, eventDataTemplate, false);

            // Stored after the update so the next tick measures from this moment.
            _lastPlaybackTimerUpdate = currentTickCount;
        }

        private bool IsSelectedViewSmartWall(IWorkroom workroom)
        {
            if (workroom == null)
            {
                return false;
            }
            // A missing selected view counts as not a smart wall.
            return workroom.ViewSelector.SelectedView?.ViewType == View.ViewTypes.SmartWall;
        }

        public void SetPlaybackSpeed(double playbackSpeed, bool isFromLocalSource = true)
        {
            // Setting the same speed again raises nothing.
            if (_playbackSpeed != playbackSpeed)
            {
                _playbackSpeed = playbackSpeed;
                FirePlaybackSpeedChangedEvent(new PlaybackSpeedEventArgs(_playbackSpeed, isFromLocalSource));
            }
        }

        public void SetPlaybackMode(PlaybackModeType playbackMode, bool isFromLocalSource = true)
        {

            // A call with the current mode does nothing, and the timer is not touched either.
            if (_playbackMode != playbackMode)
            {
                _playbackMode = playbackMode;

                // Listeners see the new mode before the timer is switched.
                FirePlaybackModeChangedEvent(new PlaybackModeEventArgs(_playbackMode, isFromLocalSource));
                if ((_playbackMode == PlaybackModeType.Forward) || (_playbackMode == PlaybackModeType.Reverse))
                {
                    // Resets the reference point so the first tick after starting measures from
                    // now. Otherwise it would measure from the last tick of an earlier run and
                    // jump ahead by the whole pause.
                    _lastPlaybackTimerUpdate = TimeConverter.ToDouble(DateTime.UtcNow);
                    SetTimerEnable(true);
                }
                else
                {
                    SetTimerEnable(false);
                }
            }
        }

        /// <summary>
        /// Smart Walls and Playback can share the same browse controller, so they should share the same update timer.
        /// Although I don't know how Playback should Work in regards to synchronization between workrooms. For now 
        /// This accounts for the multiple workrooms each having their own timer problem and denotes the policy that a
        /// Smart Wall browsis controller should be notified, but a playback browse controller should not. For the sake
        /// of the application controller the playback workrooms are stopped and restarted.
        /// </summary>
        /// <param name="state"></param>
        private void SetTimerEnable(bool state)
        {
            // Ordinary workrooms, async playback controllers and smart-wall views that are not on
            // a monitor each drive their own timer.
            if (!this.IsSelectedViewSmartWall(this.Workroom) || this is BrowseControllerForAsyncPlayback)
            {
                this._playbackTimer.Enabled = state;
                return;
            }

            var selectedView = this.Workroom.ViewSelector.SelectedView;

            // Finds the video-wall monitor showing this view; null means the view is not on a
            // wall.
            var monitor = ControllerManager.ApplicationController.VideoWallManager.GetMonitorByViewId(selectedView.Id);
            if (monitor == null)
            {
                this._playbackTimer.Enabled = state;
                return;
            }

            // Collects, across all windows, the workrooms whose selected view is the monitor's
            // view; a null selected view is replaced by View.NotAnObject so its Id can be read.
            var workroomInSelectedView = ControllerManager.MultiWindowController.GetAllWindowManagers()
                .SelectMany(x => x.WorkroomController.Workrooms).Where(workroom =>
                {
                    View selectedView2 = workroom.ViewSelector.SelectedView ?? View.NotAnObject;
                    return (monitor.View as View).Id == selectedView2.Id;
                }).ToArray();
            // Only the first match's timer is switched, so every workroom showing that wall view
            // shares one timer. With no match nothing changes, not even this controller's own
            // timer.
            if (workroomInSelectedView.Any())
            {
                if (state)
                {
                    workroomInSelectedView.First().BrowseController.EnableBrowseTimer();
                }
                else
                {
                    workroomInSelectedView.First().BrowseController.DisableBrowseTimer();
                }
            }

        }

        public void SetBrowseTime(DateTime browseTime, bool stopPlayback, bool isFromLocalSource = true)
        {
            // Setting new BrowseTime, find new real on a possible corresponding time
            // Recompute the gap logic
            if (isFromLocalSource)
                RecomputeWhenToStartSkippingGaps();
            // Both events are always raised (lowRes true) and no timer template is passed, so gap
            // skipping never applies to direct requests.
            SetBrowseTimeInternal(browseTime, stopPlayback, true, true, null, isFromLocalSource);
        }
        private void SetBrowseTimeInternal(DateTime browseTime, bool stopPlayback, bool lowRes = true, bool notifyListeners = true, TimeEventArgs eventDataTemplate = null, bool isFromLocalSource = false)
        {
            // Clamps to the earliest time TimeConverter accepts before the kind is converted.
            if (browseTime.ToUniversalTime() < TimeConverter.MinCompatibilityTime)
                browseTime = TimeConverter.MinCompatibilityTime;
            DateTime utcBrowseTime;
            switch (browseTime.Kind)
            {
                case DateTimeKind.Local:
                    utcBrowseTime = browseTime.ToUniversalTime();
                    break;
                case DateTimeKind.Unspecified:
                    // This is our assumption about how dates are given to us !
                    DateTime localTime = DateTime.SpecifyKind(browseTime, DateTimeKind.Local);
                    utcBrowseTime = localTime.ToUniversalTime();
                    break;
                case DateTimeKind.Utc:
                    utcBrowseTime = browseTime;
                    break;
                default:
                    throw (new Exception("SetBrowseTime() called with kind: " + browseTime.Kind + ". Kind='Local'is supported"));
            }
            // Stopping first means the gap and loop logic below sees Stop and is skipped for this
            // call.
            if (stopPlayback)
                SetPlaybackMode(PlaybackModeType.Stop, isFromLocalSource);
            // An unchanged time returns before any time event, even after a stop was requested.
            if (DateTime.Compare(_browseTime, utcBrowseTime) == 0)
                return;

            // Handle the gap skipping feature when playing
            if (PlaybackMode != PlaybackModeType.Stop)
            {
                // During playback, a linked child workroom that is neither async playback nor a
                // smart wall discards its computed time and copies its parent's browse time.
                if (Workroom.LinkedWorkroomParent != null && !(this is BrowseControllerForAsyncPlayback) && !IsSelectedViewSmartWall(Workroom))
                {
                    utcBrowseTime = Workroom.LinkedWorkroomParent.BrowseController.BrowseTime;
                }
                else if (SkipGapsWhenPlaying && eventDataTemplate is TimerTimeEventArgs timerEventDataTemplate && timerEventDataTemplate.IsTimerEvent)
                    // We have decided to only skip gaps for play time events (the playback speed button)
                    utcBrowseTime = GetNextGapSkippedBrowseTime(utcBrowseTime);
            }
            // Handle the loop playback feature internally when play forward or play reverse - the feature is enabled when the two loop dates are set at the same time                
            bool eventOnlyDueToJumpingThroughPlaybackLoop = false;
            // Example: with a loop from 10:00 to 10:05 playing forward, a tick that yields
            // 10:05:00.04 exceeds the end, so the time wraps to 10:00 and TimeSelection is raised
            // both before and after the change.
            if (PlaybackMode == PlaybackModeType.Forward)
            {
                // The loop wrap is tested before the stop time, so when both apply the wrap wins.
                if (utcBrowseTime > _playbackLoopIntervalToTime)
                {
                    FireTimeSelection();
                    utcBrowseTime = _playbackLoopIntervalFromTime;

                    // Make sure listeners of event really notice time has changed
                    isFromLocalSource = true;

                    // May operate on browse times not pointing to a real image - in that case clear the image browse times and recompute
                    ClearBrowseImageTimes();

                    eventOnlyDueToJumpingThroughPlaybackLoop = true;
                }
                else if (utcBrowseTime >= _playbackStopForwardPlaybackTime)
                {
                    // Clamps onto the stop time and switches to Stop; SetPlaybackMode raises the
                    // mode event before the time events below.
                    utcBrowseTime = _playbackStopForwardPlaybackTime;
                    SetPlaybackMode(PlaybackModeType.Stop, isFromLocalSource);

                    // Make sure listeners of event really notice time has changed
                    lowRes = true;
                }
            }
            else if (PlaybackMode == PlaybackModeType.Reverse)
            {
                // Mirror of the forward case: falling below the loop start wraps to the loop end,
                // and reaching the reverse stop time clamps the time and stops playback.
                if (utcBrowseTime < _playbackLoopIntervalFromTime)
                {
                    FireTimeSelection();
                    utcBrowseTime = _playbackLoopIntervalToTime;

                    // Make sure listeners of event really notice time has changed
                    isFromLocalSource = true;

                    // May operate on browse times not pointing to a real image - in that case clear the image browse times and recompute
                    ClearBrowseImageTimes();

                    eventOnlyDueToJumpingThroughPlaybackLoop = true;
                }
                else if (utcBrowseTime <= _playbackStopReversePlaybackTime)
                {
                    utcBrowseTime = _playbackStopReversePlaybackTime;
                    SetPlaybackMode(PlaybackModeType.Stop, isFromLocalSource);

                    // Make sure listeners of event really notice time has changed
                    lowRes = true;
                }
            }
            // Committed only after all adjustments, so listeners see the final value.
            _browseTime = utcBrowseTime;

            if (notifyListeners)
            {
                // A supplied template is changed in place and passed on with its timer flag kept;
                // IsFromLocalSource can only turn true here, never false.
                TimeEventArgs eventData = eventDataTemplate;
                if (eventData == null)
                    eventData = new TimeEventArgs(this._browseTime, isFromLocalSource);
                else
                {
                    eventData.Time = _browseTime;
                    eventData.IsFromLocalSource |= isFromLocalSource;
                }
                // High-frequency listeners get every change; the other event fires only when
                // lowRes is set.
                FireHighFrequencyBrowseTimeChangedEvent(eventData);
                if (lowRes)
                    FireBrowseTimeChangedEvent(eventData);
            }

            // Raise event in case of loop playback, and wait for listeners to listen to them, to avoid race condition where the event does not start up again
            if (eventOnlyDueToJumpingThroughPlaybackLoop)
            {
                FireTimeSelection(); // New time has been selected
            }
        }

        public void BrowseNext()
        {
            // Navigation is left to listeners; this controller only raises the event.
            FireBrowseNextEvent();
        }

        public void BrowsePrevious()
        {
            FireBrowsePreviousEvent();
        }

        public void BrowseNextSequence()
        {
            FireBrowseNextSequenceEvent();
        }

        public void BrowsePreviousSequence()
        {
            FireBrowsePreviousSequenceEvent();
        }

        public void BrowseBegin()
        {
            FireBrowseBeginEvent();
        }

        public void BrowseEnd()
        {
            FireBrowseEndEvent();
        }

        /// <summary>After big navigation clear hashtable with image browse times</summary>
        public void ClearBrowseImageTimes()
        {
            // Reopens the ignore window so gaps are not judged while new image times are still
            // missing.
            RecomputeWhenToStartSkippingGaps();
            _browseImageTimeHashtable.Clear();
        }

        /// <summary>
        /// Set time for the last recieved images. Typically called by ImageViewer when an
        /// image is actually decoded and ready to display. Also informs about recorded times for
        /// both image before and image after
        /// </summary>
        public void SetBrowseImageTime(Guid deviceId, DateTime previousTime, DateTime currentTime, DateTime nextTime)
        {
            // Times for devices without a registration are dropped, so only registered viewers
            // influence gap skipping.
            if (!this._deviceRegistrations.ContainsKey(deviceId))
            {
                return;
            }

            BrowseTimeInfo imageBrowseTime;
            // An existing entry is updated in place, so each device keeps a single entry; all
            // three times are stored in UTC.
            if (_browseImageTimeHashtable.Contains(deviceId))
            {
                imageBrowseTime = (BrowseTimeInfo)_browseImageTimeHashtable[deviceId];
                imageBrowseTime.PreviousTime = previousTime.ToUniversalTime();
                imageBrowseTime.CurrentTime = currentTime.ToUniversalTime();
                imageBrowseTime.NextTime = nextTime.ToUniversalTime();
            }
            else
            {
                imageBrowseTime = new BrowseTimeInfo(deviceId, previousTime.ToUniversalTime(), currentTime.ToUniversalTime(), nextTime.ToUniversalTime());
                _browseImageTimeHashtable.Add(deviceId, imageBrowseTime);
            }
        }

        public void SetPlaybackLoopInterval(DateTime fromTime, DateTime toTime)
        {
            // Stored in UTC so the bounds compare directly with the browse time.
            this._playbackLoopIntervalFromTime = fromTime.ToUniversalTime();
            this._playbackLoopIntervalToTime = toTime.ToUniversalTime();
        }

        public void SetPlaybackStopTimes(DateTime reversePlaybackStopTime, DateTime forwardPlaybackStopTime)
        {
            this._playbackStopReversePlaybackTime = reversePlaybackStopTime.ToUniversalTime();
            this._playbackStopForwardPlaybackTime = forwardPlaybackStopTime.ToUniversalTime();
        }

        public void ClearPlaybackLoopInterval()
        {
            // Restores the defaults, which never cause a wrap.
            this._playbackLoopIntervalFromTime = DateTime.MinValue;
            this._playbackLoopIntervalToTime = DateTime.MaxValue;
        }

        public void RegisterDeviceInstanceCheck(Guid deviceId, Guid instanceId)
        {
            // Registers only when the device has no registration yet; an already registered device
            // keeps its instances and its gap window unchanged.
            if(!_deviceRegistrations.ContainsKey(deviceId))
                RegisterDeviceInstance(deviceId, instanceId);
        }

        public void RegisterDeviceInstance(Guid deviceId, Guid instanceId)
        {
            // Detaches the instance from any device it was on, so moving an instance leaves no
            // stale entry; this can remove the old device entirely.
            UnRegisterDeviceInstance(instanceId);
            DeviceRegistration deviceRegistration;
            if (_deviceRegistrations.ContainsKey(deviceId))
                deviceRegistration = _deviceRegistrations[deviceId];
            else
            {
                deviceRegistration = new DeviceRegistration();
                _deviceRegistrations.Add(deviceId, deviceRegistration);
            }
            // Each registration restarts this device's one-second window, during which
            // ShouldGapsBeIgnored returns true.
            deviceRegistration.IgnoreGapsUntil = DateTime.UtcNow + _ignoreGapsAfterRegistrationTimeSpan;
            // Registering the same instance twice adds it only once.
            if (!deviceRegistration.RegisteredInstances.Contains(instanceId))
                deviceRegistration.RegisteredInstances.Add(instanceId);
            _instanceToDeviceMap[instanceId] = deviceId;
        }

        public void UnRegisterDeviceInstance(Guid instanceId)
        {
            // Unknown instances are ignored.
            if (!_instanceToDeviceMap.ContainsKey(instanceId))
                return;
            Guid deviceId = _instanceToDeviceMap[instanceId];
            _instanceToDeviceMap.Remove(instanceId);
            if (!_deviceRegistrations.ContainsKey(deviceId))
                return;
            DeviceRegistration deviceRegistration = this._deviceRegistrations[deviceId];
            if(deviceRegistration.RegisteredInstances.Contains(instanceId))
                deviceRegistration.RegisteredInstances.Remove(instanceId);
            // When the last instance goes, the device and its stored image times are removed, so
            // it no longer counts for gap skipping.
            if(deviceRegistration.RegisteredInstances.Count == 0)
            {
                _deviceRegistrations.Remove(deviceId);
                // Remove possible stored browse information
                if (_browseImageTimeHashtable.ContainsKey(deviceId))
                    _browseImageTimeHashtable.Remove(deviceId);
            }
        }

        public void RegisterBrowseController(IBrowseController linkedBrowseController)
        {
            // There is no duplicate check, so a controller added twice is consulted twice.
            this._linkedBrowseControllers.Add(linkedBrowseController);
        }
        public void UnregisterBrowseController(IBrowseController linkedBrowseController)
        {
            this._linkedBrowseControllers.Remove(linkedBrowseController);
        }

        /// <summary>
        /// Find the time to browse to when having skipped gaps. The method considers the gap to the next and the previous image
        /// depending on play mode forward/reverse (assuming these times are the same as the current one)
        /// </summary>
        protected DateTime GetNextGapSkippedBrowseTime(DateTime requestedTime)
        {
            // No recorded images currently decoded and shown on the screen, then we can't compute
            if (_browseImageTimeHashtable.Count == 0 && _linkedBrowseControllers.Count == 0)
                return requestedTime;

            // If player connection has been active for more than a while, we can see a gap as a real camera gap
            // - if not we need to trust the browsed recorded times too
            TimeSpan connectionToCameraLostTimeSpan;
            // Window after the last image within which a missing image is blamed on the connection
            // rather than the recording. It scales with speed because that much video plays in the
            // same wall time: 10 s at speed 1, 20 s at speed 2, 5 s at 0.5; a negative speed keeps
            // 10 s.
            if (_playbackSpeed < 0)
                connectionToCameraLostTimeSpan = _connectionToCameraLostTimespan;
            else
                connectionToCameraLostTimeSpan = new TimeSpan((long)(_connectionToCameraLostTimespan.Ticks * _playbackSpeed));

            // Lets play forward and see if we have a next image inside the gap around requested time
            DateTime nextBrowseTime;
            // Forward order of checks: keep the time if any next image is within 2 s ahead,
            // locally or in a linked controller; keep it if the time is less than the camera-lost
            // window past a next image; keep it while gaps are ignored; otherwise jump to the
            // nearest next image ahead.
            if (PlaybackMode == PlaybackModeType.Forward)
            {
                // Example: for a request at 10:00:00, a device whose next image is at 10:00:01.5
                // is 1.5 s ahead, within the 2 s limit, so there is no gap and the time is kept.
                foreach (BrowseTimeInfo browseTime in _browseImageTimeHashtable.Values)
                {
                    // Did requested time fall together on the current or before the current image
                    if (browseTime.NextTime.Ticks >= requestedTime.Ticks)
                    {
                        // If requested time falls inside a recorded gap, don't allow that
                        if (new TimeSpan(browseTime.NextTime.Ticks - requestedTime.Ticks) <= _maxGapBeforeBrowseSkipTimespan)
                            return requestedTime;
                    }
                }
                // If linked browse controller exist try those as well.
                if (_linkedBrowseControllers.Count > 0)
                {
                    // Each linked controller answers with its own gap-skipped time; an answer
                    // within 2 s ahead means that controller has video close by.
                    foreach (BrowseController linkedBrowseController in _linkedBrowseControllers)
                    {
                        DateTime testTime =
                            linkedBrowseController.GetNextGapSkippedBrowseTime(requestedTime);
                        // Did any requested time fall together on a recorded gap
                        if (testTime.Ticks >= requestedTime.Ticks)
                        {
                            if (new TimeSpan(testTime.Ticks -
                                             requestedTime.Ticks) <= _maxGapBeforeBrowseSkipTimespan)
                                return requestedTime;
                        }
                    }
                }

                // Handles having played past the last known next image; a NextTime equal to
                // CurrentTime is skipped. Example: next 10:00:00, request 10:00:05 and a 10 s
                // window keep the time while a newer image is awaited.
                foreach (BrowseTimeInfo browseTime in _browseImageTimeHashtable.Values)
                {
                    // Use recorded video if close in time (connection to camera lost - or skip off)
                    if (browseTime.NextTime != browseTime.CurrentTime)
                    {
                        if (browseTime.NextTime.Ticks < requestedTime.Ticks)
                        {
                            if (new TimeSpan(requestedTime.Ticks - browseTime.NextTime.Ticks) < connectionToCameraLostTimeSpan)
                                return requestedTime;
                        }
                    }
                }
                // Right after registration or navigation the stored times may be stale, so no jump
                // is made.
                if (ShouldGapsBeIgnored())
                    return requestedTime;

                // MaxValue marks that no later image has been found.
                nextBrowseTime = DateTime.MaxValue;

                // Find the closest recorded next image time that is greater then our requested time
                foreach (BrowseTimeInfo browseTime in _browseImageTimeHashtable.Values)
                {
                    // Picks the smallest next time strictly after the request. With next times
                    // 10:00:30 and 10:01:00 and a request at 10:00:05, the jump goes to 10:00:30.
                    if (browseTime.NextTime.Ticks > requestedTime.Ticks && nextBrowseTime > browseTime.NextTime)
                        nextBrowseTime = browseTime.NextTime;
                }
                // If linked browse controller exist try those as well.
                if (_linkedBrowseControllers.Count > 0)
                {
                    foreach (BrowseController linkedBrowseController in _linkedBrowseControllers)
                    {
                        DateTime testTime =
                            linkedBrowseController.GetNextGapSkippedBrowseTime(requestedTime);
                        // Did any requested time fall together on a recorded gap
                        if (testTime.Ticks > requestedTime.Ticks && nextBrowseTime > testTime)
                            nextBrowseTime = testTime;
                    }
                }

                // With no later image anywhere, control falls through and the requested time is
                // returned unchanged.
                if (nextBrowseTime != DateTime.MaxValue)
                    return nextBrowseTime;
            }

            // Play in reverse
            else if (PlaybackMode == PlaybackModeType.Reverse)
            {
                DateTime cameraTime;
                foreach (BrowseTimeInfo browseTime in _browseImageTimeHashtable.Values)
                {
                    // Picks the recorded image at or before the request: the current image if the
                    // request is after it, otherwise the previous one.
                    if (requestedTime.Ticks > browseTime.CurrentTime.Ticks)
                        cameraTime = browseTime.CurrentTime;
                    else
                        cameraTime = browseTime.PreviousTime;
                    // Did requested time fall together on the current or before the current image
                    if (cameraTime.Ticks <= requestedTime.Ticks)
                    {
                        // If requested time falls inside a recorded gap, don't allow that
                        if (new TimeSpan(requestedTime.Ticks - cameraTime.Ticks) <= _maxGapBeforeBrowseSkipTimespan)
                            return requestedTime;
                    }
                }
                // If linked browse controller exist try those as well.
                if (_linkedBrowseControllers.Count > 0)
                {
                    // A linked answer at most 2 s behind the request means that controller has
                    // video close by.
                    foreach (BrowseController linkedBrowseController in _linkedBrowseControllers)
                    {
                        DateTime testTime =
                            linkedBrowseController.GetNextGapSkippedBrowseTime(requestedTime);
                        // Did any requested time fall together on a recorded gap
                        if (testTime.Ticks <= requestedTime.Ticks)
                        {
                            if (new TimeSpan(requestedTime.Ticks -
                                             testTime.Ticks) <= _maxGapBeforeBrowseSkipTimespan)
                                return requestedTime;
                        }
                    }
                }

                // Keeps the time while it is within the camera-lost window before the chosen
                // image, mirroring the forward check.
                foreach (BrowseTimeInfo browseTime in _browseImageTimeHashtable.Values)
                {
                    if (requestedTime.Ticks > browseTime.CurrentTime.Ticks)
                        cameraTime = browseTime.CurrentTime;
                    else
                        cameraTime = browseTime.PreviousTime;
                    // Use recorded video if close in time (connection to camera lost - or skip off) 
                    if (cameraTime != browseTime.CurrentTime && cameraTime.Ticks > requestedTime.Ticks)
                    {
                        if (new TimeSpan(cameraTime.Ticks - requestedTime.Ticks) < connectionToCameraLostTimeSpan)
                            return requestedTime;
                    }
                }

                if (ShouldGapsBeIgnored())
                    return requestedTime;

                // Find the closest recorded previous image time that is less than our requested time
                DateTime previousBrowseTime = DateTime.MinValue;
                foreach (BrowseTimeInfo browseTime in _browseImageTimeHashtable.Values)
                {
                    // Check both current and previous - current is correct if recording is closed in between (e.g. session-end) and previous is correct when recording just ended
                    if (requestedTime.Ticks > browseTime.CurrentTime.Ticks)
                        cameraTime = browseTime.CurrentTime;
                    else
                        cameraTime = browseTime.PreviousTime;

                    // Takes the latest candidate strictly before the request; for example,
                    // candidates 9:59:00 and 9:58:00 with a request at 10:00:00 give 9:59:00.
                    if (cameraTime.Ticks < requestedTime.Ticks && previousBrowseTime < cameraTime)
                        previousBrowseTime = cameraTime;
                }
                // If linked browse controller exist try those as well.
                if (_linkedBrowseControllers.Count > 0)
                {
                    foreach (BrowseController linkedBrowseController in _linkedBrowseControllers)
                    {
                        DateTime testTime =
                            linkedBrowseController.GetNextGapSkippedBrowseTime(requestedTime);
                        // Did any requested time fall together on a recorded gap
                        if (testTime.Ticks < requestedTime.Ticks && previousBrowseTime < testTime)
                            previousBrowseTime = testTime;
                    }
                }
                // MinValue means nothing earlier was found, so the request is returned below.
                if (previousBrowseTime != DateTime.MinValue)
                    return previousBrowseTime;
            }

            // Also reached for Stop and any other mode.
            return requestedTime;
        }

        protected bool ShouldGapsBeIgnored()
        {
            DateTime now = DateTime.UtcNow;
            // A single device still inside its window suppresses skipping for all devices.
            foreach (Guid deviceId in _deviceRegistrations.Keys)
            {
                if (now < _deviceRegistrations[deviceId].IgnoreGapsUntil)
                    return true;
            }
            return false;
        }

        protected void RecomputeWhenToStartSkippingGaps()
        {
            DateTime ignoreGapsUntil = DateTime.UtcNow + _ignoreGapsAfterRegistrationTimeSpan;
            // Every registered device gets the same deadline, one second from now.
            List<Guid> deviceIdList = new List<Guid>(_deviceRegistrations.Keys);
            foreach (Guid deviceId in deviceIdList)
            {
                _deviceRegistrations[deviceId].IgnoreGapsUntil = ignoreGapsUntil;
            }
        }

        /// <summary>
        /// Mutable record of one device's recorded neighbours around its displayed image, all in
        /// UTC.
        /// </summary>
        protected class BrowseTimeInfo
        {
            Guid _deviceId;
            DateTime _previousTime;
            DateTime _currentTime;
            DateTime _nextTime;
            public BrowseTimeInfo(Guid deviceId, DateTime previousTime, DateTime currentTime, DateTime nextTime)
            {
                _deviceId = deviceId;
                _previousTime = previousTime;
                _currentTime = currentTime;
                _nextTime = nextTime;
            }

            public Guid DeviceId
            {
                get { return _deviceId; }
                set { _deviceId = value; }
            }
            public DateTime PreviousTime
            {
                get { return _previousTime; }
                set { _previousTime = value; }
            }
            public DateTime CurrentTime
            {
                get { return _currentTime; }
                set { _currentTime = value; }
            }
            public DateTime NextTime
            {
                get { return _nextTime; }
                set { _nextTime = value; }
            }
        }

        /// <summary>
        /// Per device: the viewer instances showing it and its gap-ignore deadline.
        /// </summary>
        protected class DeviceRegistration
        {
            public DeviceRegistration()
            {
                RegisteredInstances = new List<Guid>();
            }

            public DateTime IgnoreGapsUntil { get; set; }
            public List<Guid> RegisteredInstances { get; set; }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Managed disposal records the Disposed state, which makes the tick handler return
                // early.
                this._lifetimeStateHelper.Goto(LifetimeState.Disposed);
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
