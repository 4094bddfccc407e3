using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.UI.Common.WPF.Timeline.Cache;
using VideoOS.UI.Common.WPF.Timeline.Control.Controllers;
using VideoOS.UI.Common.WPF.Timeline.Control.TimelineArea.Layers.Timelines.SlicedTimeline;
using VideoOS.UI.Common.WPF.Timeline.Events;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;

namespace VideoOS.UI.Common.WPF.Timeline.Control.TimelineArea.Layers.Timelines
{
    /// <summary>
    /// Timelines layer.
    /// </summary>
    public partial class TimelinesLayer
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public TimelinesLayer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initialize TimelineLayer.
        /// </summary>
        /// <param name="timeAndSpanController">Object for Time and time span control.</param>
        /// <param name="appearanceAndBehaviourController">Object for appearance and behavior control.</param>
        /// <param name="timelineCache">Cache for data to draw.</param>
        public override void Init(TimeAndSpanController timeAndSpanController, AppearanceAndBehaviourController appearanceAndBehaviourController, ITimelineSequenceCache timelineCache)
        {
            // The base call comes first because it sets TimeAndSpanController and
            // AppearanceAndBehaviourController, which the subscriptions below read.
            base.Init(timeAndSpanController, appearanceAndBehaviourController, timelineCache);
            _slicedTimeline.Init(timeAndSpanController, appearanceAndBehaviourController, timelineCache);

            // Every handler subscribed here must be removed in Close, or the controllers keep this
            // layer alive and keep redrawing it after it is closed.
            TimeAndSpanController.SelectionStateChangedEvent += TimeAndSpanController_SelectionStateChangedEvent;
            TimeAndSpanController.SelectionFromTimeChanged += TimeAndSpanController_SelectionFromTimeChangedEvent;
            TimeAndSpanController.SelectionToTimeChanged += TimeAndSpanController_SelectionToTimeChangedEvent;
            TimeAndSpanController.TimelinePixelTimesChanged += TimeAndSpanController_TimelinePixelTimesChangedEvent;

            AppearanceAndBehaviourController.PropertyChanged += AppearanceAndBehaviourController_PropertyChanged;
        }


        /// <summary>
        /// Close TimelineLayer for external control.
        /// </summary>
        public override void Close()
        {
            // Close mirrors Init: the sliced timeline is closed and each handler is unsubscribed
            // from the same controller it was attached to.
            base.Close();
            _slicedTimeline.Close();

            TimeAndSpanController.SelectionStateChangedEvent -= TimeAndSpanController_SelectionStateChangedEvent;
            TimeAndSpanController.SelectionFromTimeChanged -= TimeAndSpanController_SelectionFromTimeChangedEvent;
            TimeAndSpanController.SelectionToTimeChanged -= TimeAndSpanController_SelectionToTimeChangedEvent;
            TimeAndSpanController.TimelinePixelTimesChanged -= TimeAndSpanController_TimelinePixelTimesChangedEvent;

            AppearanceAndBehaviourController.PropertyChanged -= AppearanceAndBehaviourController_PropertyChanged;
        }

        /// <summary>
        /// Checks if point is in upper sliced timeline
        /// </summary>
        /// <param name="point">The point</param>
        /// <returns>True if point is in upper sliced timeline</returns>
        public bool IsPointOverUpperTimeline(Point point)
        {
            // The point is in this layer's coordinates; going through screen coordinates maps it
            // into the sliced timeline's own space, so any offset between the two elements is
            // taken into account. Both calls need the elements to be connected to a presentation
            // source.
            return _slicedTimeline.IsPointOverUpperTimeline(_slicedTimeline.PointFromScreen(this.PointToScreen(point)));
        }

        /// <summary>
        /// Checks if point is in lower sliced timeline
        /// </summary>
        /// <param name="point">The point</param>
        /// <returns>True if point is in lower sliced timeline</returns>
        public bool IsPointOverLowerTimeline(Point point)
        {
            return _slicedTimeline.IsPointOverLowerTimeline(_slicedTimeline.PointFromScreen(this.PointToScreen(point)));
        }

        /// <summary>
        /// Handler for Layer Loaded event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A RoutedEventArgs that contains the event data.</param>
        private void LayerBase_Loaded(object sender, RoutedEventArgs e)
        {
            // Sizes, positions and brushes are applied on Loaded as well, because the change
            // events may have fired before the layer was shown and ActualWidth is only meaningful
            // once laid out.
            UpdateIntervalSelectionRectangle();
            UpdateControlLocationsAndSizes();
            UpdateControlColors();
        }

        /// <summary>
        /// Performs update/drawing when TimelinePixelTimes are changed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void TimeAndSpanController_TimelinePixelTimesChangedEvent(object sender, EventArgs e)
        {
            // A change in pixel times moves the selection edges on screen even when the selected
            // times stay the same.
            UpdateIntervalSelectionRectangle();
        }

        /// <summary>
        /// Performs update/drawing when SelectionToTime is changed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void TimeAndSpanController_SelectionToTimeChangedEvent(object sender, DateTimeEventArgs e)
        {
            UpdateIntervalSelectionRectangle();
        }

        /// <summary>
        /// Performs update/drawing when SelectionFromTime is changed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void TimeAndSpanController_SelectionFromTimeChangedEvent(object sender, DateTimeEventArgs e)
        {
            UpdateIntervalSelectionRectangle();
        }

        /// <summary>
        /// Performs update/drawing when SelectionState is changed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void TimeAndSpanController_SelectionStateChangedEvent(object sender, EventArgs e)
        {
            UpdateIntervalSelectionRectangle();
        }

        /// <summary>
        /// Performs update/drawing when a property is changed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void AppearanceAndBehaviourController_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any change to display mode, labels or line visibility can alter track heights and
            // positions; only the background brush needs a recolour alone. Other properties are
            // ignored here.
            if ((e.PropertyName == AppearanceAndBehaviourController.PropertyNames.TimelineAreaDisplayMode.ToString()) ||
                (e.PropertyName == AppearanceAndBehaviourController.PropertyNames.UpperTimelineLabel.ToString()) ||
                (e.PropertyName == AppearanceAndBehaviourController.PropertyNames.LowerTimelineLabel.ToString()) ||
                (e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowUpperTimelineTopLine.ToString()) ||
                (e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowUpperTimelineBottomLine.ToString()) ||
                (e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowUpperTimelineCustomDataLine.ToString()) ||
                (e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowLowerTimelineTopLine.ToString()) ||
                (e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowLowerTimelineBottomLine.ToString()) ||
                (e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowLowerTimelineCustomDataLine.ToString()))
            {
                UpdateControlLocationsAndSizes();
            }
            else if (e.PropertyName == AppearanceAndBehaviourController.PropertyNames.TimelineLineBackgroundBrush.ToString())
            {
                UpdateControlColors();
            }
        }

        /// <summary>
        /// Updates the interval selection rectangle.
        /// </summary>
        private void UpdateIntervalSelectionRectangle()
        {
            // With no selection both shading grids are hidden, not collapsed, so they keep their
            // place in the canvas.
            if (TimeAndSpanController.SelectionState == SelectionState.Disabled)
            {
                _intervalSelectionLeftGrid.Visibility = Visibility.Hidden;
                _intervalSelectionRightGrid.Visibility = Visibility.Hidden;
            }
            else
            {
                _intervalSelectionLeftGrid.Visibility = Visibility.Visible;
                _intervalSelectionRightGrid.Visibility = Visibility.Visible;
                // The two grids shade the time outside the selection: the left one from 0 to the
                // start, the right one from the end to the layer's right edge.
                int pixelOffsetFrom = TimeAndSpanController.GetPixelOffset(TimeAndSpanController.SelectionFromTime);
                int pixelOffsetTo = TimeAndSpanController.GetPixelOffset(TimeAndSpanController.SelectionToTime);
                // Offsets can be negative when the selection starts before the visible range;
                // clamping keeps the width valid. For example, from = -30 gives a left width of 0.
                _intervalSelectionLeftGrid.Width = Math.Max(pixelOffsetFrom, 0);
                Canvas.SetLeft(_intervalSelectionRightGrid, pixelOffsetTo);
                // If the selection ends past the right edge, the width would be negative and is
                // clamped to 0. With ActualWidth 800 and to = 650 the right grid spans 150 pixels.
                _intervalSelectionRightGrid.Width = Math.Max(this.ActualWidth - pixelOffsetTo, 0);
            }
        }

        /// <summary>
        /// Updates control locations and sizes.
        /// </summary>
        private void UpdateControlLocationsAndSizes()
        {
            // A track is shown if at least one of its top, bottom or custom data lines is enabled.
            bool showUpperTimeline = false;
            bool showLowerTimeline = false;

            if ((AppearanceAndBehaviourController.ShowUpperTimelineTopLine == true) ||
                (AppearanceAndBehaviourController.ShowUpperTimelineBottomLine == true) ||
                (AppearanceAndBehaviourController.ShowUpperTimelineCustomDataLine == true))
            {
                showUpperTimeline = true;
            }

            if ((AppearanceAndBehaviourController.ShowLowerTimelineTopLine == true) ||
                (AppearanceAndBehaviourController.ShowLowerTimelineBottomLine == true) ||
                (AppearanceAndBehaviourController.ShowLowerTimelineCustomDataLine == true))
            {
                showLowerTimeline = true;
            }

            // Normal mode uses 14-pixel tracks with 6-pixel margins; any other mode uses 10 and 4.
            int heightDiviner = AppearanceAndBehaviourController.TimelineAreaDisplayMode == TimelineAreaDisplayMode.Normal ? 14 : 10;
            int timelineMargin = AppearanceAndBehaviourController.TimelineAreaDisplayMode == TimelineAreaDisplayMode.Normal ? 6 : 4;

            _upperTimelineBackground.Visibility = showUpperTimeline ? Visibility.Visible : Visibility.Collapsed;
            _upperTimelineBackground.Height = heightDiviner;
            Canvas.SetTop(_upperTimelineBackground, timelineMargin);

            _lowerTimelineBackground.Visibility = showLowerTimeline ? Visibility.Visible : Visibility.Collapsed;
            _lowerTimelineBackground.Height = heightDiviner;
            // The lower track sits below the upper one only when the upper is shown. In Normal
            // mode that is 6 * 2 + 14 = 26 pixels from the top; otherwise it moves up to the
            // margin, 6.
            Canvas.SetTop(_lowerTimelineBackground, showUpperTimeline ? timelineMargin * 2 + heightDiviner : timelineMargin);

            // The canvas height comes from the controller, not from the two tracks, so the sliced
            // timeline and the shading grids bound to it follow that value.
            _contentCanvas.Height = AppearanceAndBehaviourController.TimelineAreaTracksSectionHeight;
        }

        /// <summary>
        /// Updates control colors.
        /// </summary>
        private void UpdateControlColors()
        {
            // Both tracks always share a single brush.
            _upperTimelineBackground.Fill = AppearanceAndBehaviourController.TimelineLineBackgroundBrush;
            _lowerTimelineBackground.Fill = AppearanceAndBehaviourController.TimelineLineBackgroundBrush;
        }
    }
}
