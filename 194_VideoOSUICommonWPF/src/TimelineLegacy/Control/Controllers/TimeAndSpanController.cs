using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.UI.Common.WPF.TimelineLegacy.Control.Data;
using VideoOS.UI.Common.WPF.TimelineLegacy.Events;
using VideoOS.UI.Common.WPF.Tween;

namespace VideoOS.UI.Common.WPF.TimelineLegacy.Control.Controllers
{
    /// <summary>
    /// Class containing all the information about the time line (what is shown on the TimeBar row) and the time interval selection. 
    /// </summary>
    /// <remarks>
    /// <para>The TimeAndSpanController holds information about the time and the span (time interval) of the time line. This is supposed 
    /// to be shared between a TimeBar and all TimeRows. The TimelineTime and the TimelineSpan defines the time interval that is shown. 
    /// For example, if TimelineTime is "2010-03-06 09:00:00" (local time) and the TimelineSpan is 1 hour, then the shown time interval is 
    /// from "08:30:00" to "09:30:00" (minus borders). To jump to a specific time or let the timeline move 
    /// smoothly using animation, use the <see cref="SetTimelineTime(DateTime, bool)">SetTimelineTime</see> method with the animate parameter. To 
    /// change to a certain zoom level, with or without animation, use the <see cref="SetSpan(TimeSpan, bool)">SetSpan</see> method. There are a few predefined 
    /// allowed timeline spans in the class <see cref="Data.TimelineSpan"/>. To ensure that a required time is shown, SetTimelineTime and then SetSpan 
    /// should be called.
    /// </para>
    /// <para>
    /// The time interval selection is defined by a 'from', a center and a 'to' time. The selection is only active when 
    /// <see cref="SelectionState"/> is not NoSelection, and the active marker decides which of the selection times the browse time follows.
    /// </para>
    /// To use the TimeAndSpanController and it's abillity to show all available range (<see cref="TimeAndSpanController.TimelineSpan">TimelineSpan</see>), call
    /// <see cref="SetPixelCount">SetPixelCount</see> to notify when pixel width changes in the TimeBarControl.
    /// </remarks>
    public class TimeAndSpanController
    {
        private const int TWEEN_FPS = 60;

        private SelectionMode _intervalSelectionMode;
        private SelectionState _intervalSelectionState;
        private SelectionMarker _intervalSelectionActiveMarker;
        private DateTime _intervalSelectionFromTime;
        private DateTime _intervalSelectionCenterTime;
        private DateTime _intervalSelectionToTime;

        private DateTime _browseTime;

        private DateTime _timelineTime;
        private DateTime _targetTimelineTime;
        private TimeSpan _timelineSpan;
        private TimeSpan _targetTimelineSpan;

        private int _pixelCount;
        private long _firstPixelTimeTicks;
        private long _pixelTimeIntervalTicks;

        private Tween.Tween _timelineTimeTween;
        private Tween.Tween _timelineSpanTween;

        /// <summary>
        /// Fired when the <see cref="SelectionMode"/> property is changed.
        /// </summary>
        public event EventHandler SelectionModeChangedEvent;
        /// <summary>
        /// Fired when the <see cref="SelectionState"/> property is changed.
        /// </summary>
        public event EventHandler SelectionStateChangedEvent;
        /// <summary>
        /// Fired when the <see cref="SelectionActiveMarker"/> property is changing.
        /// </summary>
        /// <remarks>
        /// The SelectionActiveMarkerChanging event is fired before the SelectionActiveMarkerChanged event and before the property is changed.
        /// </remarks>
        public event EventHandler<SelectionActiveMarkerChangeEventArgs> SelectionActiveMarkerChangingEvent;
        /// <summary>
        /// Fired when the <see cref="SelectionActiveMarker"/> property is changed.
        /// </summary>
        /// <remarks>
        /// The SelectionActiveMarkerChanged event is fired just after the SelectionActiveMarkerChanging event.
        /// </remarks>
        public event EventHandler<SelectionActiveMarkerChangeEventArgs> SelectionActiveMarkerChangedEvent;

        /// <summary>
        /// Fired when the <see cref="SelectionFromTime"/> property is changed.
        /// </summary>
        public event EventHandler<DateTimeEventArgs> SelectionFromTimeChanged;
        /// <summary>
        /// Fired when the <see cref="SelectionCenterTime"/> property is changed.
        /// </summary>
        public event EventHandler<DateTimeEventArgs> SelectionCenterTimeChanged;
        /// <summary>
        /// Fired when the <see cref="SelectionToTime"/> property is changed.
        /// </summary>
        public event EventHandler<DateTimeEventArgs> SelectionToTimeChanged;

        /// <summary>
        /// Fired when the <see cref="BrowseTime"/> property is changed.
        /// </summary>
        public event EventHandler<DateTimeEventArgs> BrowseTimeChanged;

        /// <summary>
        /// Fired when the <see cref="TimelineTime"/> property is changed.
        /// </summary>
        public event EventHandler<DateTimeEventArgs> TimelineTimeChanged;
        /// <summary>
        /// Fired when the <see cref="TargetTimelineTime"/> property is changed.
        /// </summary>
        public event EventHandler<DateTimeEventArgs> TargetTimelineTimeChanged;
        /// <summary>
        /// Fired when the <see cref="TimelineSpan"/> property is changed.
        /// </summary>
        public event EventHandler<TimeSpanEventArgs> TimelineSpanChanged;
        /// <summary>
        /// Fired when the <see cref="TargetTimelineSpan"/> property is changed.
        /// </summary>
        public event EventHandler<TimeSpanEventArgs> TargetTimelineSpanChanged;
        /// <summary>
        /// Fired when the timeline span tween is completed. 
        /// </summary>
        public event EventHandler TimelineSpanTweenComplete;
        /// <summary>
        /// Fired when the timeline time tween is completed. 
        /// </summary>
        public event EventHandler TimelineTimeTweenComplete;

        /// <summary>
        /// Fired when the pixel mapping of <see cref="TimelineTime"/> and <see cref="TimelineSpan"/> is changed. This is when the PixelCount,
        /// TimelineTime or TimelineSpan are changed, since they are all used to calculate the pixel mapping.
        /// </summary>
        public event EventHandler TimelinePixelTimesChanged;

        /// <summary>
        /// The time that the active marker will be positioned to. This is usually not the same value as TimelineTime,
        /// since that is the middle of the TimeBar.
        /// </summary>
        public DateTime BrowseTime
        {
            get { return _browseTime; }

            private set
            {
                if (_browseTime != value)
                {
                    _browseTime = value;
                    if (BrowseTimeChanged != null)
                        BrowseTimeChanged(this, new DateTimeEventArgs(_browseTime));
                }
            }
        }


        /// <summary>
        /// The time in the middle of the TimeBar. Note that this value is not the value at the start of the tween.
        /// The value is updated incremental within the tween to reach the value of TargetTimelineTime when tween is completed.
        /// </summary>
        public DateTime TimelineTime
        {
            get { return _timelineTime; }

            private set
            {
                if (_timelineTime != value)
                {
                    _timelineTime = value;
                    // The pixel mapping is recomputed before any event is raised, so
                    // TimelineTimeChanged handlers already see the new GetPixelOffset results.
                    bool pixelTimesChanged = UpdateTimelinePixelTimes();

                    if (TimelineTimeChanged != null)
                        TimelineTimeChanged(this, new DateTimeEventArgs(_timelineTime));

                    if (pixelTimesChanged)
                    {
                        if (TimelinePixelTimesChanged != null)
                            TimelinePixelTimesChanged(this, new EventArgs());
                    }

                    // The browse time follows the timeline centre only when no marker is active.
                    // Otherwise it stays on the active selection marker and is moved by
                    // SetSelectionTimes or SelectionActiveMarker.
                    if (SelectionState == SelectionState.NoSelection || SelectionActiveMarker == SelectionMarker.None)
                        BrowseTime = _timelineTime;
                }
            }
        }

        /// <summary>
        /// This is an internal value and should probably not be used by the client. It is the value that 
        /// is used as target when the TimelineTime is incremented during the tween. The value is updated 
        /// when the user or another part of the code attempts to change the TimelineTime.
        /// </summary>
        public DateTime TargetTimelineTime
        {
            get { return _targetTimelineTime; }

            private set
            {
                if (_targetTimelineTime != value)
                {
                    _targetTimelineTime = value;
                    if (TargetTimelineTimeChanged != null)
                        TargetTimelineTimeChanged(this, new DateTimeEventArgs(_targetTimelineTime));
                }
            }
        }
        
        /// <summary>
        /// Returns the time interval that the TimeBar and TimelineRows are showing. This value is not the value at the start of the tween. 
        /// The value is updated incrementally within the tween to reach the value of TargetTimelineSpan when tween is completed.
        /// </summary>
        public TimeSpan TimelineSpan
        {
            get { return _timelineSpan; }
            private set
            {
                if (_timelineSpan != value)
                {
                    _timelineSpan = value;
                    // The span feeds both the pixel interval and the min time, so every span step
                    // of a tween can change the mapping.
                    bool pixelTimesChanged = UpdateTimelinePixelTimes();

                    if (TimelineSpanChanged != null)
                        TimelineSpanChanged(this, new TimeSpanEventArgs(_timelineSpan));

                    if (pixelTimesChanged)
                    {
                        if (TimelinePixelTimesChanged != null)
                            TimelinePixelTimesChanged(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// This is an internal value and should probably not be used by the client. It is the value that 
        /// is used as target when the TimelineSpan is incremented during the tween. The value is updated when 
        /// new span value is set.
        /// </summary>
        public TimeSpan TargetTimelineSpan
        {
            get { return _targetTimelineSpan; }
            private set
            {
                if (_targetTimelineSpan != value)
                {
                    _targetTimelineSpan = value;
                    if (TargetTimelineSpanChanged != null)
                        TargetTimelineSpanChanged(this, new TimeSpanEventArgs(_targetTimelineSpan));
                }
            }
        }

        /// <summary>
        /// Gets whether the span is tweening currently.
        /// </summary>
        public bool IsSpanTweening
        {
            get { return _timelineSpanTween.IsTweening; }
        }

        /// <summary>
        /// Gets whether the time is tweening currently.
        /// </summary>
        public bool IsTimeTweening
        {
            get { return _timelineTimeTween.IsTweening; }
        }

        /// <summary>
        /// The selection mode, which can be selection between fromtime and tonow or as a time interval
        /// for each interval selection row. Some timeline rows might not accept interval selection 
        /// as FromCenterTo.
        /// </summary>
        public SelectionMode SelectionMode
        {
            get { return _intervalSelectionMode; }
            set
            {
                if (_intervalSelectionMode != value)
                {
                    _intervalSelectionMode = value;

                    // The Center marker only exists in FromCenterTo mode, so switching to
                    // FromTimeToNow while Center is active clears the marker. Setting it to None
                    // moves BrowseTime back to TimelineTime.
                    if (_intervalSelectionMode == SelectionMode.FromTimeToNow &&
                        SelectionActiveMarker == SelectionMarker.Center)
                        SelectionActiveMarker = SelectionMarker.None;

                    if (SelectionModeChangedEvent != null)
                        SelectionModeChangedEvent(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Gets or sets the selection state. This property is managed using the SelectionState user control in the WPF.TimelineLegacy assembly.
        /// </summary>
        public SelectionState SelectionState
        {
            get { return _intervalSelectionState; }
            set
            {
                if (_intervalSelectionState != value)
                {
                    _intervalSelectionState = value;
                    // If no selection then the active marker is none.
                    if (_intervalSelectionState == SelectionState.NoSelection)
                        SelectionActiveMarker = SelectionMarker.None;

                    if (SelectionStateChangedEvent != null)
                        SelectionStateChangedEvent(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Gets or sets the active marker. Valid values are None, From, Center and To, although Center is only accepted when the SelectionMode is FromCenterTo.
        /// The browse time will update to the time of the selected marker.
        /// </summary>
        /// <remarks>
        /// Only None is accepted when there is no selection.
        /// </remarks>
        public SelectionMarker SelectionActiveMarker
        {
            get { return _intervalSelectionActiveMarker; }
            set
            {
                if (_intervalSelectionActiveMarker != value)
                {
                    // Only None is allowed if not in interval selection mode
                    if (value != SelectionMarker.None && SelectionState == SelectionState.NoSelection)
                        return;

                    if (value == SelectionMarker.Center && SelectionMode != SelectionMode.FromCenterTo)
                        return;

                    SelectionActiveMarkerChangeEventArgs args = new SelectionActiveMarkerChangeEventArgs(value, _intervalSelectionActiveMarker);

                    // The Changing event is raised while the old marker is still stored, but
                    // BrowseTime is moved before the field is updated, so BrowseTimeChanged
                    // handlers still read the previous SelectionActiveMarker.
                    if (SelectionActiveMarkerChangingEvent != null)
                        SelectionActiveMarkerChangingEvent(this, args);

                    switch (value)
                    {
                        case SelectionMarker.None:
                            BrowseTime = TimelineTime;
                            break;
                        case SelectionMarker.From:
                            BrowseTime = SelectionFromTime;
                            break;
                        case SelectionMarker.Center:
                            BrowseTime = SelectionCenterTime;
                            break;
                        case SelectionMarker.To:
                            BrowseTime = SelectionToTime;
                            break;
                    }
                    // The Changed event reuses the same args object that was passed to the
                    // Changing handlers.
                    _intervalSelectionActiveMarker = value;
                    if (SelectionActiveMarkerChangedEvent != null)
                        SelectionActiveMarkerChangedEvent(this, args);
                }
            }
        }

        /// <summary>
        /// The 'From' time of the interval selection. Use <see cref="SetSelectionTimes(DateTime, DateTime, DateTime, bool, bool, bool)"/> to change it.
        /// </summary>
        public DateTime SelectionFromTime
        {
            get { return _intervalSelectionFromTime; }
        }

        /// <summary>
        /// The center time of the interval selection. Is only used when SelectionMode is FromCenterTo.
        /// </summary>
        public DateTime SelectionCenterTime
        {
            get { return _intervalSelectionCenterTime; }
        }

        /// <summary>
        /// The 'To' time of the interval selection. Use <see cref="SetSelectionTimes(DateTime, DateTime, DateTime, bool, bool, bool)"/> to change it.
        /// </summary>
        public DateTime SelectionToTime
        {
            get { return _intervalSelectionToTime; }
        }

        /// <summary>
        /// When making a interval selection this is the initial 'FromTime'. 
        /// </summary>
        public DateTime DefaultSelectionFromTime
        {
            get { return TimelineTime; }
        }

        /// <summary>
        /// When making a interval selection this is the initial SelectionCenterTime. 
        /// </summary>
        public DateTime DefaultSelectionCenterTime
        {
            // The default selection starts at the centre and reaches a quarter span to the right,
            // with the centre marker halfway. For example, with a 60 minute span the centre is
            // TimelineTime + 7.5 min and the end is TimelineTime + 15 min.
            get { return TimelineTime.AddTicks(TimelineSpan.Ticks / 8); }
        }

        /// <summary>
        /// When making a interval selection this is the initial SelectionToTime. 
        /// </summary>
        public DateTime DefaultSelectionToTime
        {
            get { return TimelineTime.AddTicks(TimelineSpan.Ticks / 4); }
        }

        /// <summary>
        /// Animation duration used when <see cref="SetTimelineTime(DateTime, bool)"/> or <see cref="SetSpan(TimeSpan, bool)"/> is called with animate true.
        /// </summary>
        public TimeSpan AnimationDuration { get; set; } = TimeSpan.FromMilliseconds(200);

        /// <summary>
        /// Creates a new time controller. Call <see cref="Init"/> with the Dispatcher that runs the tween updates before use.
        /// </summary>
        public TimeAndSpanController()
        {
            // The controller starts in UTC, and every DateTime it builds from ticks is marked Utc,
            // so callers should pass UTC times.
            _browseTime = DateTime.UtcNow;

            _timelineTime = _browseTime;
            _targetTimelineTime = _browseTime;
            _timelineSpan = TimeSpan.FromMinutes(60);
            _targetTimelineSpan = TimeSpan.FromMinutes(60);

            _intervalSelectionCenterTime = _timelineTime;
            // This starting selection is ±5 minutes around now, and the selection stays inactive
            // until SelectionState is set.
            _intervalSelectionFromTime = _timelineTime.AddMinutes(-5);
            _intervalSelectionToTime = _timelineTime.AddMinutes(5);
        }

        /// <summary>
        /// Initializes the <see cref="TimeAndSpanController"/> object with the <paramref name="dispatcher"/> used for animations. 
        /// </summary>
        /// <param name="dispatcher">Dispatcher used to create tween.</param>
        public void Init(System.Windows.Threading.Dispatcher dispatcher)
        {
            // The tweens only exist after Init. Until Init is called, IsSpanTweening,
            // IsTimeTweening, StopTween, SetTimelineTime and SetSpan throw NullReferenceException.
            _timelineTimeTween = new Tween.Tween(dispatcher);
            _timelineTimeTween.FPS = TWEEN_FPS;
            _timelineTimeTween.TweenUpdateEvent += _timeTween_TweenUpdateEvent;
            _timelineTimeTween.TweenCompleteEvent += _timeTween_TweenCompleteEvent;

            _timelineSpanTween = new Tween.Tween(dispatcher);
            _timelineSpanTween.FPS = TWEEN_FPS;
            _timelineSpanTween.TweenUpdateEvent += _spanTween_TweenUpdateEvent;
            _timelineSpanTween.TweenCompleteEvent += _spanTween_TweenCompleteEvent;
        }

        /// <summary>
        /// Sets the pixel count to a new value and update corresponding timelinepixeltimes.
        /// </summary>
        /// <param name="pixelCount">Specified pixel count to set.</param>
        public void SetPixelCount(int pixelCount)
        {
            if (_pixelCount != pixelCount)
            {
                _pixelCount = pixelCount;
                if (UpdateTimelinePixelTimes() && TimelinePixelTimesChanged != null)
                    TimelinePixelTimesChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Gets the lower bound of the currently visible time interval based on <see cref="TimelineSpan"/> property.
        /// </summary>
        /// <returns>Lowest time provided by the <see cref="TimelineSpan "/>and <see cref="TimelineTime"/> properties.</returns>
        public DateTime GetTimelineMinTime()
        {
            // Half spans are truncated to whole ticks. If TimelineTime is within half a span of
            // DateTime.MinValue or MaxValue, the constructor throws ArgumentOutOfRangeException.
            return new DateTime(TimelineTime.Ticks - TimelineSpan.Ticks / 2,
                                           DateTimeKind.Utc);
        }
        /// <summary>
        /// Gets the upper bound of the currently visible time interval based on <see cref="TimelineSpan"/> property.
        /// </summary>
        /// <returns>Highest time provided by the <see cref="TimelineSpan "/>and <see cref="TimelineTime"/> properties.</returns>
        public DateTime GetTimelineMaxTime()
        {
            return new DateTime(TimelineTime.Ticks + TimelineSpan.Ticks / 2,
                                           DateTimeKind.Utc);
        }
        #region Tween functions

        /// <summary>
        /// Stop any times line tween and jump to the target timeline span or target timeline time.
        /// Target timeline span is <see cref="TargetTimelineSpan"/> and target time is <see cref="TargetTimelineTime"/>.
        /// </summary>
        public void StopTween()
        {
            // Stop any TimelineTime tween
            if (_timelineTimeTween.IsTweening)
            {
                _timelineTimeTween.Stop();
                // Jumping to the target makes a stopped tween end in the same state as a completed
                // one. TimelineTimeTweenComplete is not raised here by this class.
                TimelineTime = TargetTimelineTime;
            }
            // Stop any TimelineSpan tween
            if (_timelineSpanTween.IsTweening)
            {
                _timelineSpanTween.Stop();
                TimelineSpan = TargetTimelineSpan;
            }
        }

        /// <summary>
        /// Sets the time that will be in the middle of the timeline, <see cref="TimelineTime"/>.
        /// </summary>
        /// <param name="time">The time that is to be in the middle of the timeline.</param>
        /// <param name="animate">Use tween animation of <see cref="AnimationDuration"/> when changing <see cref="TimelineTime"/> if animate is true.</param>
        public void SetTimelineTime(DateTime time, bool animate)
        {
            SetTimelineTime(time, animate ? AnimationDuration : TimeSpan.Zero);
        }

        /// <summary>
        /// Sets the time that will be in the middle of the timeline, <see cref="TimelineTime"/>.
        /// </summary>
        /// <param name="time">The time that is to be in the middle of the timeline.</param>
        /// <param name="animationDuration">Use tween animation when changing <see cref="TimelineTime"/> if animationDuration is greater than <see cref="TimeSpan.Zero "/> and this will be the duration of the animation.</param>
        public void SetTimelineTime(DateTime time, TimeSpan animationDuration)
        {
            // Any running tween is stopped first, so its update handler cannot overwrite the new
            // value. An animated move starts from the current, possibly mid-tween, TimelineTime.
            _timelineTimeTween.Stop();

            // The target is set even when not animating, so TargetTimelineTime always holds the
            // latest requested time.
            TargetTimelineTime = time;
            if (animationDuration > TimeSpan.Zero)
            {
                _timelineTimeTween.Duration = animationDuration;
                // Ticks go through double. This loses sub-tick precision for tick values near 6e17
                // (about 64 ticks), so intermediate frames may be slightly off; the final value is
                // assigned directly from the end value.
                _timelineTimeTween.StartValues = new double[] { TimelineTime.Ticks };
                _timelineTimeTween.EndValues = new double[] { time.Ticks };
                _timelineTimeTween.Start();
            }
            else
                TimelineTime = time;
        }

        /// <summary>
        /// Sets the span of the timeline <see cref="TimelineSpan"/>.
        /// </summary>
        /// <param name="span">The new span for the timeline.</param>
        /// <param name="animate">Set true to use tween animation of <see cref="AnimationDuration"/> when changing <see cref="TimelineSpan"/>.</param>
        public void SetSpan(TimeSpan span, bool animate)
        {
            SetSpan(span, animate ? AnimationDuration : TimeSpan.Zero);
        }

        /// <summary>
        /// Sets the span of the timeline <see cref="TimelineSpan"/>.
        /// </summary>
        /// <param name="span">The new span for the timeline.</param>
        /// <param name="animationDuration">If greater than zero, the span is animated and this is the duration of the animation.</param>
        public void SetSpan(TimeSpan span, TimeSpan animationDuration)
        {
            _timelineSpanTween.Stop();

            TargetTimelineSpan = span;
            if (animationDuration > TimeSpan.Zero)
            {
                _timelineSpanTween.Duration = animationDuration;
                // The animation starts from the current span, which may itself be mid-tween, so a
                // chained zoom continues smoothly instead of jumping.
                _timelineSpanTween.StartValues = new double[] { TimelineSpan.Ticks };
                _timelineSpanTween.EndValues = new double[] { span.Ticks };
                _timelineSpanTween.Start();
            }
            else
                TimelineSpan = span;
        }
        #endregion

        #region Selection functions

        /// <summary>
        /// Makes sure the parameters are valid and fire events if something changed.
        /// </summary>
        /// <param name="fromTime">The proposed 'from' time</param>
        /// <param name="centerTime">The proposed center time</param>
        /// <param name="toTime">The proposed 'to' time</param>
        /// <param name="adjustToFromTimeIfNessesary">Sets true if the 'from'time should alter the other times.</param>
        /// <param name="adjustToCenterTimeIfNessesary">Sets true if the center time should alter the other times.</param>
        /// <param name="adjustToToTimeIfNessesary">Sets true if the 'to' time should alter the other times.</param>
        public void SetSelectionTimes(DateTime fromTime, DateTime centerTime, DateTime toTime,
            bool adjustToFromTimeIfNessesary, bool adjustToCenterTimeIfNessesary, bool adjustToToTimeIfNessesary)
        {
            // The three flags are checked in priority order and only the first true one applies;
            // the other times are pulled toward the time being kept. If all three are false, the
            // times are stored unchanged, even when out of order.
            if (adjustToFromTimeIfNessesary)
            {
                if (fromTime > centerTime)
                    centerTime = fromTime;

                if (fromTime > toTime)
                    toTime = fromTime;

                // This runs after toTime may have been raised to fromTime, so the centre is
                // clamped into [from, to], which keeps from <= center <= to.
                if (centerTime > toTime)
                    centerTime = toTime;
            }
            else if (adjustToCenterTimeIfNessesary)
            {
                // The centre is kept fixed and the ends are pushed outward to it. For example,
                // from=10:05, center=10:00, to=10:10 becomes from=10:00.
                if (fromTime > centerTime)
                    fromTime = centerTime;

                if (toTime < centerTime)
                    toTime = centerTime;
            }
            else if (adjustToToTimeIfNessesary)
            {
                if (toTime < centerTime)
                    centerTime = toTime;

                if (toTime < fromTime)
                    fromTime = toTime;

                // These steps mirror the from case: to is kept, and center ends up clamped into
                // [from, to].
                if (centerTime < fromTime)
                    centerTime = fromTime;
            }

            // All three values are stored before any change event is raised, so handlers see a
            // consistent selection.
            SetSelectionTimes(fromTime, centerTime, toTime);
        }
        #endregion

        #region Pixel mapping functions

        /// <summary>
        /// Gets the pixel offset from the most left pixel in TimeBar and TimelineRows. 
        /// </summary>
        /// <param name="time">The time to translate to pixel offset.</param>
        /// <returns>The offset position for the specified time. Zero if the pixel mapping is not available.</returns>
        public int GetPixelOffset(DateTime time)
        {
            // A zero first pixel time or interval means no pixel mapping yet (pixel count not set
            // or zero), so the method returns 0 rather than dividing by zero.
            if (_firstPixelTimeTicks == 0 || _pixelTimeIntervalTicks == 0)
                return 0;

            // The division truncates toward zero, so times before the first pixel within one
            // interval also map to 0, and times far outside the visible range can give offsets
            // beyond the int range, which wrap when cast.
            return (int)((time.Ticks - _firstPixelTimeTicks) / _pixelTimeIntervalTicks);
        }
        /// <summary>
        /// Gets the pixel time from pixel offset.
        /// </summary>
        /// <param name="pixelOffset">The pixel offset to translate to time.</param>
        /// <returns>Pixel time specified by <paramref name="pixelOffset"/></returns>
        public DateTime GetPixelTime(int pixelOffset)
        {
            // With no mapping there is no meaningful time, so DateTime.MinValue is the sentinel
            // that callers must check for.
            if (_firstPixelTimeTicks == 0 || _pixelTimeIntervalTicks == 0)
                return DateTime.MinValue;

            return new DateTime(_firstPixelTimeTicks + _pixelTimeIntervalTicks * (long)pixelOffset, DateTimeKind.Utc);
        }

        /// <summary>
        /// Gets the time included in one pixel.
        /// </summary>
        /// <returns>Ticksperpixel</returns>
        public long GetTicksPerPixel()
        {
            return _pixelTimeIntervalTicks;
        }

        #endregion

        #region Fit Timeline utility functions

        /// <summary>
        /// Fit the time and span to the <paramref name="minTime"/> and <paramref name="maxTime"/> using the <paramref name="timelineTime"/>, animated with <see cref="AnimationDuration"/> if <paramref name="animate"/> is true. The allowance for decrease and increase allows resets zoom to span defined by <paramref name="timelineSpans"/>.
        /// </summary>
        /// <param name="minTime">The minimal point of the time span fit.</param>
        /// <param name="timelineTime">The aimed value of new <see cref="TimelineTime"/> to fit.</param>
        /// <param name="maxTime">The maximal point of the time span fit.</param>
        /// <param name="allowSpanDecrease">True to allow the <see cref="TimelineSpan"/> to be decreased to the smallest span that fits.</param>
        /// <param name="allowSpanIncrease">True to allow update of <see cref="TimelineSpan"/> value if it is too small.</param>
        /// <param name="timelineSpans">Possible values of the time span supported by application.</param>
        /// <param name="animate">True, if animations are allowed.</param>
        public void FitTimeAndSpan(DateTime minTime, DateTime timelineTime, DateTime maxTime, bool allowSpanDecrease, bool allowSpanIncrease, IEnumerable<TimelineSpan> timelineSpans, bool animate)
        {
            FitTimeAndSpan(minTime, timelineTime, maxTime, allowSpanDecrease, allowSpanIncrease, timelineSpans, animate ? AnimationDuration : TimeSpan.Zero);
        }
        /// <summary>
        /// Fit the time and span to the <paramref name="minTime"/> and <paramref name="maxTime"/> using the <paramref name="timelineTime"/>, animated if <paramref name="animationDuration"/> is greater than zero. The allowance for decrease and increase allows resets zoom to span defined by <paramref name="timelineSpans"/>.
        /// </summary>
        /// <param name="minTime">The minimal point of the time span fit.</param>
        /// <param name="timelineTime">The aimed value of new <see cref="TimelineTime"/> to fit.</param>
        /// <param name="maxTime">The maximal point of the time span fit.</param>
        /// <param name="allowSpanDecrease">True to allow the <see cref="TimelineSpan"/> to be decreased to the smallest span that fits.</param>
        /// <param name="allowSpanIncrease">True to allow update of <see cref="TimelineSpan"/> value if it is too small.</param>
        /// <param name="timelineSpans">Possible values of the time span supported by application.</param>
        /// <param name="animationDuration">Animation duration used for changing time and span.</param>
        public void FitTimeAndSpan(DateTime minTime, DateTime timelineTime, DateTime maxTime, bool allowSpanDecrease, bool allowSpanIncrease, IEnumerable<TimelineSpan> timelineSpans, TimeSpan animationDuration)
        {
            // Get time span 
            TimeSpan consumedTimeSpan = new TimeSpan(Math.Max((timelineTime - minTime).Ticks, (maxTime - timelineTime).Ticks) * 2);
            // The required span is twice the larger distance from timelineTime to either bound,
            // plus a 20% margin. For example, bounds 10 min before and 30 min after give 60 min *
            // 1.2 = 72 min.
            consumedTimeSpan = TimeSpan.FromTicks((long)(consumedTimeSpan.Ticks * 1.2));

            // timelineSpans is expected to be sorted in ascending order. The largest span is the
            // fallback when none is big enough, and Last throws InvalidOperationException on an
            // empty sequence.
            TimeSpan sufficientSpan = timelineSpans.Last().TimeSpan;

            // Find the appropriate zoom value (iteratively go through the span values provided by application zoom values)
            foreach (TimelineSpan span in timelineSpans)
            {
                if (consumedTimeSpan <= span.TimeSpan)
                {
                    sufficientSpan = span.TimeSpan;
                    break;
                }
            }

            // Get new span
            TimeSpan newTimelineSpan = TimelineSpan;

            // The span only shrinks to the chosen preset when decreasing is allowed. It grows only
            // when the padded span exceeds the current one and increasing is allowed; otherwise
            // the current zoom is kept.
            if (sufficientSpan < TimelineSpan && allowSpanDecrease)
            {
                newTimelineSpan = sufficientSpan;
            }
            else if (consumedTimeSpan > TimelineSpan && allowSpanIncrease)
            {
                newTimelineSpan = sufficientSpan;
            }

            // Time and span are applied with the same duration, so both tweens run side by side.
            SetTimelineTime(timelineTime, animationDuration);
            SetSpan(newTimelineSpan, animationDuration);
        }
        /// <summary>
        /// Moves the timeline to the <see cref="SelectionFromTime"/> and, if needed, changes the timeline span so that the selected interval fits.
        /// </summary>
        /// <param name="timelineSpans">Sorted collection of TimeSpans that are supported, while shooting the span down, we need to zoom to predefined span.</param>
        /// <param name="decreaseTimelineSpan">If this property is true, timeline span will be decreased for a span defined within timelineSpans argument and so that it fits the selected interval.</param>
        /// <param name="animate">Whether to animate in the case of animation the timeline.</param>
        public void SelectionFitToTimeline(List<TimelineSpan> timelineSpans, bool decreaseTimelineSpan, bool animate)
        {
            if (SelectionState != SelectionState.NoSelection)
            {
                // The timeline is centred on the from time, so the selected interval lies to the
                // right of centre and must fit in half the span.
                SetTimelineTime(SelectionFromTime, animate);

                // Select appropriate Span
                TimeSpan selectionTimeSpan = SelectionToTime - SelectionFromTime;
                // The span only changes when the selection is longer than half the visible span,
                // unless decreaseTimelineSpan forces choosing the smallest preset that fits.
                if (selectionTimeSpan.Ticks > TimelineSpan.Ticks / 2 || decreaseTimelineSpan)
                {
                    TimelineSpan newSpan = timelineSpans.Last();

                    foreach (TimelineSpan span in timelineSpans)
                    {
                        // The first preset whose half covers the selection is chosen. For example,
                        // a 25 minute selection fits a 60 minute span but not a 30 minute span.
                        if (selectionTimeSpan.Ticks <= span.TimeSpan.Ticks / 2)
                        {
                            newSpan = span;
                            break;
                        }
                    }

                    SetSpan(newSpan.TimeSpan, animate);
                }
            }
        }
        #endregion


        #region private tween functions

        private void _spanTween_TweenUpdateEvent(object sender, TweenEventArgs e)
        {
            // Tween values are doubles in ticks, and each frame goes through the setter, so it
            // raises the span and pixel events.
            TimelineSpan = new TimeSpan((long)e.NewValues[0]);
        }

        private void _spanTween_TweenCompleteEvent(object sender, EventArgs e)
        {
            if (TimelineSpanTweenComplete != null)
                TimelineSpanTweenComplete(this, new EventArgs());
        }
        private void _timeTween_TweenUpdateEvent(object sender, TweenEventArgs e)
        {
            // Each frame goes through the TimelineTime setter, so it also moves BrowseTime when no
            // marker is active.
            TimelineTime = new DateTime((long)e.NewValues[0], DateTimeKind.Utc);
        }

        private void _timeTween_TweenCompleteEvent(object sender, EventArgs e)
        {
            if (TimelineTimeTweenComplete != null)
                TimelineTimeTweenComplete(this, new EventArgs());
        }
        #endregion

        #region private help functions
        private void SetSelectionTimes(DateTime fromTime, DateTime centerTime, DateTime toTime)
        {
            bool fromChanged = false;
            bool centerChanged = false;
            bool toChanged = false;

            if (_intervalSelectionFromTime != fromTime)
            {
                _intervalSelectionFromTime = fromTime;
                fromChanged = true;
            }

            if (_intervalSelectionCenterTime != centerTime)
            {
                _intervalSelectionCenterTime = centerTime;
                centerChanged = true;
            }

            if (_intervalSelectionToTime != toTime)
            {
                _intervalSelectionToTime = toTime;
                toChanged = true;
            }

            // Events are raised in from, center, to order. BrowseTime follows only the marker that
            // is active and only when that marker's time changed.
            if (fromChanged)
            {
                if (SelectionFromTimeChanged != null)
                    SelectionFromTimeChanged(this, new DateTimeEventArgs(_intervalSelectionFromTime));

                if (_intervalSelectionActiveMarker == SelectionMarker.From)
                    BrowseTime = _intervalSelectionFromTime;
            }

            if (centerChanged)
            {
                if (SelectionCenterTimeChanged != null)
                    SelectionCenterTimeChanged(this, new DateTimeEventArgs(_intervalSelectionCenterTime));

                if (_intervalSelectionActiveMarker == SelectionMarker.Center)
                    BrowseTime = _intervalSelectionCenterTime;
            }

            if (toChanged)
            {
                if (SelectionToTimeChanged != null)
                    SelectionToTimeChanged(this, new DateTimeEventArgs(_intervalSelectionToTime));

                if (_intervalSelectionActiveMarker == SelectionMarker.To)
                    BrowseTime = _intervalSelectionToTime;
            }
        }

        private bool UpdateTimelinePixelTimes()
        {
            long firstPixelTimeTicks, pixelTimeIntervalTicks;

            // If no pixels we have to disable pixel properties.
            if (_pixelCount <= 0)
            {
                firstPixelTimeTicks = 0;
                pixelTimeIntervalTicks = 0;
            }
            else
            {
                // Integer division drops the remainder, so the pixels may cover slightly less than
                // TimelineSpan. If the span is shorter in ticks than the pixel count, the interval
                // is 0, and the division on the next line throws DivideByZeroException.
                pixelTimeIntervalTicks = TimelineSpan.Ticks / _pixelCount;
                // The start of the visible range is rounded down to a whole multiple of the pixel
                // interval, so pixel boundaries stay on the same absolute times while TimelineTime
                // moves by less than one pixel. For example, with a one hour span over 1000 pixels
                // the interval is 36,000,000 ticks (3.6 s), and the first pixel time snaps to the
                // nearest earlier multiple of that.
                firstPixelTimeTicks = GetTimelineMinTime().Ticks / pixelTimeIntervalTicks * pixelTimeIntervalTicks;
            }

            // The method reports true only when the mapping really changes, so the setters and
            // SetPixelCount raise TimelinePixelTimesChanged only then. A TimelineTime move that
            // stays inside the same pixel bucket raises no pixel event.
            if (firstPixelTimeTicks != _firstPixelTimeTicks || pixelTimeIntervalTicks != _pixelTimeIntervalTicks)
            {
                _firstPixelTimeTicks = firstPixelTimeTicks;
                _pixelTimeIntervalTicks = pixelTimeIntervalTicks;
                return true;
            }
            return false;
        }

        #endregion
    }
}
