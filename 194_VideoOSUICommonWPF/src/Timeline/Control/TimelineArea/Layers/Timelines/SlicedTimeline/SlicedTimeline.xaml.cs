/*
 * Lays out a horizontal strip of fixed-width Slice controls across the canvas so that together
 * they cover the visible time range, and keeps them in step with the time controller, the
 * appearance settings and the sequence cache. Init wires the three event sources and must run
 * before Update does anything. Each Update either only shifts and stretches the existing slices
 * while a span tween is in progress, or recycles off-screen slices and fills the gaps. Slices that
 * leave the strip go to a free pool, and CreateSlice reuses them before it builds new ones.
 * Appearance and sequence-source changes are pushed to pooled and active slices alike.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using VideoOS.UI.Common.WPF.Timeline.Cache;
using VideoOS.UI.Common.WPF.Timeline.Control.Controllers;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;

namespace VideoOS.UI.Common.WPF.Timeline.Control.TimelineArea.Layers.Timelines.SlicedTimeline
{
    /// <summary>
    /// Interaction logic for SlicedTimeline.xaml
    /// </summary>
    public partial class SlicedTimeline : Canvas
    {
        /// <summary>
        /// Gate checked by Update. It is set by Init and cleared by Close, so events that arrive
        /// outside that window cause no layout work.
        /// </summary>
        private bool _initialized = false;

        private TimeAndSpanController _timeAndSpanController;
        private AppearanceAndBehaviourController _appearanceAndBehaviourController;
        private ITimelineSequenceCache _timelineCache;

        /// <summary>
        /// These start empty so a slice created before Init still has a non-null info object. Init
        /// and SequenceSources property changes replace them with data built from the controller.
        /// </summary>
        private SequenceSourcesInfo _upperSequenceSourcesInfo = new SequenceSourcesInfo();
        private SequenceSourcesInfo _lowerSequenceSourcesInfo = new SequenceSourcesInfo();

        /// <summary>
        /// Active slices, kept in left-to-right time order. UpdateSlices relies on First() and
        /// Last() being the leftmost and rightmost slices.
        /// </summary>
        private List<Slice> _timelineSlices = new List<Slice>();
        /// <summary>
        /// Width in pixels of every slice. Slices are placed this many pixels apart, and the
        /// culling tests use it to tell when a slice is fully off screen.
        /// </summary>
        const int SLICE_WIDTH = 100;
        /// <summary>
        /// Pool of detached slices, reused by CreateSlice before any new Slice is built. Its
        /// members keep receiving appearance and source updates so they are current when reused.
        /// </summary>
        private List<Slice> _freeTimelineSlices = new List<Slice>();

        /// <summary>
        /// Zoom level the current slices were built for. When it no longer matches the controller,
        /// the whole strip is rebuilt. It starts at 0, so the first non-zero zoom seen triggers a
        /// rebuild.
        /// </summary>
        private long _lastTicksPerPixel;

        /// <summary>
        /// Set while tween-mode layout has been used and a full relayout is still owed. While it is
        /// set, Update keeps using the cheap path even after IsSpanTweening turns false, until the
        /// tween-complete event clears it.
        /// </summary>
        private bool _delayedSpanTweenUpdatePending = false;

        /// <summary>
        /// Standard (by VS requirement) constructor.
        /// </summary>
        public SlicedTimeline()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Init, must be called before the graph can be operational.
        /// 
        /// Called from the outside, from parent container.
        /// </summary> 
        public void Init(TimeAndSpanController timeAndSpanController, AppearanceAndBehaviourController appearanceAndBehaviourController, ITimelineSequenceCache timelineCache)
        {
            // Stores the collaborators that every later method reads. Update, hit testing and
            // slice creation all dereference them, so they are unusable before this runs.
            _timeAndSpanController = timeAndSpanController;
            _appearanceAndBehaviourController = appearanceAndBehaviourController;
            _timelineCache = timelineCache;

            _timeAndSpanController.TimelinePixelTimesChanged += _timeAndSpanController_TimelinePixelTimesChangedEvent;
            _timeAndSpanController.TimelineSpanTweenComplete += _timeAndSpanController_TimelineSpanTweenCompleteEvent;

            _appearanceAndBehaviourController.PropertyChanged += _appearanceAndBehaviourController_PropertyChanged;

            _timelineCache.NewSequencesAvailable += _timelineCache_NewSequencesAvailableEvent;

            // Splits the controller's configured sources into the upper and lower sets that each
            // slice is given.
            _upperSequenceSourcesInfo = new SequenceSourcesInfo(_appearanceAndBehaviourController.UpperSequenceSources);
            _lowerSequenceSourcesInfo = new SequenceSourcesInfo(_appearanceAndBehaviourController.LowerSequenceSources);

            // Set before the calls below, because Update returns immediately while this is false.
            // The two Set calls matter when Init runs again after Close, since earlier slices and
            // pooled slices still exist then.
            _initialized = true;

            SetAppearancesOfAllSlices();
            SetSequenceSourcesOfAllSlices();
            Update();
        }

        /// <summary>
        /// Cleanup
        /// 
        /// Called from the outside, from parent container.
        /// </summary>        
        public void Close()
        {
            // Unsubscribes the same four handlers Init added, so the controllers and the cache no
            // longer call into this control. Existing slices and the pool are left in place.
            _timeAndSpanController.TimelinePixelTimesChanged -= _timeAndSpanController_TimelinePixelTimesChangedEvent;
            _timeAndSpanController.TimelineSpanTweenComplete -= _timeAndSpanController_TimelineSpanTweenCompleteEvent;

            _appearanceAndBehaviourController.PropertyChanged -= _appearanceAndBehaviourController_PropertyChanged;

            _timelineCache.NewSequencesAvailable -= _timelineCache_NewSequencesAvailableEvent;

            _initialized = false;
        }

        /// <summary>
        /// Hit test for the upper band. X must lie within [0, ActualWidth) and Y within [offset,
        /// offset + height), with both bounds taken from the same Slice layout helpers the slices
        /// use.
        /// </summary>
        public bool IsPointOverUpperTimeline(Point point)
        {
            if (point.X >= 0 && point.X < ActualWidth)
            {
                int upperOffset = Slice.GetUpperTimelineOffset(_appearanceAndBehaviourController.TimelineAreaDisplayMode == TimelineAreaDisplayMode.Narrow);
                // The band height depends on whether any of the three upper lines is shown and on
                // narrow mode, so hiding every upper line changes the hit area.
                int height = Slice.GetTimelineHeight(_appearanceAndBehaviourController.ShowUpperTimelineTopLine || _appearanceAndBehaviourController.ShowUpperTimelineBottomLine || _appearanceAndBehaviourController.ShowUpperTimelineCustomDataLine, _appearanceAndBehaviourController.TimelineAreaDisplayMode == TimelineAreaDisplayMode.Narrow);
                if (point.Y >= upperOffset && point.Y < upperOffset + height)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Hit test for the lower band, built like the upper one. The lower band's offset depends
        /// on whether any upper line is shown, so the lower band moves when the upper lines are
        /// hidden.
        /// </summary>
        public bool IsPointOverLowerTimeline(Point point)
        {
            if (point.X >= 0 && point.X < ActualWidth)
            {
                int lowerOffset = Slice.GetLowerTimelineOffset(_appearanceAndBehaviourController.ShowUpperTimelineTopLine || _appearanceAndBehaviourController.ShowUpperTimelineBottomLine || _appearanceAndBehaviourController.ShowUpperTimelineCustomDataLine, _appearanceAndBehaviourController.TimelineAreaDisplayMode == TimelineAreaDisplayMode.Narrow);
                int height = Slice.GetTimelineHeight(_appearanceAndBehaviourController.ShowLowerTimelineTopLine || _appearanceAndBehaviourController.ShowLowerTimelineBottomLine || _appearanceAndBehaviourController.ShowLowerTimelineCustomDataLine, _appearanceAndBehaviourController.TimelineAreaDisplayMode == TimelineAreaDisplayMode.Narrow);
                if (point.Y >= lowerOffset && point.Y < lowerOffset + height)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Sorts controller property changes into three groups. Visual settings re-style the
        /// slices, a change to the source list rebuilds the upper and lower info, and any other
        /// property is ignored.
        /// </summary>
        private void _appearanceAndBehaviourController_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == AppearanceAndBehaviourController.PropertyNames.TimelineAreaDisplayMode.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowUpperTimelineTopLine.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowUpperTimelineBottomLine.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowUpperTimelineCustomDataLine.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowLowerTimelineTopLine.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowLowerTimelineBottomLine.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowLowerTimelineCustomDataLine.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.SequenceSourceVisualAppearanceFillTopLineLowZOrderBrush.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.SequenceSourceVisualAppearanceFillTopLineHighZOrderBrush.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.SequenceSourceVisualAppearanceFillBottomLineLowZOrderBrush.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.SequenceSourceVisualAppearanceFillBottomLineHighZOrderBrush.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.SequenceSourceVisualAppearanceMarkerImage.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.SequenceSourceVisualAppearanceFillExtraZOrder1Brush.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.SequenceSourceVisualAppearanceFillExtraZOrder2Brush.ToString())
            {
                SetAppearancesOfAllSlices();
            }
            else if (e.PropertyName == AppearanceAndBehaviourController.PropertyNames.SequenceSources.ToString())
            {
                // New info objects are built rather than edited, then handed to every slice,
                // pooled ones included.
                _upperSequenceSourcesInfo = new SequenceSourcesInfo(_appearanceAndBehaviourController.UpperSequenceSources);
                _lowerSequenceSourcesInfo = new SequenceSourcesInfo(_appearanceAndBehaviourController.LowerSequenceSources);
                SetSequenceSourcesOfAllSlices();
            }
        }

        /// <summary>
        /// Applies the controller's current display mode, line visibility, brushes and marker image
        /// to active and pooled slices. CreateSlice does not restyle a reused slice, so the pool
        /// must be kept current here.
        /// </summary>
        private void SetAppearancesOfAllSlices()
        {
            foreach (Slice slice in _timelineSlices)
            {
                slice.SetSliceAppearance(_appearanceAndBehaviourController.TimelineAreaDisplayMode == TimelineAreaDisplayMode.Narrow, _appearanceAndBehaviourController.ShowUpperTimelineTopLine,
                                         _appearanceAndBehaviourController.ShowUpperTimelineBottomLine, _appearanceAndBehaviourController.ShowUpperTimelineCustomDataLine,
                                         _appearanceAndBehaviourController.ShowLowerTimelineTopLine, _appearanceAndBehaviourController.ShowLowerTimelineBottomLine,
                                         _appearanceAndBehaviourController.ShowLowerTimelineCustomDataLine, _appearanceAndBehaviourController.SequenceSourceVisualAppearanceFillTopLineLowZOrderBrush,
                                         _appearanceAndBehaviourController.SequenceSourceVisualAppearanceFillTopLineHighZOrderBrush,
                                         _appearanceAndBehaviourController.SequenceSourceVisualAppearanceFillBottomLineLowZOrderBrush, _appearanceAndBehaviourController.SequenceSourceVisualAppearanceFillBottomLineHighZOrderBrush,
                                         _appearanceAndBehaviourController.SequenceSourceVisualAppearanceMarkerImage, _appearanceAndBehaviourController.SequenceSourceVisualAppearanceFillExtraZOrder1Brush,
                                         _appearanceAndBehaviourController.SequenceSourceVisualAppearanceFillExtraZOrder2Brush);
            }
            // Pooled slices receive the same call, so a slice that re-enters the strip later does
            // not show outdated styling.
            foreach (Slice slice in _freeTimelineSlices)
            {
                slice.SetSliceAppearance(_appearanceAndBehaviourController.TimelineAreaDisplayMode == TimelineAreaDisplayMode.Narrow, _appearanceAndBehaviourController.ShowUpperTimelineTopLine,
                                         _appearanceAndBehaviourController.ShowUpperTimelineBottomLine, _appearanceAndBehaviourController.ShowUpperTimelineCustomDataLine,
                                         _appearanceAndBehaviourController.ShowLowerTimelineTopLine, _appearanceAndBehaviourController.ShowLowerTimelineBottomLine,
                                         _appearanceAndBehaviourController.ShowLowerTimelineCustomDataLine, _appearanceAndBehaviourController.SequenceSourceVisualAppearanceFillTopLineLowZOrderBrush,
                                         _appearanceAndBehaviourController.SequenceSourceVisualAppearanceFillTopLineHighZOrderBrush,
                                         _appearanceAndBehaviourController.SequenceSourceVisualAppearanceFillBottomLineLowZOrderBrush, _appearanceAndBehaviourController.SequenceSourceVisualAppearanceFillBottomLineHighZOrderBrush,
                                         _appearanceAndBehaviourController.SequenceSourceVisualAppearanceMarkerImage, _appearanceAndBehaviourController.SequenceSourceVisualAppearanceFillExtraZOrder1Brush,
                                         _appearanceAndBehaviourController.SequenceSourceVisualAppearanceFillExtraZOrder2Brush);
            }
        }

        /// <summary>
        /// Hands the current upper and lower source info to active and pooled slices, for the same
        /// reuse reason as the appearance update.
        /// </summary>
        private void SetSequenceSourcesOfAllSlices()
        {
            foreach (Slice slice in _timelineSlices)
                slice.SetSequenceSourcesInfo(_upperSequenceSourcesInfo, _lowerSequenceSourcesInfo);
            foreach (Slice slice in _freeTimelineSlices)
                slice.SetSequenceSourcesInfo(_upperSequenceSourcesInfo, _lowerSequenceSourcesInfo);
        }

        /// <summary>
        /// Reacts to new cache data by invalidating each active slice whose time span overlaps at
        /// least one result. Slices elsewhere and pooled slices are not touched.
        /// </summary>
        private void _timelineCache_NewSequencesAvailableEvent(object sender, SequenceSourcesEventArgs e)
        {
            int index = 0;
            foreach (Slice slice in _timelineSlices)
            {
                index++;
                foreach (SourceQueryResult sourceQueryResult in e.Results)
                {                    
                    // A slice covers [BeginTime, EndTime], so a result outside the visible strip
                    // invalidates nothing.
                    if (sourceQueryResult.IntersectsWith(slice.BeginTime, slice.EndTime))
                    {
                        slice.Invalidate();
                        // One overlapping result is enough, so each slice is invalidated at most
                        // once per event however many results overlap it.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// A new size changes ActualWidth, which decides how many slices are needed on the right.
        /// </summary>
        private void Canvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Update();
        }

        private void _timeAndSpanController_TimelinePixelTimesChangedEvent(object sender, EventArgs e)
        {
            Update();
        }

        /// <summary>
        /// Runs the full relayout that tween-mode updates put off. It does nothing if no Update
        /// happened during the tween.
        /// </summary>
        private void _timeAndSpanController_TimelineSpanTweenCompleteEvent(object sender, EventArgs e)
        {
            if (_delayedSpanTweenUpdatePending)
            {
                _delayedSpanTweenUpdatePending = false;
                // The flag is cleared first so the queued Update takes the full path. The Update
                // is posted at Loaded priority instead of being called directly.
                Dispatcher.BeginInvoke(DispatcherPriority.Loaded,
                    new Action(() =>
                    {
                        Update();
                    }));
            }
        }

        /// <summary>
        /// Positions slices from the controller's time-to-pixel mapping. The tween path only
        /// transforms the existing slices, while the full path also adds, removes and redraws them.
        /// </summary>
        private void Update()
        {
            if (!_initialized)
                return;

            if (_timeAndSpanController.IsSpanTweening || _delayedSpanTweenUpdatePending)
            {
                // If span is currently tweening only update left position and scale so it doesn't recalculate too often
                foreach (Slice slice in _timelineSlices)
                {
                    // Moves the slice to where its begin time now maps, without rebuilding its
                    // content.
                    Canvas.SetLeft(slice, (int)_timeAndSpanController.GetPixelOffset(slice.BeginTime));

                    // Stretches the slice by the ratio of its build zoom to the current zoom.
                    // Example: a slice built at 1000 ticks per pixel, viewed at 2000, gets scale
                    // 0.5, so its 100 pixels draw as 50.
                    double scale = slice.PixelTimeSpan.Ticks / (double)_timeAndSpanController.GetTicksPerPixel();
                    slice.RenderTransform = new ScaleTransform(scale, 1);
                }

                // Records that a full relayout is owed once the tween completes.
                _delayedSpanTweenUpdatePending = true;

                return;
            }

            // Whether every slice must redraw. This is true only when the zoom level changed and
            // the strip was rebuilt.
            bool doUpdate = UpdateSlices();

            // Slices kept from the last layout still need new positions after a scroll, because
            // their begin times map to different pixels.
            foreach (Slice slice in _timelineSlices)
            {
                int xBeginPixel = _timeAndSpanController.GetPixelOffset(slice.BeginTime);
                Canvas.SetLeft(slice, (int)xBeginPixel);
            }

            // After a scroll alone, kept slices keep their content, and new ones have either been
            // updated in CreateSlice or are fresh.
            if (doUpdate)
            {
                foreach (Slice slice in _timelineSlices)
                    slice.Update();
            }
        }

        /// <summary>
        /// Brings the strip into line with the current zoom level and width. It drops slices that
        /// are fully off screen, then fills gaps on both sides in 100-pixel steps. It returns true
        /// only when a zoom change forced a rebuild.
        /// </summary>
        private bool UpdateSlices() // returns if there is a need for updating the slice (if any has been removed/added slice doesn't need updating)
        {
            bool doUpdate = false;

            // A zoom change makes every slice's time span wrong. All slices are detached, pooled
            // and rebuilt from scratch below.
            if (_lastTicksPerPixel != _timeAndSpanController.GetTicksPerPixel())
            {
                _lastTicksPerPixel = _timeAndSpanController.GetTicksPerPixel();
                Children.Clear();
                // These slices keep whatever tween scale they had. CreateSlice resets it when it
                // reuses one.
                _freeTimelineSlices.AddRange(_timelineSlices);
                _timelineSlices.Clear();
                doUpdate = true;
            }

            // Drops slices on the left whose right edge is below 0. A slice that is partly
            // visible, such as one at -70, is kept.
            while (_timelineSlices.Count > 0 && _timeAndSpanController.GetPixelOffset(_timelineSlices.First().BeginTime) + SLICE_WIDTH < 0)
                RemoveSlice(_timelineSlices.First());

            // Drops slices on the right that start at or past ActualWidth.
            while (_timelineSlices.Count > 0 && _timeAndSpanController.GetPixelOffset(_timelineSlices.Last().BeginTime) >= ActualWidth)
                RemoveSlice(_timelineSlices.Last());

            // With zero ticks per pixel, pixel offsets cannot be mapped back to times, so no
            // slices are built.
            if (_timeAndSpanController.GetTicksPerPixel() > 0)
            {
                // With an empty strip, the first slice is anchored at the timeline's minimum time,
                // and the loops below extend from it.
                if (_timelineSlices.Count == 0)
                    _timelineSlices.Add(CreateSlice(_timeAndSpanController.GetTimelineMinTime(), SLICE_WIDTH));

                // Adds slices on the left until the first one starts at or before pixel 0. Each
                // new begin time is the time one slice-width to the left of the current first
                // slice.
                while (_timeAndSpanController.GetPixelOffset(_timelineSlices.First().BeginTime) > 0)
                    _timelineSlices.Insert(0, CreateSlice(_timeAndSpanController.GetPixelTime(_timeAndSpanController.GetPixelOffset(_timelineSlices.First().BeginTime) - SLICE_WIDTH), SLICE_WIDTH));

                // Adds slices on the right until the strip reaches ActualWidth. Example: with
                // width 350 and a first slice at -70, slices follow at 30, 130, 230 and 330. The
                // loop stops there because 430 is not below 350.
                while (_timeAndSpanController.GetPixelOffset(_timelineSlices.Last().BeginTime) + SLICE_WIDTH < ActualWidth)
                    _timelineSlices.Add(CreateSlice(_timeAndSpanController.GetPixelTime(_timeAndSpanController.GetPixelOffset(_timelineSlices.Last().BeginTime) + SLICE_WIDTH), SLICE_WIDTH));
            }

            return doUpdate;
        }

        /// <summary>
        /// Deactivates the slice, removes it from the canvas and from the active list, and puts it
        /// in the pool. The while loops in UpdateSlices depend on the list shrinking each time.
        /// </summary>
        private void RemoveSlice(Slice slice)
        {
            slice.Active = false;
            Children.Remove(slice);
            _timelineSlices.Remove(slice);
            _freeTimelineSlices.Add(slice);
        }

        /// <summary>
        /// Takes a slice from the pool or builds a new one, assigns its time and zoom, and adds it
        /// to the canvas. It does not insert the slice into _timelineSlices; the caller decides
        /// where it goes.
        /// </summary>
        private Slice CreateSlice(DateTime beginTime, int width)
        {
            bool doUpdate;
            Slice newSlice;
            if (_freeTimelineSlices.Count > 0)
            {
                // Reuses the oldest pooled slice. Its styling and source info are already current
                // because the Set*OfAllSlices methods also cover the pool.
                newSlice = _freeTimelineSlices[0];
                _freeTimelineSlices.RemoveAt(0);
                // Clears any scale left from tween-mode layout, because the slice is about to be
                // rebuilt for the current zoom.
                newSlice.RenderTransform = new ScaleTransform(1, 1);
                doUpdate = true;
            }
            else
            {
                // A new slice gets the canvas's Height plus the current source info and
                // appearance, since it never passed through the pool updates.
                newSlice = new Slice(_timelineCache);
                newSlice.Height = Height;
                newSlice.SetSequenceSourcesInfo(_upperSequenceSourcesInfo, _lowerSequenceSourcesInfo);
                newSlice.SetSliceAppearance(_appearanceAndBehaviourController.TimelineAreaDisplayMode == TimelineAreaDisplayMode.Narrow, _appearanceAndBehaviourController.ShowUpperTimelineTopLine,
                                            _appearanceAndBehaviourController.ShowUpperTimelineBottomLine, _appearanceAndBehaviourController.ShowUpperTimelineCustomDataLine,
                                            _appearanceAndBehaviourController.ShowLowerTimelineTopLine, _appearanceAndBehaviourController.ShowLowerTimelineBottomLine,
                                            _appearanceAndBehaviourController.ShowLowerTimelineCustomDataLine, _appearanceAndBehaviourController.SequenceSourceVisualAppearanceFillTopLineLowZOrderBrush,
                                            _appearanceAndBehaviourController.SequenceSourceVisualAppearanceFillTopLineHighZOrderBrush,
                                            _appearanceAndBehaviourController.SequenceSourceVisualAppearanceFillBottomLineLowZOrderBrush, _appearanceAndBehaviourController.SequenceSourceVisualAppearanceFillBottomLineHighZOrderBrush,
                                            _appearanceAndBehaviourController.SequenceSourceVisualAppearanceMarkerImage, _appearanceAndBehaviourController.SequenceSourceVisualAppearanceFillExtraZOrder1Brush,
                                            _appearanceAndBehaviourController.SequenceSourceVisualAppearanceFillExtraZOrder2Brush);

                // A new slice is not updated here. Update redraws every slice after a zoom change,
                // and otherwise the slice is left undrawn.
                doUpdate = false;
            }

            newSlice.BeginTime = beginTime;
            newSlice.Width = width; // must set width so marker can't end up outside its allowed range
            // Records the zoom level the slice is built for. The tween path divides this by the
            // current ticks per pixel to get its scale.
            newSlice.PixelTimeSpan = new TimeSpan(_timeAndSpanController.GetTicksPerPixel());
            newSlice.SnapsToDevicePixels = true;
            newSlice.Active = true;

            Children.Add(newSlice);

            // A reused slice still holds content from its old time range, so it redraws at once
            // for the new begin time.
            if (doUpdate)
                newSlice.Update();
            return newSlice;
        }
    }
}
