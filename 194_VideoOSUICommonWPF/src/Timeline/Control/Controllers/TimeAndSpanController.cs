/*
 * Keeps the state of a timeline view: its center time and visible span, the targets those two
 * animate toward, a browse time, and an interval selection of from, center and to times with an
 * active marker. The Set and Fit methods either write TimelineTime and TimelineSpan directly or
 * start a dispatcher-driven tween whose per-frame updates write them through the same private
 * setters. Each such write recomputes a pixel-to-time mapping from span, center and pixel count,
 * then raises change events. BrowseTime follows the timeline center when no marker is active, and
 * otherwise follows the active marker's selection time. Init must run before any member that
 * touches the tweens, since they are created there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;

using VideoOS.UI.Common.WPF.Tween;
using VideoOS.UI.Common.WPF.Timeline.Events;
using VideoOS.UI.Common.WPF.Timeline.Control.Data;

namespace VideoOS.UI.Common.WPF.Timeline.Control.Controllers
{
    /// <summary>
    /// All change events are raised synchronously from inside the setters, so handlers run before
    /// the triggering call returns and may see later steps of that call still pending.
    /// </summary>
    public class TimeAndSpanController
    {
        #region Constructor

        /// <summary>
        /// Starts centered on the current UTC time with a 60-minute span, no animation pending, and
        /// a selection of five minutes on each side of the center. Pixel count stays zero, so the
        /// mapping fields stay zero until SetPixelCount gets a positive value, and the tweens stay
        /// null until Init.
        /// </summary>
        public TimeAndSpanController()
        {
            _browseTime = DateTime.UtcNow;
            _timelineTime = _browseTime;
            _targetTimelineTime = _browseTime;
            _timelineSpan = TimeSpan.FromMinutes(60);
            _targetTimelineSpan = TimeSpan.FromMinutes(60);

            _intervalSelectionCenterTime = _timelineTime;
            _intervalSelectionFromTime = _timelineTime.AddMinutes(-5);
            _intervalSelectionToTime = _timelineTime.AddMinutes(5);
        }


        #endregion Constructor

        #region Private fields

        /// <summary>
        /// Frame rate given to both tweens; with the default 200 ms duration that is about 12
        /// update frames per animation.
        /// </summary>
        private const Int32 TWEEN_FPS = 60;

        //Interval selection properties
        private SelectionMode _intervalSelectionMode;
        private SelectionState _intervalSelectionState;
        /// <summary>
        /// None means BrowseTime tracks TimelineTime; From, Center or To makes it track the
        /// matching selection time.
        /// </summary>
        private SelectionMarker _intervalSelectionActiveMarker;
        /// <summary>
        /// The public SetSelectionTimes can keep from &lt;= center &lt;= to, but the private
        /// overload stores whatever it is given.
        /// </summary>
        private DateTime _intervalSelectionFromTime;
        private DateTime _intervalSelectionCenterTime;
        private DateTime _intervalSelectionToTime;

        private DateTime _browseTime;
        /// <summary>
        /// _timelineTime is the live, possibly mid-animation center, while _targetTimelineTime is
        /// where the latest SetTimelineTime call asked it to end up; the span pair below works the
        /// same way.
        /// </summary>
        private DateTime _timelineTime;

        private DateTime _targetTimelineTime;
        private TimeSpan _timelineSpan;
        private TimeSpan _targetTimelineSpan;

        private TimeSpan _animationDuration = TimeSpan.FromMilliseconds(200);

        /// <summary>
        /// Both tick fields at zero means no mapping exists (pixel count not positive);
        /// GetPixelOffset and GetPixelTime check for that.
        /// </summary>
        private Int32 _pixelCount = default;
        private long _firstPixelTimeTicks = default;
        private long _pixelTimeIntervalTicks = default;

        /// <summary>
        /// Created in Init and null before it.
        /// </summary>
        private Tween.Tween _timelineTimeTween = null;
        private Tween.Tween _timelineSpanTween = null;
        #endregion Private fields

        #region Events

        public event EventHandler SelectionModeChangedEvent = default;
        public event EventHandler SelectionStateChangedEvent = default;
        public event EventHandler<SelectionActiveMarkerChangeEventArgs> SelectionActiveMarkerChangingEvent = default;
        public event EventHandler<SelectionActiveMarkerChangeEventArgs> SelectionActiveMarkerChangedEvent = default;
        public event EventHandler<DateTimeEventArgs> SelectionFromTimeChanged = default;
        public event EventHandler<DateTimeEventArgs> SelectionCenterTimeChanged = default;
        public event EventHandler<DateTimeEventArgs> SelectionToTimeChanged = default;
        public event EventHandler<DateTimeEventArgs> BrowseTimeChanged = default;
        /// <summary>
        /// Raised on every tween frame as well as on direct sets, since the tween writes through
        /// the TimelineTime setter.
        /// </summary>
        public event EventHandler<DateTimeEventArgs> TimelineTimeChanged = default;
        public event EventHandler<DateTimeEventArgs> TargetTimelineTimeChanged = default;
        public event EventHandler<TimeSpanEventArgs> TimelineSpanChanged = default;
        public event EventHandler<TimeSpanEventArgs> TargetTimelineSpanChanged = default;

        /// <summary>
        /// Event that is fired when TimelineSpan tweening animation is complete
        /// </summary>
        public event EventHandler TimelineSpanTweenComplete = default;

        /// <summary>
        /// Event that is fired when TimelineTime tweening animation is complete
        /// </summary>
        public event EventHandler TimelineTimeTweenComplete = default;

        /// <summary>
        /// Event that is fired if TimelinePixelTimes is changed due to TimelineSpan,
        /// TimelineTime or PixelCount changes.
        /// </summary>
        public event EventHandler TimelinePixelTimesChanged = default;
        #endregion Events

        #region Properties
        /// <summary>
        /// Read-only outside the class; moved by the TimelineTime setter, the SelectionActiveMarker
        /// setter and selection time changes.
        /// </summary>
        public DateTime BrowseTime
        {
            get => _browseTime;
            private set
            {
                if (_browseTime != value)
                {
                    _browseTime = value;
                    BrowseTimeChanged?.Invoke(this, new DateTimeEventArgs(_browseTime));
                }
            }
        }

        public DateTime TimelineTime
        {
            get => _timelineTime;
            private set
            {
                if (_timelineTime != value)
                {
                    _timelineTime = value;

                    // Pixel times are recomputed before TimelineTimeChanged fires, so handlers
                    // calling GetPixelOffset or GetPixelTime already see the new mapping.
                    bool pixelTimesChanged = UpdateTimelinePixelTimes();

                    TimelineTimeChanged?.Invoke(this, new DateTimeEventArgs(_timelineTime));

                    if (pixelTimesChanged)
                        TimelinePixelTimesChanged?.Invoke(this, new EventArgs());

                    // Browse time follows the center only when no marker holds it; with the
                    // selection enabled and From active, panning leaves BrowseTime on
                    // SelectionFromTime.
                    if (SelectionState == SelectionState.Disabled
                        || SelectionActiveMarker == SelectionMarker.None)
                        BrowseTime = _timelineTime;
                }
            }
        }

        /// <summary>
        /// Set at the start of SetTimelineTime before any animation runs, so it reports the final
        /// destination while TimelineTime is still moving.
        /// </summary>
        public DateTime TargetTimelineTime
        {
            get => _targetTimelineTime;
            private set
            {
                if (_targetTimelineTime != value)
                {
                    _targetTimelineTime = value;
                    TargetTimelineTimeChanged?.Invoke(this, new DateTimeEventArgs(_targetTimelineTime));
                }
            }
        }

        public TimeSpan TimelineSpan
        {
            get => _timelineSpan;
            private set
            {
                if (_timelineSpan != value)
                {
                    _timelineSpan = value;

                    // Same order as the TimelineTime setter: mapping first, then
                    // TimelineSpanChanged, then TimelinePixelTimesChanged if the mapping moved.
                    // Unlike the time setter, a span change never touches BrowseTime.
                    bool pixelTimesChanged = UpdateTimelinePixelTimes();

                    TimelineSpanChanged?.Invoke(this, new TimeSpanEventArgs(_timelineSpan));

                    if (pixelTimesChanged)
                        TimelinePixelTimesChanged?.Invoke(this, new EventArgs());
                }
            }
        }

        public TimeSpan TargetTimelineSpan
        {
            get => _targetTimelineSpan;
            private set
            {
                if (_targetTimelineSpan != value)
                {
                    _targetTimelineSpan = value;
                    TargetTimelineSpanChanged?.Invoke(this, new TimeSpanEventArgs(_targetTimelineSpan));
                }
            }
        }

        /// <summary>
        /// Returns true if Span is being animated.
        /// </summary>
        public Boolean IsSpanTweening
        {
            // Requires Init to have created the tween; the same holds for IsTimeTweening.
            get => _timelineSpanTween.IsTweening;
        }

        /// <summary>
        /// Returns true if Time is being animated.
        /// </summary>
        public Boolean IsTimeTweening
        {
            get => _timelineTimeTween.IsTweening;
        }

        /// <summary>
        /// Read when one of the Boolean animate overloads is called and passed on as that
        /// animation's duration.
        /// </summary>
        public TimeSpan AnimationDuration
        {
            get => _animationDuration;
            set => _animationDuration = value;
        }

        public SelectionMode SelectionMode
        {
            get => _intervalSelectionMode;
            set
            {
                if (_intervalSelectionMode != value)
                {
                    _intervalSelectionMode = value;

                    // Center is a valid marker only in FromCenterTo mode, so switching to FromTo
                    // drops it; the marker events and any BrowseTime change fire before
                    // SelectionModeChangedEvent.
                    if (_intervalSelectionMode == SelectionMode.FromTo &&
                        SelectionActiveMarker == SelectionMarker.Center)
                        SelectionActiveMarker = SelectionMarker.None;

                    SelectionModeChangedEvent?.Invoke(this, new EventArgs());
                }
            }
        }

        public SelectionState SelectionState
        {
            get => _intervalSelectionState;
            set
            {
                if (_intervalSelectionState != value)
                {
                    _intervalSelectionState = value;
                    // Disabling clears the marker so BrowseTime snaps back to TimelineTime; the
                    // marker setter accepts None in any state.
                    if (_intervalSelectionState == SelectionState.Disabled)
                        SelectionActiveMarker = SelectionMarker.None;
                    SelectionStateChangedEvent?.Invoke(this, new EventArgs());
                }
            }
        }

        public SelectionMarker SelectionActiveMarker
        {
            get => _intervalSelectionActiveMarker;
            set
            {
                if (_intervalSelectionActiveMarker != value)
                {
                    // Rejected values return silently with no event: any real marker while
                    // disabled, and Center outside FromCenterTo mode.
                    if (value != SelectionMarker.None && SelectionState == SelectionState.Disabled)
                        return;

                    if (value == SelectionMarker.Center)
                        if (SelectionMode != SelectionMode.FromCenterTo)
                            return;

                    // The same args object goes to both Changing and Changed, carrying the new and
                    // the previous marker.
                    SelectionActiveMarkerChangeEventArgs args =
                                        new SelectionActiveMarkerChangeEventArgs(value,
                                                        _intervalSelectionActiveMarker);
                    SelectionActiveMarkerChangingEvent?.Invoke(this, args);

                    // BrowseTime moves before the field is assigned, so BrowseTimeChanged handlers
                    // still read the old SelectionActiveMarker; Changing handlers run before both.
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

                    _intervalSelectionActiveMarker = value;
                    SelectionActiveMarkerChangedEvent?.Invoke(this, args);
                }
            }
        }

        public DateTime SelectionFromTime
        {
            get => _intervalSelectionFromTime;
        }

        public DateTime SelectionCenterTime
        {
            get => _intervalSelectionCenterTime;
        }

        public DateTime SelectionToTime
        {
            get => _intervalSelectionToTime;
        }

        /// <summary>
        /// Default selection puts From at the center, Center span/8 after it and To span/4 after
        /// it; a 60-minute span centered at 12:00 gives 12:00, 12:07:30 and 12:15, all in the right
        /// half of the view.
        /// </summary>
        public DateTime DefaultSelectionFromTime
        {
            get => TimelineTime;
        }

        public DateTime DefaultSelectionCenterTime
        {
            get
            {
                DateTime defaultSelectionCenterTime = TimelineTime;
                return defaultSelectionCenterTime.AddTicks(TimelineSpan.Ticks / 8L);
            }
        }

        public DateTime DefaultSelectionToTime
        {
            get
            {
                DateTime selectionToTime = TimelineTime;
                return selectionToTime.AddTicks(TimelineSpan.Ticks / 4L);
            }
        }

        #endregion Properties

        #region Public methods

        /// <summary>
        /// Both tweens share the given dispatcher and frame rate; their update handlers write
        /// TimelineTime and TimelineSpan, and their complete handlers only relay the completion
        /// events.
        /// </summary>
        public void Init(Dispatcher dispatcher)
        {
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
        /// Only a changed count recomputes the mapping; a count of zero or less clears it, after
        /// which GetPixelOffset returns 0 and GetPixelTime returns DateTime.MinValue.
        /// </summary>
        public void SetPixelCount(Int32 pixelCount)
        {
            if (_pixelCount != pixelCount)
            {
                _pixelCount = pixelCount;
                if(UpdateTimelinePixelTimes())
                    TimelinePixelTimesChanged?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Half the span on each side of the center: 12:00 with a 60-minute span gives 11:30 here
        /// and 12:30 from GetTimelineMaxTime. The result is marked UTC whatever kind TimelineTime
        /// holds.
        /// </summary>
        public DateTime GetTimelineMinTime()
        {
            return new DateTime(TimelineTime.Ticks - TimelineSpan.Ticks / 2L, DateTimeKind.Utc);
        }

        public DateTime GetTimelineMaxTime()
        {
            return new DateTime(TimelineTime.Ticks + TimelineSpan.Ticks / 2L, DateTimeKind.Utc);
        }

        /// <summary>
        /// Ends each running animation by jumping straight to its target, raising the usual change
        /// events for the jump.
        /// </summary>
        public void StopTween()
        {
            if (_timelineTimeTween.IsTweening)
            {
                _timelineTimeTween.Stop();
                TimelineTime = TargetTimelineTime;
            }
            if (_timelineSpanTween.IsTweening)
            {
                _timelineSpanTween.Stop();
                TimelineSpan = TargetTimelineSpan;
            }
        }

        public void SetTimelineTime(DateTime time, Boolean animate)
        {
            SetTimelineTime(time, animate ? AnimationDuration : TimeSpan.Zero);
        }

        /// <summary>
        /// Changes the center time of the timeline with an animation.
        /// </summary>
        /// <param name="time"></param>
        /// <param name="animationDuration"></param>
        public void SetTimelineTime(DateTime time, TimeSpan animationDuration)
        {
            // Stopping first lets a new call take over from a running animation; the new tween
            // starts from wherever TimelineTime stopped, not from the old target.
            _timelineTimeTween.Stop();

            TargetTimelineTime = time;

            // A zero or negative duration sets the time at once, raising the change events
            // synchronously.
            if (animationDuration <= TimeSpan.Zero)
            {
                TimelineTime = time;
                return;
            }

            _timelineTimeTween.Duration = animationDuration;
            // The tween interpolates raw tick counts as doubles; each frame
            // _timeTween_TweenUpdateEvent turns the value back into a UTC DateTime.
            _timelineTimeTween.StartValues = new Double[] { TimelineTime.Ticks };
            _timelineTimeTween.EndValues = new Double[] { time.Ticks };
            _timelineTimeTween.Start();
        }

        public void SetSpan(TimeSpan span, Boolean animate)
        {
            SetSpan(span, animate ? AnimationDuration : TimeSpan.Zero);
        }

        public void SetSpan(TimeSpan span, TimeSpan animationDuration)
        {
            // Mirrors SetTimelineTime for the span: stop, record the target, then either assign at
            // once or tween the tick count from the current span.
            _timelineSpanTween.Stop();

            TargetTimelineSpan = span;

            if (animationDuration <= TimeSpan.Zero)
            {
                TimelineSpan = span;
                return;
            }

            _timelineSpanTween.Duration = animationDuration;
            _timelineSpanTween.StartValues = new Double[] { TimelineSpan.Ticks };
            _timelineSpanTween.EndValues = new Double[] { span.Ticks };
            _timelineSpanTween.Start();
        }

        /// <summary>
        /// Sets the fromTime, centerTime and toTime of the selection, without losing the order ( fromTime less or equals centerTime less or equals toTime).<br />
        /// If adjustToFromTimeIfNessesary = true the fromTime gets the first priority.<br />
        /// If adjustToFromTimeIfNessesary = false and adjustToCenterTimeIfNessesary = true the centerTime gets the second priority.<br />
        /// If adjustToFromTimeIfNessesary = false and adjustToCenterTimeIfNessesary = false then toTime gets the last priority.
        /// </summary>
        /// <param name="fromTime"></param>
        /// <param name="centerTime"></param>
        /// <param name="toTime"></param>
        /// <param name="adjustToFromTimeIfNessesary"></param>
        /// <param name="adjustToCenterTimeIfNessesary"></param>
        /// <param name="adjustToToTimeIfNessesary"></param>
        public void SetSelectionTimes(DateTime fromTime,
                                         DateTime centerTime,
                                         DateTime toTime,
                                         Boolean adjustToFromTimeIfNessesary,
                                         Boolean adjustToCenterTimeIfNessesary,
                                         Boolean adjustToToTimeIfNessesary)
        {
            // Only the first true flag applies. With adjustFrom, from 10:10, center 10:05, to
            // 10:20 gives center 10:10; from 10:30 with to 10:20 pulls both to and center to
            // 10:30. With all flags false the times are stored as given.
            if (adjustToFromTimeIfNessesary)
            {
                if (fromTime > centerTime)
                    centerTime = fromTime;
                if (fromTime > toTime)
                    toTime = fromTime;

                if (centerTime > toTime)
                    centerTime = toTime;
            }
            else if (adjustToCenterTimeIfNessesary)
            {
                // Center stays fixed and the ends are pulled to it: from 10:10 with center 10:05
                // gives from 10:05.
                if (fromTime > centerTime)
                    fromTime = centerTime;
                if (toTime < centerTime)
                    toTime = centerTime;
            }
            else if (adjustToToTimeIfNessesary)
            {
                // To stays fixed; center and from are pulled back to it, then center is raised to
                // from if it fell below, keeping from <= center <= to.
                if (toTime < centerTime)
                    centerTime = toTime;
                if (toTime < fromTime)
                    fromTime = toTime;

                if (centerTime < fromTime)
                    centerTime = fromTime;
            }

            SetSelectionTimes(fromTime, centerTime, toTime);

        }

        /// <summary>
        /// Counts whole intervals from the first pixel's time, truncating toward zero: with
        /// 3.6-second pixels, 9 s after the first pixel gives 2. The result is not clamped to the
        /// pixel count, and times before the first pixel give zero or negative offsets.
        /// </summary>
        public int GetPixelOffset(DateTime time)
        {
            if (_firstPixelTimeTicks == 0 || _pixelTimeIntervalTicks == 0)
                return 0;
            return (int)((time.Ticks - _firstPixelTimeTicks) / _pixelTimeIntervalTicks);
        }

        /// <summary>
        /// Inverse of GetPixelOffset, giving the left edge of that pixel: with 3.6-second pixels,
        /// offset 2 is the first pixel time plus 7.2 s.
        /// </summary>
        public DateTime GetPixelTime(int pixelOffset)
        {
            if (_firstPixelTimeTicks == 0 || _pixelTimeIntervalTicks == 0)
                return DateTime.MinValue;

            return new DateTime(_firstPixelTimeTicks + _pixelTimeIntervalTicks * pixelOffset, DateTimeKind.Utc);
        }

        /// <summary>
        /// Zero while no mapping exists.
        /// </summary>
        public long GetTicksPerPixel()
        {
            return _pixelTimeIntervalTicks;
        }

        /// <summary>
        /// Fits TimeLine time and timeline span to the input parameteres
        /// </summary>
        /// <param name="minTime"></param>
        /// <param name="timelineTime"></param>
        /// <param name="maxTime"></param>
        /// <param name="allowSpanDecrease"></param>
        /// <param name="allowSpanIncrease"></param>
        /// <param name="timelineSpans"></param>
        /// <param name="animate"></param>
        public void FitTimeAndSpan(DateTime minTime,
                                         DateTime timelineTime,
                                         DateTime maxTime,
                                         Boolean allowSpanDecrease,
                                         Boolean allowSpanIncrease,
                                         IEnumerable<TimelineSpan> timelineSpans,
                                         Boolean animate)
        {
            FitTimeAndSpan(minTime,
                                    timelineTime,
                                    maxTime,
                                    allowSpanDecrease,
                                    allowSpanIncrease,
                                    timelineSpans,
                                    animate ? AnimationDuration : TimeSpan.Zero);
        }


        /// <summary>
        /// Fits the TimeLine time and timeline span to the input parameteres
        /// </summary>
        /// <param name="minTime"></param>
        /// <param name="timelineTime"></param>
        /// <param name="maxTime"></param>
        /// <param name="allowSpanDecrease"></param>
        /// <param name="allowSpanIncrease"></param>
        /// <param name="timelineSpans"></param>
        /// <param name="animationDuration"></param>
        public void FitTimeAndSpan(DateTime minTime,
                                         DateTime timelineTime,
                                         DateTime maxTime,
                                         Boolean allowSpanDecrease,
                                         Boolean allowSpanIncrease,
                                         IEnumerable<TimelineSpan> timelineSpans,
                                         TimeSpan animationDuration)
        {
            // The needed span is twice the larger distance from the center to either bound, plus
            // 20 %: center 12:00, min 11:50 and max 12:20 give 2 × 20 min × 1.2 = 48 minutes.
            TimeSpan dimesionTimeSpan = new TimeSpan(Math.Max((timelineTime - minTime).Ticks,
                                                                (maxTime - timelineTime).Ticks) * 2);
            dimesionTimeSpan = TimeSpan.FromTicks((Int64)(dimesionTimeSpan.Ticks * 1.2));

            // Picks the first span in enumeration order that is at least that size, falling back
            // to the last: with 30 min, 1 h and 2 h listed, 48 minutes picks 1 h. Last() throws on
            // an empty sequence, so the list needs entries.
            TimeSpan newTargetTimelineSpan = timelineSpans.Last().TimeSpan;
            foreach (TimelineSpan sg in timelineSpans)
            {
                if (dimesionTimeSpan <= sg.TimeSpan)
                {
                    newTargetTimelineSpan = sg.TimeSpan;
                    break;
                }
            }

            // The current span is kept unless a permitted change applies: a 2 h span shrinks to 1
            // h only with allowSpanDecrease, and a 30 min span grows to 1 h only with
            // allowSpanIncrease, since 48 minutes exceeds it.
            TimeSpan spanToUse = TimelineSpan;
            if (newTargetTimelineSpan < TimelineSpan && allowSpanDecrease)
            {
                spanToUse = newTargetTimelineSpan;
            }
            else if (dimesionTimeSpan > TimelineSpan && allowSpanIncrease)
            {
                spanToUse = newTargetTimelineSpan;
            }

            // Time and span animate over the same duration as two independent tweens.
            SetTimelineTime(timelineTime, animationDuration);
            SetSpan(spanToUse, animationDuration);
        }

        /// <summary>
        /// Changes the Selection (fromTime, centerTime(only if SelectionMode = FromCenterTo) and toTime) and animates the TimelineTime(To the FromTime) and TimelineSpan(To twice the selection time span (toTime -FromTime)<br />
        /// if the selection is in the interval 0 to half the TimelineSpan or decreaseTimelineSpan=true)
        /// </summary>
        /// <param name="timelineSpans"></param>
        /// <param name="decreaseTimelineSpan"></param>
        /// <param name="animate"></param>
        public void SelectionFitToTimeline(List<TimelineSpan> timelineSpans, Boolean decreaseTimelineSpan, Boolean animate)
        {
            // Does nothing while the selection is disabled. The timeline is centered on
            // SelectionFromTime, so the selection shows in the right half of the view only, which
            // is why spans are compared against twice its length.
            if (SelectionState != SelectionState.Disabled)
            {
                SetTimelineTime(SelectionFromTime, animate);

                TimeSpan selectionSpan = SelectionToTime - SelectionFromTime;
                // The span is replaced when the selection no longer fits in that half, or when
                // decreaseTimelineSpan asks for the tightest fit: a 20-minute selection with 30
                // min, 1 h and 2 h spans picks 1 h, the first whose half holds it.
                if (selectionSpan.Ticks > TimelineSpan.Ticks / 2L || decreaseTimelineSpan)
                {
                    TimelineSpan sgToUse = timelineSpans.Last();
                    foreach (TimelineSpan sg in timelineSpans)
                    {
                        if (selectionSpan.Ticks <= sg.TimeSpan.Ticks / 2)
                        {
                            sgToUse = sg;
                            break;
                        }
                    }

                    SetSpan(sgToUse.TimeSpan, animate);
                }
            }
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Each frame writes through the property setter, so the pixel mapping and change events
        /// update on every frame.
        /// </summary>
        private void _spanTween_TweenUpdateEvent(object sender, TweenEventArgs e)
        {
            TimelineSpan = new TimeSpan((long)e.NewValues[0]);
        }

        private void _spanTween_TweenCompleteEvent(object sender, EventArgs e)
        {
            TimelineSpanTweenComplete?.Invoke(this, new EventArgs());
        }

        private void _timeTween_TweenUpdateEvent(object sender, TweenEventArgs e)
        {
            // Tweened ticks are cast back to long and tagged UTC, matching GetTimelineMinTime and
            // GetPixelTime; through the setter BrowseTime also follows each frame when no marker
            // is active.
            TimelineTime = new DateTime((Int64)e.NewValues[0], DateTimeKind.Utc);
        }

        private void _timeTween_TweenCompleteEvent(object sender, EventArgs e)
        {
            TimelineTimeTweenComplete?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Stores all three times before raising any event, so a SelectionFromTimeChanged handler
        /// already sees the new center and to times. Events then fire in From, Center, To order,
        /// each followed by a BrowseTime move if that marker is active. No ordering between the
        /// times is checked here.
        /// </summary>
        private void SetSelectionTimes(DateTime fromTime, DateTime centerTime, DateTime toTime)
        {
            Boolean changedFromTime = false;
            Boolean changedCenterTime = false;
            Boolean changedToTime = false;

            if (_intervalSelectionFromTime != fromTime)
            {
                _intervalSelectionFromTime = fromTime;
                changedFromTime = true;
            }

            if (_intervalSelectionCenterTime != centerTime)
            {
                _intervalSelectionCenterTime = centerTime;
                changedCenterTime = true;
            }

            if (_intervalSelectionToTime != toTime)
            {
                _intervalSelectionToTime = toTime;
                changedToTime = true;
            }

            if (changedFromTime)
            {
                SelectionFromTimeChanged?.Invoke(this, new DateTimeEventArgs(_intervalSelectionFromTime));
                if (_intervalSelectionActiveMarker == SelectionMarker.From)
                    BrowseTime = _intervalSelectionFromTime;
            }

            if (changedCenterTime)
            {
                SelectionCenterTimeChanged?.Invoke(this, new DateTimeEventArgs(_intervalSelectionCenterTime));
                if (_intervalSelectionActiveMarker == SelectionMarker.Center)
                    BrowseTime = _intervalSelectionCenterTime;
            }

            if (changedToTime)
            {
                SelectionToTimeChanged?.Invoke(this, new DateTimeEventArgs(_intervalSelectionToTime));
                if (_intervalSelectionActiveMarker == SelectionMarker.To)
                    BrowseTime = _intervalSelectionToTime;
            }
        }

        /// <summary>
        /// Updates first and last pixel time + time per pixel if TimelineSpan, TimelineTime or PixelCount has changed
        /// </summary>
        /// <returns>
        /// Returns true if any of the time variables changed, else false
        /// </returns>
        private Boolean UpdateTimelinePixelTimes()
        {
            long newFirstPixelTimeTicks;
            long newPixelTimeIntervalTicks;
            // A pixel count of zero or less yields the all-zero mapping that the pixel lookup
            // methods treat as unset.
            if (_pixelCount <= 0)
            {
                newFirstPixelTimeTicks = 0;
                newPixelTimeIntervalTicks = 0;
            }
            else
            {
                // A 60-minute span (36,000,000,000 ticks) over 1,000 pixels gives 36,000,000
                // ticks, or 3.6 s, per pixel; integer division drops any remainder.
                newPixelTimeIntervalTicks = TimelineSpan.Ticks / _pixelCount; // time per pixel
                // The left edge is rounded down to a whole multiple of the interval, so pixel
                // boundaries stay on a fixed grid while panning, and the mapping changes only when
                // the center crosses a grid step rather than on every sub-pixel move.
                newFirstPixelTimeTicks = GetTimelineMinTime().Ticks / newPixelTimeIntervalTicks * newPixelTimeIntervalTicks;
            }

            // Reports a change only when a value differs; callers use the result to decide whether
            // to raise TimelinePixelTimesChanged.
            if (newFirstPixelTimeTicks != _firstPixelTimeTicks || newPixelTimeIntervalTicks != _pixelTimeIntervalTicks)
            {
                _firstPixelTimeTicks = newFirstPixelTimeTicks;
                _pixelTimeIntervalTicks = newPixelTimeIntervalTicks;
                return true;
            }
            return false;
        }

        #endregion Private methods
    }
}
