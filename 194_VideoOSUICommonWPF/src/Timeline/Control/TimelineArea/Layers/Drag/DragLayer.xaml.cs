/*
 * Turns mouse drags on a timeline rectangle into timeline-time changes and continues fast drags as
 * a decelerating "throw". A left press starts a drag, or jumps to the clicked time on a double
 * click. Each move sets TimelineTime from the drag start's time plus the pixel offset, snapping
 * near selection markers. On release, two pointer samples taken during the move give a speed, and
 * StartScroll runs a tween on log10 of that speed. Each tween update advances the time until the
 * speed decays to 5. A new press or StopThrow halts the throw.
 */
using System;
using System.Windows;
using System.Windows.Input;
using VideoOS.Platform.Client;
using VideoOS.UI.Common.WPF.Timeline.Cache;
using VideoOS.UI.Common.WPF.Timeline.Control.Controllers;
using VideoOS.UI.Common.WPF.Tween;

namespace VideoOS.UI.Common.WPF.Timeline.Control.TimelineArea.Layers.Drag
{
    /// <summary>
    /// Interaction logic for DragLayer.xaml
    /// </summary>
    public partial class DragLayer : LayerBase
    {
        /// <summary>
        /// Frame rate used three ways: as the tween's FPS, in the throw-duration formula and in the
        /// minimum-interval check in the tween update.
        /// </summary>
        private const int _scrollFPS = 60;
        /// <summary>
        /// Per-frame speed multiplier assumed when StartScroll computes how long the throw lasts.
        /// </summary>
        private const double _throwingScrollDeaccellerationFactor = 0.99;

        /// <summary>
        /// Read from Ctrl at drag start and re-checked on every move; it divides the drag offset by
        /// 10 and blocks a throw on release.
        /// </summary>
        private bool _precisionDrag = false;
        #region Internal classes
        /// <summary>
        /// One pointer sample, an X position and a UTC time; the two kept samples give the release
        /// speed.
        /// </summary>
        class DragMouseMoveInfo
        {
            public DateTime Time {get; set;}
            public double Position { get; set; }
        }
        #endregion

        /// <summary>
        /// New is the latest sample and Old the one before it; Old stays null until the pointer has
        /// moved far enough and long enough, and a throw needs both.
        /// </summary>
        private DragMouseMoveInfo _dragMouseMoveInfoNew, _dragMouseMoveInfoOld;
        /// <summary>
        /// Time of the latest move; release only throws if it came within 50 ms of this.
        /// </summary>
        private DateTime _dragLastMouseMoveTime;

        /// <summary>
        /// temporary variables to keep track of scroll speed - to implement throwing state
        /// </summary>
        private double _scrollSpeed;
        /// <summary>
        /// Tween whose single value is log10 of the throw speed; its updates drive the timeline
        /// during a throw.
        /// </summary>
        private VideoOS.UI.Common.WPF.Tween.Tween _scrollTween;
        /// <summary>
        /// Time of the previous tween update; the elapsed time scales each step.
        /// </summary>
        private DateTime _lastTweenTime;

        public DragLayer()
        {
            InitializeComponent();
            _scrollTween = new VideoOS.UI.Common.WPF.Tween.Tween(this.Dispatcher);
            _scrollTween.TweenUpdateEvent += new VideoOS.UI.Common.WPF.Tween.Tween.TweenUpdateEventHandler(_scrollTween_TweenUpdateEvent);
            _scrollTween.FPS = _scrollFPS;
        }

        public override void Init(TimeAndSpanController timeAndSpanController, AppearanceAndBehaviourController appearanceAndBehaviourController, ITimelineSequenceCache timelineCache)
        {
            base.Init(timeAndSpanController, appearanceAndBehaviourController, timelineCache);
        }

        #region Public API
        public event EventHandler IsUserDraggingChangedEvent;
        private void FireIsUserDraggingChangedEvent()
        {
            if (IsUserDraggingChangedEvent != null)
                IsUserDraggingChangedEvent(this, new EventArgs());
        }

        /// <summary>
        /// The setter raises IsUserDraggingChangedEvent only when the value really changes.
        /// </summary>
        private bool __isUserDragging = false;
        public bool IsUserDragging
        {
            get
            {
                return __isUserDragging;
            }
            private set
            {
                if (value != __isUserDragging)
                {
                    __isUserDragging = value;

                    FireIsUserDraggingChangedEvent();
                }
            }
        }

        /// <summary>
        /// NaN means no drag is in progress; MouseMove ignores the pointer while it is NaN.
        /// </summary>
        private double _dragStartMousePosition = Double.NaN;
        private DateTime _dragStartTimelineTime = DateTime.MinValue;

        public void StopThrow()
        {
            StopScroll();
        }
        #endregion

        /// <summary>
        /// Simulate a left mouse down event
        /// </summary>
        /// <param name="e"></param>
        public void SimulateLeftMouseDown(MouseButtonEventArgs e)
        {
            // Passes a null sender; the handler never reads it.
            _dragRectangle_MouseLeftButtonDown (null, e);
        }

        private void _dragRectangle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //disable throwing
            StopScroll();

            //handle double click to change playback state
            if (e.ClickCount == 2)
            {
                // Time under the pointer is the visible minimum time plus X times ticks per pixel,
                // e.g. X = 200 at 10,000,000 ticks/pixel is 200 s after the minimum.
                DateTime clickedTimelineTime = TimeAndSpanController.GetTimelineMinTime().AddTicks((long)(e.GetPosition(_dragRectangle).X * TimeAndSpanController.GetTicksPerPixel()));

                //stop playback and move to the clicked time
                AppearanceAndBehaviourController.PlaybackState = PlaybackState.Stopped;

                TimeAndSpanController.SetTimelineTime(clickedTimelineTime, true);
                // Returning here starts no drag: the start position stays NaN and the mouse is not
                // captured.
                return;
            }

            _dragStartMousePosition = e.GetPosition(_dragRectangle).X;
            _dragStartTimelineTime = TimeAndSpanController.TimelineTime;

            //initialize for mouse move info
            _dragMouseMoveInfoNew = new DragMouseMoveInfo() { Position = _dragStartMousePosition, Time = DateTime.UtcNow };
            _dragMouseMoveInfoOld = null;

            IsUserDragging = true;
            _precisionDrag = (Keyboard.Modifiers & ModifierKeys.Control) > 0;

            // Capturing keeps moves and the release flowing to this rectangle even when the
            // pointer leaves it.
            _dragRectangle.CaptureMouse();
        }

        private void _dragRectangle_MouseMove(object sender, MouseEventArgs e)
        {
            if (!Double.IsNaN(_dragStartMousePosition))
            {
                double dragNewMousePosition = e.GetPosition(_dragRectangle).X;                

                // When Ctrl is pressed or released mid-drag, the start point is rebased to the
                // current pointer and time, so the change of scale does not make the timeline
                // jump.
                if (_precisionDrag != (Keyboard.Modifiers & ModifierKeys.Control) > 0)
                {
                    _precisionDrag = (Keyboard.Modifiers & ModifierKeys.Control) > 0;

                    _dragStartMousePosition = dragNewMousePosition;
                    _dragStartTimelineTime = TimeAndSpanController.TimelineTime;

                    //initialize for mouse move info
                    _dragMouseMoveInfoNew = new DragMouseMoveInfo() { Position = _dragStartMousePosition, Time = DateTime.UtcNow };
                    _dragMouseMoveInfoOld = null;
                }

                double positionChange = dragNewMousePosition - _dragStartMousePosition;
                _dragLastMouseMoveTime = System.DateTime.UtcNow;

                //store mouse move history
                if(Math.Abs(_dragMouseMoveInfoNew.Position - dragNewMousePosition) >= 50)
                {
                    if((new TimeSpan(DateTime.UtcNow.Ticks - _dragMouseMoveInfoNew.Time.Ticks)).TotalMilliseconds >= 100d)
                    {
                        _dragMouseMoveInfoOld = _dragMouseMoveInfoNew;
                        _dragMouseMoveInfoNew = new DragMouseMoveInfo() { Position = dragNewMousePosition, Time = DateTime.UtcNow };
                    }
                }

                // Negative sign: dragging right moves time earlier. E.g. 30 px right at 1000
                // ticks/pixel gives -30000 ticks, or -3000 in precision mode.
                long offset = (long)(-TimeAndSpanController.GetTicksPerPixel() * positionChange);
                if(_precisionDrag)
                    offset /= 10;

                DateTime newFocusTime = _dragStartTimelineTime.AddTicks(offset);

                //selection mode - snapping to resize markers
                if (TimeAndSpanController.SelectionState != SelectionState.Disabled)
                {
                    if (Math.Abs(newFocusTime.Ticks - TimeAndSpanController.SelectionFromTime.Ticks) < TimeAndSpanController.GetTicksPerPixel() * 10)
                        newFocusTime = TimeAndSpanController.SelectionFromTime;
                    else
                    {
                        if (TimeAndSpanController.SelectionMode == SelectionMode.FromCenterTo)
                        {
                            if (Math.Abs(newFocusTime.Ticks - TimeAndSpanController.SelectionCenterTime.Ticks) < TimeAndSpanController.GetTicksPerPixel() * 10)
                                newFocusTime = TimeAndSpanController.SelectionCenterTime;
                            else
                                if (Math.Abs(newFocusTime.Ticks - TimeAndSpanController.SelectionToTime.Ticks) < TimeAndSpanController.GetTicksPerPixel() * 10)
                                newFocusTime = TimeAndSpanController.SelectionToTime;
                        }
                        else
                            if (Math.Abs(newFocusTime.Ticks - TimeAndSpanController.SelectionToTime.Ticks) < TimeAndSpanController.GetTicksPerPixel() * 10)
                            newFocusTime = TimeAndSpanController.SelectionToTime;
                    }

                }

                TimeAndSpanController.SetTimelineTime(newFocusTime, false);
            }
        }

        private void _dragRectangle_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _dragStartMousePosition = Double.NaN;
            _dragStartTimelineTime = DateTime.MinValue;

            //apply deacceleration - only if fast mouse mouve
            if (_dragMouseMoveInfoNew != null && _dragMouseMoveInfoOld != null && !_precisionDrag)
            {
                //only if mouse up after some mouse move
                if ((new TimeSpan(DateTime.UtcNow.Ticks - _dragLastMouseMoveTime.Ticks)).TotalMilliseconds < 50d)
                {
                    double moveDistance = _dragMouseMoveInfoNew.Position - _dragMouseMoveInfoOld.Position;
                    double moveTime = new TimeSpan(_dragMouseMoveInfoNew.Time.Ticks - _dragMouseMoveInfoOld.Time.Ticks).TotalSeconds;

                    // E.g. 400 px covered between samples in 0.25 s gives 1600 px/s.
                    double speed = moveDistance/moveTime; //pixels per second

                    // The sign is flipped and the value scaled down: 1600 px/s becomes -0.5.
                    StartScroll(-(speed/20/160), _throwingScrollDeaccellerationFactor);
                }

            }

            IsUserDragging = false;
            _dragRectangle.ReleaseMouseCapture();
        }

        /// <summary>
        /// Function that calculates and starts throwing as a result of 
        /// </summary>
        /// <param name="speed"></param>
        private void StartScroll(double speed, double deaccellerationFactor)
        {
            // A zero speed would make log10 infinite below, so it only stops any running throw.
            if (speed == 0)
            {
                StopScroll();
                return;
            }
                
            // E.g. -0.5 becomes -50; only the sign and magnitude are used from here on.
            _scrollSpeed = speed*100;

            //start tween
            _scrollTween.StartValues = new double[] { Math.Log10(Math.Abs(_scrollSpeed)) };
            _scrollTween.EndValues = new double[] { Math.Log10(5) };
            // Frames needed to decay from |speed| to 5 at the factor per frame, in milliseconds at
            // the FPS. For 50: 1000·(0.699-1.699)/(60·log10 0.99 ≈ -0.2619) ≈ 3818 ms.
            _scrollTween.Duration = TimeSpan.FromMilliseconds(1000*(Math.Log10(5) - Math.Log10(Math.Abs(_scrollSpeed))) / (_scrollFPS * Math.Log10(deaccellerationFactor)));

            _lastTweenTime = DateTime.UtcNow;

            _scrollTween.Start();
        }

        void _scrollTween_TweenUpdateEvent(object sender, TweenEventArgs e)
        {
            // Elapsed milliseconds since the previous update; the stamp is reset before the early
            // returns below.
            double timeFactor = (DateTime.UtcNow - _lastTweenTime).TotalMilliseconds;
            _lastTweenTime = DateTime.UtcNow;

            if (Double.IsInfinity(e.NewValues[0]))
                return;

            // Skips updates that arrive under 800/60 ≈ 13.3 ms after the previous one.
            if (timeFactor * _scrollFPS <= 800)
                return;

            double newSpeed = Math.Pow(10, (double)e.NewValues[0]);

            // Direction comes only from the stored speed's sign. E.g. speed -50, value 50, 16 ms
            // gives 16 px, then -16 pixels' worth of ticks: time keeps moving earlier, as the
            // rightward drag did.
            double movedPixels = (-Math.Sign(_scrollSpeed) * timeFactor * newSpeed) / 50d; //pixels

            long offset = (long)(-TimeAndSpanController.GetTicksPerPixel() * movedPixels);

            TimeAndSpanController.SetTimelineTime(TimeAndSpanController.TimelineTime.AddTicks(offset), false);

        }

        private void StopScroll()
        {
            _scrollTween.Stop();
            // Zeroing the speed marks that no throw is running.
            _scrollSpeed = 0;
        }
    }
}
