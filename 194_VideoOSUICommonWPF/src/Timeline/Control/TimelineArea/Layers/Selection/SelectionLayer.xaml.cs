/*
 * Shows the selection on the timeline: the from, center and to markers, the lines above and below
 * the selected range, an info box with start, end and duration, and buttons that stand in for
 * markers lying off either edge of the view. Init subscribes to the controllers and the theme
 * manager, and Close removes the same handlers. Each reported selection or zoom change runs
 * Update, which turns the controller's selection times into pixel offsets and moves and shows
 * every element from them. Dragging a marker goes from a left-button press (capture and active
 * marker), through mouse moves (pixel to time, snap to the timeline time, keep the marker order)
 * to the button release. While the dragged marker sits near an edge, a DispatcherTimer scrolls the
 * timeline every 20 ms and keeps the dragged marker at the same screen x, so the selection grows
 * past the visible range.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using VideoOS.Platform.Client;
using VideoOS.Platform.UI;
using VideoOS.UI.Common.WPF.Timeline.Cache;
using VideoOS.UI.Common.WPF.Timeline.Control.Controllers;
using VideoOS.UI.Common.WPF.Timeline.Events;
using VideoOS.Utilities.DateTimeHelper;
using SelectionMarkerType = VideoOS.UI.Common.WPF.Timeline.SelectionMarker;

namespace VideoOS.UI.Common.WPF.Timeline.Control.TimelineArea.Layers.Selection
{
    /// <summary>
    /// Layer displaying user selection markers.
    /// </summary>
    public partial class SelectionLayer : LayerBase
    {
        #region Private fields

        /// <summary>
        /// Width of outer marker scroll area, markers will be changed while mouse is in scroll area.
        /// </summary>
        private static readonly int MARKER_SCROLL_AREA_WIDTH = 60;

        /// <summary>
        /// Margin in pixels where markers will snap to one another.
        /// </summary>
        private static readonly int MARKER_MIN_MARGIN = 10;

        /// <summary>
        /// Margin in pixels where markers will snap to timeline.
        /// </summary>
        private static readonly int MARKER_SNAP_MARGIN = 10;

        /// <summary>
        /// Dragged selection marker.
        /// </summary>
        private SelectionMarker _draggedSelectionMarker = null;

        /// <summary>
        /// Timer ticking while a marker is in an outer marker scroll area. Timeline is then moved.
        /// </summary>
        private DispatcherTimer _timelineMoveTimer;

        /// <summary>
        /// X coordinate for marker mouse left button down event.
        /// </summary>
        private double _selectionMarkerMouseLeftButtonDownPosition = -1;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionLayer"/> class.
        /// </summary>
        public SelectionLayer()
        {
            // Creates the named XAML elements (markers, lines, info box, out-of-scope buttons and
            // canvas) that every other method uses.
            this.InitializeComponent();

            // The timer is created stopped. Only StartTimelineMoveTimer starts it, and it stores
            // the per-tick step in Tag first, so the Tick handler's cast of Tag to long always
            // finds a value.
            _timelineMoveTimer = new DispatcherTimer();
            // 20 ms per tick, about 50 timeline moves a second, each of the step in Tag.
            _timelineMoveTimer.Interval = TimeSpan.FromMilliseconds(20);
            _timelineMoveTimer.Tick += _timelineMoveTimer_Tick;
        }

        #endregion

        #region Public events

        /// <summary>
        /// Selection from marker was right clicked.
        /// </summary>
        public event EventHandler<EventArgs> SelectionFromMarkerRightClicked;

        /// <summary>
        /// Selection center marker was right clicked.
        /// </summary>
        public event EventHandler<EventArgs> SelectionCenterMarkerRightClicked;

        /// <summary>
        /// Selection to marker was right clicked.
        /// </summary>
        public event EventHandler<EventArgs> SelectionToMarkerRightClicked;

        /// <summary>
        /// A selection out-of-scope marker was clicked. View was adjusted to make the marker visible.
        /// </summary>
        public event EventHandler<EventArgs> SelectionOutOfScopeMarkerClicked;

        #endregion

        #region Public methods

        /// <inheritdoc/>
        public override void Init(TimeAndSpanController timeAndSpanController, AppearanceAndBehaviourController appearanceAndBehaviourController, ITimelineSequenceCache timelineCache)
        {
            // Runs before the subscriptions, because they and UpdateTheme go through the
            // TimeAndSpanController and AppearanceAndBehaviourController properties.
            base.Init(timeAndSpanController, appearanceAndBehaviourController, timelineCache);

            // Zooming or panning changes the pixel-to-time mapping without changing the selection
            // times, so the markers still have to be moved to new offsets.
            TimeAndSpanController.TimelinePixelTimesChanged += timeAndSpanController_TimelinePixelTimesChangedEvent;

            // Mode, state, active marker and each of the three times all end in a full Update, so
            // any change the controller reports redraws the whole layer.
            TimeAndSpanController.SelectionModeChangedEvent += timeAndSpanController_SelectionModeChangedEvent;
            TimeAndSpanController.SelectionStateChangedEvent += timeAndSpanController_SelectionStateChangedEvent; 
            TimeAndSpanController.SelectionActiveMarkerChangedEvent += timeAndSpanController_SelectionActiveMarkerChangedEvent;
            TimeAndSpanController.SelectionToTimeChanged += timeAndSpanController_SelectionToTimeChangedEvent;
            TimeAndSpanController.SelectionCenterTimeChanged += timeAndSpanController_SelectionCenterTimeChangedEvent;
            TimeAndSpanController.SelectionFromTimeChanged += timeAndSpanController_SelectionFromTimeChangedEvent;

            // Appearance changes either redraw the layer or only recompute the vertical offsets.
            // appearanceAndBehaviourController_PropertyChanged decides which.
            AppearanceAndBehaviourController.PropertyChanged += appearanceAndBehaviourController_PropertyChanged;
 
            // ThemeManager is a shared instance that outlives the layer. The handler is removed in
            // Close.
            ThemeManager.Instance.SelectedThemeChanged += ThemeManager_SelectedThemeChanged;
            // Applies the current theme at once, so the markers match it before any theme change
            // is reported.
            UpdateTheme();
        }

        /// <inheritdoc/>
        public override void Close()
        {
            // Removes exactly the handlers Init added. Without this the controllers and the theme
            // manager keep references to the layer and keep calling Update on it.
            base.Close();

            TimeAndSpanController.TimelinePixelTimesChanged -= timeAndSpanController_TimelinePixelTimesChangedEvent;

            TimeAndSpanController.SelectionModeChangedEvent -= timeAndSpanController_SelectionModeChangedEvent;
            TimeAndSpanController.SelectionStateChangedEvent -= timeAndSpanController_SelectionStateChangedEvent; 
            TimeAndSpanController.SelectionActiveMarkerChangedEvent -= timeAndSpanController_SelectionActiveMarkerChangedEvent;
            TimeAndSpanController.SelectionToTimeChanged -= timeAndSpanController_SelectionToTimeChangedEvent;
            TimeAndSpanController.SelectionCenterTimeChanged -= timeAndSpanController_SelectionCenterTimeChangedEvent;
            TimeAndSpanController.SelectionFromTimeChanged -= timeAndSpanController_SelectionFromTimeChangedEvent;

            AppearanceAndBehaviourController.PropertyChanged -= appearanceAndBehaviourController_PropertyChanged;

            ThemeManager.Instance.SelectedThemeChanged -= ThemeManager_SelectedThemeChanged;
        }

        /// <summary>
        /// Call to update selection marker offsets, for special ruler/track configurations.
        /// </summary>
        private void UpdateSelectionMarkerOffsets()
        {
            // The marker top offset depends on the display mode: 20 px in Narrow mode, 24 px
            // otherwise. The out-of-scope button canvas gets a top margin of 3 px or 9 px to
            // match.
            int top;

            if (AppearanceAndBehaviourController.TimelineAreaDisplayMode == TimelineAreaDisplayMode.Narrow)
            {
                top = 20;
                _outOfScopeMarkersCanvas.Margin = new Thickness(3, 3, 3, 3);
            }
            else
            {
                top = 24;
                _outOfScopeMarkersCanvas.Margin = new Thickness(3, 9, 3, 3);
            }

            // The same top, tracks height, tracks margin and marker image go to all three markers,
            // so they keep the same vertical layout.
            _fromSelectionMarker.UpdateOffsets(top, AppearanceAndBehaviourController.TimelineAreaTracksSectionHeight, AppearanceAndBehaviourController.TimelineAreaTracksMargin, AppearanceAndBehaviourController.SequenceSourceVisualAppearanceMarkerImage);
            _centerSelectionMarker.UpdateOffsets(top, AppearanceAndBehaviourController.TimelineAreaTracksSectionHeight, AppearanceAndBehaviourController.TimelineAreaTracksMargin, AppearanceAndBehaviourController.SequenceSourceVisualAppearanceMarkerImage);
            _toSelectionMarker.UpdateOffsets(top, AppearanceAndBehaviourController.TimelineAreaTracksSectionHeight, AppearanceAndBehaviourController.TimelineAreaTracksMargin, AppearanceAndBehaviourController.SequenceSourceVisualAppearanceMarkerImage);

            // Update canvas positions with margin in mind
            Canvas.SetBottom(_selectionAreaTopLine, AppearanceAndBehaviourController.TimelineAreaTracksSectionHeight - 1);
            // The top line's bottom edge sits one pixel under the tracks section height, and the
            // info box starts just below the ruler section.
            Canvas.SetTop(_selectionInfo, AppearanceAndBehaviourController.TimelineAreaRulerSectionHeight);
        }

        #endregion

        #region Events

        /// <summary>
        /// Only the listed property names have an effect. A change to whether user selection
        /// control is enabled redraws the whole layer. Line visibility, display mode and marker
        /// image changes only move the markers vertically, because they do not touch the
        /// time-to-pixel mapping.
        /// </summary>
        private void appearanceAndBehaviourController_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The event carries the property name as a string, so it is compared with the ToString
            // of the matching PropertyNames enum value.
            if (e.PropertyName == AppearanceAndBehaviourController.PropertyNames.UserSelectionControlEnabled.ToString())
            {
                Update();
            }
            else if (e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowUpperTimelineTopLine.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowUpperTimelineBottomLine.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowUpperTimelineCustomDataLine.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowLowerTimelineTopLine.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowLowerTimelineBottomLine.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowLowerTimelineCustomDataLine.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.TimelineAreaDisplayMode.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.SequenceSourceVisualAppearanceMarkerImage.ToString())
            {
                UpdateSelectionMarkerOffsets();
            }
        }

        private void ThemeManager_SelectedThemeChanged(object sender, EventArgs e)
        {
            // Reapplies the inverted theme to the three markers whenever the selected theme
            // changes.
            UpdateTheme();
        }

        /// <summary>
        /// Layer loaded, call first time here.
        /// </summary>
        /// <param name="sender"></param> 
        /// <param name="e"></param>
        private void LayerBase_Loaded(object sender, RoutedEventArgs e)
        {
            // Update uses ActualWidth to place the markers and to test whether they are off
            // screen, so it runs again here, when the layer is loaded.
            Update();
            // Sets the vertical offsets for the first time. Later they change only through
            // appearance property changes.
            UpdateSelectionMarkerOffsets();
        }

        /// <summary>
        /// Cleared first so that a double click, or a press that is not on a marker, never leaves
        /// an earlier drag in progress.
        /// </summary>
        private void _selectionMarker_MarkerMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _draggedSelectionMarker = null;

            if (sender is SelectionMarker marker)
            {
                // The second click of a double click moves the timeline to that marker's time and
                // does not start a drag. The first click of the pair is handled as a single press.
                if (e.ClickCount == 2)
                {
                    // The else branch below covers the to marker.
                    if ((marker == _fromSelectionMarker))
                    {
                        TimeAndSpanController.SetTimelineTime(TimeAndSpanController.SelectionFromTime, true);
                    }
                    else if ((marker == _centerSelectionMarker))
                    {
                        TimeAndSpanController.SetTimelineTime(TimeAndSpanController.SelectionCenterTime, true);
                    }
                    else
                    {
                        TimeAndSpanController.SetTimelineTime(TimeAndSpanController.SelectionToTime, true);
                    }
                }
                else
                {
                    // A single press starts a drag. The marker stays in _draggedSelectionMarker
                    // until the left button is released.
                    _draggedSelectionMarker = marker;

                    // Store x coordinate
                    _selectionMarkerMouseLeftButtonDownPosition = e.GetPosition(this).X;

                    // With the mouse captured, moves and the release still reach the marker when
                    // the pointer leaves it or the layer, which the edge scrolling needs.
                    _draggedSelectionMarker.MarkerCaptureMouse();

                    // Setting the active marker makes Update highlight that marker and show its
                    // time, and for the from and to markers it also brings up the info box.
                    if (_draggedSelectionMarker == _fromSelectionMarker)
                    {
                        TimeAndSpanController.SelectionActiveMarker = SelectionMarkerType.From;
                    }
                    else if (_draggedSelectionMarker == _centerSelectionMarker)
                    {
                        TimeAndSpanController.SelectionActiveMarker = SelectionMarkerType.Center;
                    }
                    else
                    {
                        TimeAndSpanController.SelectionActiveMarker = SelectionMarkerType.To;
                    }
                }
            }
        }

        private void _selectionMarker_MarkerMouseMove(object sender, MouseEventArgs e)
        {
            // Mouse moves can arrive when no drag is in progress, so the null check below is
            // needed before anything changes.
            double mouseX = e.GetPosition(this).X;

            // A move at the same x as the press is ignored, so a plain click does not shift the
            // marker to the pixel time under the pointer. After the first real move the stored x
            // is reset to -1 and stops filtering.
            if (_draggedSelectionMarker != null && _selectionMarkerMouseLeftButtonDownPosition != mouseX)
            {
                _selectionMarkerMouseLeftButtonDownPosition = -1;

                bool outerScrollAreaFlag = false;
                DateTime selectionFromTime = TimeAndSpanController.SelectionFromTime;
                DateTime selectionCenterTime = TimeAndSpanController.SelectionCenterTime;
                DateTime selectionToTime = TimeAndSpanController.SelectionToTime;

                // Keeps the pixel 10 px inside each edge before it is turned into a time. With
                // ActualWidth 800 the range is 10..789, so a pointer at x -30 acts as x 10 and one
                // at x 900 acts as x 789.
                int clampedMouseX = (int)Math.Min(Math.Max(mouseX, MARKER_MIN_MARGIN), ActualWidth - 1 - MARKER_MIN_MARGIN);

                // Each branch follows the same steps for one marker: pixel to time, then the
                // edge-zone test, then a snap to the timeline time, then the order with the other
                // markers. Only the dragged marker's time comes from the pointer, but the center
                // time can be pushed along with it.
                if (_draggedSelectionMarker == _fromSelectionMarker)
                {
                    // Adjust from time, mouse in outer scrolling area?
                    selectionFromTime = TimeAndSpanController.GetPixelTime(clampedMouseX);
                    // The edge zone is the 60 px at each side. With width 800 a time before pixel
                    // 60 or after pixel 739 sets the flag that starts scrolling.
                    if ((selectionFromTime < TimeAndSpanController.GetPixelTime(MARKER_SCROLL_AREA_WIDTH)) ||
                        (selectionFromTime > TimeAndSpanController.GetPixelTime((int)ActualWidth - 1 - MARKER_SCROLL_AREA_WIDTH)))
                    {
                        outerScrollAreaFlag = true;
                    }

                    // Make timestamp snap-able to timeline
                    if (Math.Abs(selectionFromTime.Ticks - TimeAndSpanController.TimelineTime.Ticks) < TimeAndSpanController.GetTicksPerPixel() * MARKER_SNAP_MARGIN)
                    {
                        selectionFromTime = TimeAndSpanController.TimelineTime;
                    }

                    // In FromCenterTo mode the from marker cannot pass the center marker. In the
                    // other mode it cannot pass the to marker, and it pushes the center time ahead
                    // of it so the center stays inside the range.
                    if (TimeAndSpanController.SelectionMode == SelectionMode.FromCenterTo)
                    {
                        if (selectionFromTime > selectionCenterTime)
                        {
                            selectionFromTime = selectionCenterTime;
                            // A marker pinned against another does not move when the timeline
                            // scrolls, so scrolling is turned off and the timeline does not run
                            // away under a marker that cannot follow.
                            outerScrollAreaFlag = false;
                        }
                    }
                    else
                    {
                        if (selectionFromTime > selectionToTime)
                        {
                            selectionFromTime = selectionToTime;
                            outerScrollAreaFlag = false;
                        }

                        // Outside FromCenterTo mode the center marker is hidden, but its time is
                        // still kept between from and to.
                        if (selectionFromTime > selectionCenterTime)
                        {
                            selectionCenterTime = selectionFromTime;
                        }
                    }
                }
                else if (_draggedSelectionMarker == _centerSelectionMarker)
                {
                    // Adjust selection center time, mouse in outer scrolling area?
                    selectionCenterTime = TimeAndSpanController.GetPixelTime(clampedMouseX);
                    // Same 60 px edge zone test as for the from marker.
                    if ((selectionCenterTime < TimeAndSpanController.GetPixelTime(MARKER_SCROLL_AREA_WIDTH)) ||
                        (selectionCenterTime > TimeAndSpanController.GetPixelTime((int)ActualWidth - 1 - MARKER_SCROLL_AREA_WIDTH)))
                    {
                        outerScrollAreaFlag = true;
                    }

                    // Make timestamp snap-able to timeline
                    if (Math.Abs(selectionCenterTime.Ticks - TimeAndSpanController.TimelineTime.Ticks) < TimeAndSpanController.GetTicksPerPixel() * MARKER_SNAP_MARGIN)
                    {
                        selectionCenterTime = TimeAndSpanController.TimelineTime;
                    }

                    // The center is kept within [from, to] in both modes. The lower bound is
                    // checked first, then the upper bound.
                    if (selectionCenterTime < selectionFromTime)
                    {
                        selectionCenterTime = selectionFromTime;
                        outerScrollAreaFlag = false;
                    }

                    if (selectionCenterTime > selectionToTime)
                    {
                        selectionCenterTime = selectionToTime;
                        outerScrollAreaFlag = false;
                    }
                }
                else
                {
                    // Adjust to time, mouse in outer scrolling area?
                    selectionToTime = TimeAndSpanController.GetPixelTime(clampedMouseX);
                    // Same 60 px edge zone test as for the from marker.
                    if ((selectionToTime < TimeAndSpanController.GetPixelTime(MARKER_SCROLL_AREA_WIDTH)) ||
                        (selectionToTime > TimeAndSpanController.GetPixelTime((int)ActualWidth - 1 - MARKER_SCROLL_AREA_WIDTH)))
                    {
                        outerScrollAreaFlag = true;
                    }

                    // Make timestamp snap-able to timeline
                    if (Math.Abs(selectionToTime.Ticks - TimeAndSpanController.TimelineTime.Ticks) < TimeAndSpanController.GetTicksPerPixel() * MARKER_SNAP_MARGIN)
                    {
                        selectionToTime = TimeAndSpanController.TimelineTime;
                    }

                    // Mirror of the from-marker rules. In FromCenterTo mode the to marker stops at
                    // the center. Otherwise it stops at from and pulls the center back with it.
                    if (TimeAndSpanController.SelectionMode == SelectionMode.FromCenterTo)
                    {
                        if (selectionToTime < selectionCenterTime)
                        {
                            selectionToTime = selectionCenterTime;
                            outerScrollAreaFlag = false;
                        }
                    }
                    else
                    {
                        if (selectionToTime < selectionFromTime)
                        {
                            selectionToTime = selectionFromTime;
                            outerScrollAreaFlag = false;
                        }

                        if (selectionToTime < selectionCenterTime)
                        {
                            selectionCenterTime = selectionToTime;
                        }
                    }
                }

                // Writes all three times at once, which keeps their order consistent. The
                // controller's change events then lead to Update, which moves the markers.
                TimeAndSpanController.SetSelectionTimes(selectionFromTime, selectionCenterTime, selectionToTime, false, false, false);

                // Scroll speed grows with how far the pointer is into the edge zone. At width 800,
                // x 20 gives (20 - 60) / 3 ≈ -13.3 px per tick, and x 790 gives (60 - 9) / 3 = 17.
                // The result is capped at ±20 px, which covers a pointer dragged past the layer
                // edge.
                if (outerScrollAreaFlag)
                {
                    double moveWidth;

                    // Uses the raw pointer x, not the clamped one, so pulling past the edge still
                    // speeds up the scroll until it reaches the cap.
                    if (mouseX < MARKER_SCROLL_AREA_WIDTH)
                    {
                        moveWidth = mouseX - MARKER_SCROLL_AREA_WIDTH;
                    }
                    else
                    {
                        moveWidth = MARKER_SCROLL_AREA_WIDTH - (ActualWidth - 1 - mouseX);
                    }

                    moveWidth /= 3;

                    moveWidth = Math.Min(moveWidth, 20);
                    moveWidth = Math.Max(moveWidth, -20);

                    // Move x number of ticks
                    long moveTicks = (long)(TimeAndSpanController.GetTicksPerPixel() * moveWidth);

                    // Move timeline
                    StartTimelineMoveTimer(moveTicks);
                }
                else
                {
                    // Leaving the edge zone, or a marker pinned against another, stops the
                    // scrolling at once.
                    StopTimelineMoveTimer();
                }
            }
        }

        private void _selectionMarker_MarkerMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Runs for any left-button release from a marker, whether or not a drag was in
            // progress, and leaves the layer ready for the next press.
            if (_draggedSelectionMarker != null)
            {
                _draggedSelectionMarker.MarkerReleaseMouseCapture();
            }

            _draggedSelectionMarker = null;

            // Clearing the active marker lets Update remove the highlight and hide the info box.
            TimeAndSpanController.SelectionActiveMarker = SelectionMarkerType.None;
            _selectionMarkerMouseLeftButtonDownPosition = -1;

            // The timer must not outlive the drag, because its Tick handler works on whatever
            // _draggedSelectionMarker holds.
            StopTimelineMoveTimer();
        }

        /// <summary>
        /// Timer event used to move timeline when selection marker is in an outer scrolling area.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _timelineMoveTimer_Tick(object sender, EventArgs e)
        {
            // Writes to the trace listeners on every tick, about 50 times a second while
            // scrolling.
            Trace.WriteLine("_timelineMoveTimer_Tick");

            // The step that StartTimelineMoveTimer last stored. A negative value moves the
            // timeline earlier.
            long moveTicks = (long)_timelineMoveTimer.Tag;

            DateTime newTimelineTime = TimeAndSpanController.TimelineTime.AddTicks(moveTicks);

            // The offsets are read before the timeline moves. After the move the dragged marker's
            // old offset is turned back into a time, so the marker keeps its screen x while the
            // time under it shifts by the step. With a step of -1.33 s the from marker's time
            // becomes 1.33 s earlier each tick.
            int selectionFromTimeStampOffset = TimeAndSpanController.GetPixelOffset(TimeAndSpanController.SelectionFromTime);
            int selectionCenterTimeStampOffset = TimeAndSpanController.GetPixelOffset(TimeAndSpanController.SelectionCenterTime);
            int selectionToTimeStampOffset = TimeAndSpanController.GetPixelOffset(TimeAndSpanController.SelectionToTime);

            // Moves the visible timeline by one step. After this GetPixelTime maps pixels to the
            // new times.
            TimeAndSpanController.SetTimelineTime(newTimelineTime, false);

            DateTime selectionFromTime = TimeAndSpanController.SelectionFromTime;
            DateTime selectionCenterTime = TimeAndSpanController.SelectionCenterTime;
            DateTime selectionToTime = TimeAndSpanController.SelectionToTime;

            // Only the dragged marker takes a new time from its kept offset. There is no snap to
            // the timeline time here, unlike in the mouse-move handler.
            if (_draggedSelectionMarker == _fromSelectionMarker)
            {
                // Adjust from time(convert from x coordinate to date time).
                selectionFromTime = TimeAndSpanController.GetPixelTime(selectionFromTimeStampOffset);

                // Since this method is called between every time when it changes the timeline, we need to
                // check if the marker are outside the selectionToTime, since it wouldn't catch this in the
                // outer scroll area.
                if (TimeAndSpanController.SelectionMode == SelectionMode.FromCenterTo)
                {
                    // Same order rules as the mouse-move handler. Here reaching the limiting
                    // marker also stops the timer, because scrolling further cannot move the
                    // pinned marker.
                    if (selectionFromTime > selectionCenterTime)
                    {
                        selectionFromTime = selectionCenterTime;
                        // Stop moving timer since rightmost selection marker has now reached the outermost position.
                        StopTimelineMoveTimer();
                    }
                }
                else
                {
                    if (selectionFromTime > selectionToTime)
                    {
                        selectionFromTime = selectionToTime;
                        // Stop moving timer since leftmost selection marker has now reached the outermost position.
                        StopTimelineMoveTimer();
                    }

                    // Outside FromCenterTo mode the center time is pushed forward with the from
                    // time so it stays inside the range.
                    if (selectionFromTime > selectionCenterTime)
                    {
                        selectionCenterTime = selectionFromTime;
                    }
                }
            }
            else if (_draggedSelectionMarker == _centerSelectionMarker)
            {
                // Adjust selection center time(convert from x coordinate to date time).
                selectionCenterTime = TimeAndSpanController.GetPixelTime(selectionCenterTimeStampOffset);

                // Since this method is called between every time when it changes the timeline, we need to
                // check if the marker are outside the selectionToTime, since it wouldn't catch this in the
                // outer scroll area.
                if (selectionCenterTime < selectionFromTime)
                {
                    selectionCenterTime = selectionFromTime;
                    // Stop moving timer since rightmost selection marker has now reached the outermost position.
                    StopTimelineMoveTimer();
                }
                if (selectionCenterTime > selectionToTime)
                {
                    selectionCenterTime = selectionToTime;
                    // Stop moving timer since leftmost selection marker has now reached the outermost position.
                    StopTimelineMoveTimer();
                }
            }
            else
            {
                // Adjust to time(convert from x coordinate to date time).
                selectionToTime = TimeAndSpanController.GetPixelTime(selectionToTimeStampOffset);

                // Since this method is called between every time when it changes the timeline, we need to
                // check if the marker are outside the selectionFromTime, since it wouldn't catch this in the
                // outer scroll area.
                if (TimeAndSpanController.SelectionMode == SelectionMode.FromCenterTo)
                {
                    // Mirror of the from-marker rules for the to marker, with the same timer stop
                    // when it is pinned.
                    if (selectionToTime < selectionCenterTime)
                    {
                        selectionToTime = selectionCenterTime;
                        // Stop moving timer since rightmost selection marker has now reached the outermost position.
                        StopTimelineMoveTimer();
                    }
                }
                else
                {
                    if (selectionToTime < selectionFromTime)
                    {
                        selectionToTime = selectionFromTime;
                        // Stop moving timer since leftmost selection marker has now reached the outermost position.
                        StopTimelineMoveTimer();
                    }
 
                    // Outside FromCenterTo mode the center time is pulled back with the to time.
                    if (selectionToTime < selectionCenterTime)
                    {
                        selectionCenterTime = selectionToTime;
                    }
                }
            }

            // Publishes the adjusted times. The resulting change events redraw the markers at the
            // new timeline position.
            TimeAndSpanController.SetSelectionTimes(selectionFromTime, selectionCenterTime, selectionToTime, false, false, false);
        }

        /// <summary>
        /// Start timer that moves timeline when mouse is in outer scrolling area.
        /// </summary>
        /// <param name="moveTicks"></param>
        private void StartTimelineMoveTimer(long moveTicks)
        {
            // Stored before Start, so the first tick already has a step to read.
            _timelineMoveTimer.Tag = moveTicks;

            if (!_timelineMoveTimer.IsEnabled)
            {
                _timelineMoveTimer.Start();
            }
        }

        /// <summary>
        /// Stop timer that moves timeline when mouse is in outer scrolling area.
        /// </summary>
        private void StopTimelineMoveTimer()
        {
            // Stopping a timer that is not running has no effect, so callers do not check
            // IsEnabled.
            _timelineMoveTimer.Stop();
        }

        /// <summary>
        /// Handles changes in timeline zoom and visible timeline area.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timeAndSpanController_TimelinePixelTimesChangedEvent(object sender, EventArgs e)
        {
            // A zoom or pan that is not part of a drag clears the active marker, which hides its
            // time label and the info box. During a drag, including timer scrolling, the dragged
            // marker is set, so the highlight stays.
            if (TimeAndSpanController.SelectionState == SelectionState.Enabled && TimeAndSpanController.SelectionActiveMarker != SelectionMarkerType.None && _draggedSelectionMarker == null)
            {
                TimeAndSpanController.SelectionActiveMarker = SelectionMarkerType.None;
            }

            Update();
        }

        private void timeAndSpanController_SelectionModeChangedEvent(object sender, EventArgs e)
        {
            // Mode changes decide whether the center marker is shown.
            Update();
        }

        private void timeAndSpanController_SelectionStateChangedEvent(object sender, EventArgs e)
        {
            // State changes switch the whole layer between drawn and hidden.
            Update();
        }

        private void timeAndSpanController_SelectionActiveMarkerChangedEvent(object sender, SelectionActiveMarkerChangeEventArgs e)
        {
            // The active marker decides highlighting, the time label and the info box position.
            Update();
        }

        private void timeAndSpanController_SelectionToTimeChangedEvent(object sender, DateTimeEventArgs e)
        {
            Update();
        }

        private void timeAndSpanController_SelectionCenterTimeChangedEvent(object sender, DateTimeEventArgs e)
        {
            Update();
        }

        private void timeAndSpanController_SelectionFromTimeChangedEvent(object sender, DateTimeEventArgs e)
        {
            Update();
        }

        private void _fromSelectionMarkerLeftOutOfScopeButton_Click(object sender, EventArgs e)
        {
            // The left and right out-of-scope buttons of a marker do the same thing: move the
            // timeline to that marker's time, as a double click on the marker does, and then
            // notify listeners.
            TimeAndSpanController.SetTimelineTime(TimeAndSpanController.SelectionFromTime, true);

            // Raised after the timeline has moved, so handlers see the view with the marker inside
            // it.
            FireSelectionOutOfScopeMarkerClicked();
        }

        private void _centerSelectionMarkerLeftOutOfScopeButton_Click(object sender, EventArgs e)
        {
            TimeAndSpanController.SetTimelineTime(TimeAndSpanController.SelectionCenterTime, true);

            FireSelectionOutOfScopeMarkerClicked();
        }

        private void _toSelectionMarkerLeftOutOfScopeButton_Click(object sender, EventArgs e)
        {
            TimeAndSpanController.SetTimelineTime(TimeAndSpanController.SelectionToTime, true);

            FireSelectionOutOfScopeMarkerClicked();
        }

        private void _fromSelectionMarkerRightOutOfScopeButton_Click(object sender, EventArgs e)
        {
            TimeAndSpanController.SetTimelineTime(TimeAndSpanController.SelectionFromTime, true);

            FireSelectionOutOfScopeMarkerClicked();
        }

        private void _centerSelectionMarkerRightOutOfScopeButton_Click(object sender, EventArgs e)
        {
            TimeAndSpanController.SetTimelineTime(TimeAndSpanController.SelectionCenterTime, true);

            FireSelectionOutOfScopeMarkerClicked();
        }

        private void _toSelectionMarkerRightOutOfScopeButton_Click(object sender, EventArgs e)
        {
            TimeAndSpanController.SetTimelineTime(TimeAndSpanController.SelectionToTime, true);

            FireSelectionOutOfScopeMarkerClicked();
        }

        private void _fromSelectionMarker_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A right click only raises the event with empty arguments. It does not change the
            // active marker or start a drag.
            SelectionFromMarkerRightClicked?.Invoke(this, new EventArgs());
        }

        private void _centerSelectionMarker_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            SelectionCenterMarkerRightClicked?.Invoke(this, new EventArgs());
        }

        private void _toSelectionMarker_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            SelectionToMarkerRightClicked?.Invoke(this, new EventArgs());
        }

        private void FireSelectionOutOfScopeMarkerClicked()
        {
            // Shared by all six out-of-scope buttons. Sender is the layer, and the arguments do
            // not say which marker was clicked.
            SelectionOutOfScopeMarkerClicked?.Invoke(this, new EventArgs());
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Update selection markers and area visuals according to timeline changes.
        /// </summary>
        private void Update()
        {
            // When the selection is enabled, every element is placed from the current times.
            // Otherwise every element is hidden, and the markers keep their last positions.
            if (TimeAndSpanController.SelectionState == SelectionState.Enabled)
            {
                // All flags are cleared first, so at most the one active marker below ends up
                // selected.
                _fromSelectionMarker.Selected = false;
                _centerSelectionMarker.Selected = false;
                _toSelectionMarker.Selected = false;

                _selectionAreaTopLine.Visibility = Visibility.Visible;
                _selectionAreaBottomLine.Visibility = Visibility.Visible;

                // Pixel offsets can be negative or larger than the width when a time lies outside
                // the visible range. The tests below rely on this.
                int selectionFromTimeStampOffset = TimeAndSpanController.GetPixelOffset(TimeAndSpanController.SelectionFromTime);
                int selectionCenterTimeStampOffset = TimeAndSpanController.GetPixelOffset(TimeAndSpanController.SelectionCenterTime);
                int selectionToTimeStampOffset = TimeAndSpanController.GetPixelOffset(TimeAndSpanController.SelectionToTime);

                // Get time span info and update info related items
                if (AppearanceAndBehaviourController.SelectionInfoAvailable)
                {
                    // The info box shows only while the from or to marker is active, not the
                    // center marker.
                    if (TimeAndSpanController.SelectionActiveMarker == SelectionMarkerType.From ||
                      TimeAndSpanController.SelectionActiveMarker == SelectionMarkerType.To)
                    {
                        _selectionInfo.Visibility = Visibility.Visible;

                        _selectionInfo.Model.StartTime = DateTimeFormatter.ConvertAndFormat("T", AppearanceAndBehaviourController.TimeZone, TimeAndSpanController.SelectionFromTime, false, false);
                        _selectionInfo.Model.EndTime = DateTimeFormatter.ConvertAndFormat("T", AppearanceAndBehaviourController.TimeZone, TimeAndSpanController.SelectionToTime, false, false);
                        TimeSpan timeSpan = TimeAndSpanController.SelectionToTime - TimeAndSpanController.SelectionFromTime;
                        // Total hours are not wrapped at 24, then minutes and seconds use two
                        // digits and the culture's time separator. A span of 26 h 5 min 7 s
                        // becomes "26:05:07" with a ':' separator.
                        var duration = ((int)timeSpan.TotalHours).ToString();
                        duration += CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator;
                        duration += timeSpan.Minutes.ToString("00");
                        duration += CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator;
                        duration += timeSpan.Seconds.ToString("00");
                        _selectionInfo.Model.Duration = duration;
                    }
                    else
                    {
                        _selectionInfo.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    _selectionInfo.Visibility = Visibility.Hidden;
                }

                // Set selected marker status and time
                if (TimeAndSpanController.SelectionActiveMarker == SelectionMarkerType.From)
                {
                    _fromSelectionMarker.Selected = true;
                    // Narrow mode labels the marker with the "T" format and wide mode with "G". A
                    // null result becomes an empty string.
                    _fromSelectionMarker.Time = AppearanceAndBehaviourController.TimelineAreaDisplayMode == TimelineAreaDisplayMode.Narrow ? 
                        DateTimeFormatter.ConvertAndFormat("T", AppearanceAndBehaviourController.TimeZone, TimeAndSpanController.SelectionFromTime, true, false) ?? "" : DateTimeFormatter.ConvertAndFormat("G", AppearanceAndBehaviourController.TimeZone, TimeAndSpanController.SelectionFromTime, true, false) ?? "";

                    // Canvas uses Left before Right when both are set, and the to case sets Left,
                    // so Left is cleared before the box is anchored by its right edge.
                    _selectionInfo.ClearValue(Canvas.LeftProperty);
                    // Puts the box's right edge 15 px left of the from marker. With width 800 and
                    // offset 300, Right is 515, so the box ends at x 285.
                    Canvas.SetRight(_selectionInfo, ActualWidth - selectionFromTimeStampOffset + 15);
                }
                else if (TimeAndSpanController.SelectionActiveMarker == SelectionMarkerType.Center)
                {
                    _centerSelectionMarker.Selected = true;
                    _centerSelectionMarker.Time = AppearanceAndBehaviourController.TimelineAreaDisplayMode == TimelineAreaDisplayMode.Narrow ? 
                        DateTimeFormatter.ConvertAndFormat("T", AppearanceAndBehaviourController.TimeZone, TimeAndSpanController.SelectionCenterTime, true, false) ?? "" : DateTimeFormatter.ConvertAndFormat("G", AppearanceAndBehaviourController.TimeZone, TimeAndSpanController.SelectionCenterTime, true, false) ?? "";
                }
                else if (TimeAndSpanController.SelectionActiveMarker == SelectionMarkerType.To)
                {
                    _toSelectionMarker.Selected = true;
                    _toSelectionMarker.Time = AppearanceAndBehaviourController.TimelineAreaDisplayMode == TimelineAreaDisplayMode.Narrow ? 
                        DateTimeFormatter.ConvertAndFormat("T", AppearanceAndBehaviourController.TimeZone, TimeAndSpanController.SelectionToTime, true, false) ?? "" : DateTimeFormatter.ConvertAndFormat("G", AppearanceAndBehaviourController.TimeZone, TimeAndSpanController.SelectionToTime, true, false) ?? "";

                    // The to case anchors by Left, so Right is cleared to keep only one anchor.
                    _selectionInfo.ClearValue(Canvas.RightProperty);
                    // Puts the box's left edge 15 px right of the to marker.
                    Canvas.SetLeft(_selectionInfo, selectionToTimeStampOffset + 15);
                }

                // From marker
                if (selectionFromTimeStampOffset < 0)
                {
                    _fromSelectionMarker.Visibility = Visibility.Hidden;

                    _fromSelectionMarkerLeftOutOfScopeButton.Visibility = Visibility.Visible;
                }
                else
                {
                    _fromSelectionMarker.Visibility = Visibility.Visible;

                    _fromSelectionMarkerLeftOutOfScopeButton.Visibility = Visibility.Collapsed;
                }

                // Center marker
                if (TimeAndSpanController.SelectionMode == SelectionMode.FromCenterTo)
                {
                    if (selectionCenterTimeStampOffset < 0)
                    {
                        _centerSelectionMarker.Visibility = Visibility.Hidden;

                        _centerSelectionMarkerLeftOutOfScopeButton.Visibility = Visibility.Visible;
                        _centerSelectionMarkerRightOutOfScopeButton.Visibility = Visibility.Collapsed;
                    }
                    else if (selectionCenterTimeStampOffset > ActualWidth - 1)
                    {
                        _centerSelectionMarker.Visibility = Visibility.Hidden;

                        _centerSelectionMarkerLeftOutOfScopeButton.Visibility = Visibility.Collapsed;
                        _centerSelectionMarkerRightOutOfScopeButton.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        _centerSelectionMarker.Visibility = Visibility.Visible;

                        _centerSelectionMarkerLeftOutOfScopeButton.Visibility = Visibility.Collapsed;
                        _centerSelectionMarkerRightOutOfScopeButton.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    _centerSelectionMarker.Visibility = Visibility.Hidden;

                    _centerSelectionMarkerLeftOutOfScopeButton.Visibility = Visibility.Collapsed;
                    _centerSelectionMarkerRightOutOfScopeButton.Visibility = Visibility.Collapsed;
                }

                // To marker
                if (selectionToTimeStampOffset < 0)
                {
                    _toSelectionMarker.Visibility = Visibility.Hidden;

                    _toSelectionMarkerLeftOutOfScopeButton.Visibility = Visibility.Visible;
                }
                else
                {
                    _toSelectionMarker.Visibility = Visibility.Visible;

                    _toSelectionMarkerLeftOutOfScopeButton.Visibility = Visibility.Collapsed;
                }

                // Off the right edge, a marker is stood in for by its right out-of-scope button.
                if (selectionFromTimeStampOffset > ActualWidth - 1)
                {
                    _fromSelectionMarker.Visibility = Visibility.Hidden;

                    _fromSelectionMarkerRightOutOfScopeButton.Visibility = Visibility.Visible;
                }
                else
                {
                    _fromSelectionMarker.Visibility = Visibility.Visible;

                    _fromSelectionMarkerRightOutOfScopeButton.Visibility = Visibility.Collapsed;
                }

                if (selectionToTimeStampOffset > ActualWidth - 1)
                {
                    _toSelectionMarker.Visibility = Visibility.Hidden;

                    _toSelectionMarkerRightOutOfScopeButton.Visibility = Visibility.Visible;
                }
                else
                {
                    _toSelectionMarker.Visibility = Visibility.Visible;

                    _toSelectionMarkerRightOutOfScopeButton.Visibility = Visibility.Collapsed;
                }

                // Each marker gets the layer's left and right edges relative to its own left
                // position. With width 800 and offset 300, that is -300 and 500.
                _fromSelectionMarker.LeftBounds = -selectionFromTimeStampOffset;
                _centerSelectionMarker.LeftBounds = -selectionCenterTimeStampOffset;
                _toSelectionMarker.LeftBounds = -selectionToTimeStampOffset;

                _fromSelectionMarker.RightBounds = ActualWidth - selectionFromTimeStampOffset;
                _centerSelectionMarker.RightBounds = ActualWidth - selectionCenterTimeStampOffset;
                _toSelectionMarker.RightBounds = ActualWidth - selectionToTimeStampOffset;

                // Update from marker position
                Canvas.SetLeft(_fromSelectionMarker, selectionFromTimeStampOffset);

                // Update center marker position
                Canvas.SetLeft(_centerSelectionMarker, selectionCenterTimeStampOffset);

                // Update to marker position
                Canvas.SetLeft(_toSelectionMarker, selectionToTimeStampOffset);

                // Update selection area top line position and topLineWidth
                Canvas.SetLeft(_selectionAreaTopLine, selectionFromTimeStampOffset);
                // Inclusive width: from 100 to 300 gives 201 px, so a selection with from equal to
                // to still draws a 1 px line.
                _selectionAreaTopLine.Width = selectionToTimeStampOffset - selectionFromTimeStampOffset + 1;

                // Update selection area bottom line position and bottomLineWidth
                Canvas.SetLeft(_selectionAreaBottomLine, selectionFromTimeStampOffset);
                _selectionAreaBottomLine.Width = selectionToTimeStampOffset - selectionFromTimeStampOffset + 1;

                // A disabled WPF element gets no mouse input, so when user time changes are off
                // the markers cannot be pressed, dragged or right clicked.
                _toSelectionMarker.IsEnabled = AppearanceAndBehaviourController.UserSelectionMarkerTimeChangeEnabled;
                _centerSelectionMarker.IsEnabled = AppearanceAndBehaviourController.UserSelectionMarkerTimeChangeEnabled;
                _fromSelectionMarker.IsEnabled = AppearanceAndBehaviourController.UserSelectionMarkerTimeChangeEnabled;

            }
            else
            {
                // Markers and lines are Hidden, while the out-of-scope buttons are Collapsed and
                // take no space.
                _selectionAreaTopLine.Visibility = Visibility.Hidden;
                _selectionAreaBottomLine.Visibility = Visibility.Hidden;

                _fromSelectionMarker.Visibility = Visibility.Hidden;
                _centerSelectionMarker.Visibility = Visibility.Hidden;
                _toSelectionMarker.Visibility = Visibility.Hidden;

                _fromSelectionMarkerLeftOutOfScopeButton.Visibility = Visibility.Collapsed;
                _fromSelectionMarkerRightOutOfScopeButton.Visibility = Visibility.Collapsed;

                _centerSelectionMarkerLeftOutOfScopeButton.Visibility = Visibility.Collapsed;
                _centerSelectionMarkerRightOutOfScopeButton.Visibility = Visibility.Collapsed;

                _toSelectionMarkerLeftOutOfScopeButton.Visibility = Visibility.Collapsed;
                _toSelectionMarkerRightOutOfScopeButton.Visibility = Visibility.Collapsed;

                _selectionInfo.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Called from Init and on every theme change.
        /// </summary>
        private void UpdateTheme()
        {
            // Each marker gets the opposite theme to the selected one: Light maps to Dark, and
            // every other theme maps to Light.
            _fromSelectionMarker.ApplyTheme(ThemeManager.Instance.SelectedTheme == ThemeType.Light ? ThemeType.Dark : ThemeType.Light);
            _centerSelectionMarker.ApplyTheme(ThemeManager.Instance.SelectedTheme == ThemeType.Light ? ThemeType.Dark : ThemeType.Light);
            _toSelectionMarker.ApplyTheme(ThemeManager.Instance.SelectedTheme == ThemeType.Light ? ThemeType.Dark : ThemeType.Light);
        }

        #endregion
    }
}
