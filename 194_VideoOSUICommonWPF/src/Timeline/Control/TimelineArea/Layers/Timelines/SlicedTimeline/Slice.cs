using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VideoOS.UI.Common.WPF.Timeline.Cache;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;
using VideoOS.UI.Common.WPF.Utils.Threading;

namespace VideoOS.UI.Common.WPF.Timeline.Control.TimelineArea.Layers.Timelines.SlicedTimeline
{
    /// <summary>
    /// The slice is an instance of an object that presents a timeline (percentage bar) for part of the timespan showed on the 
    /// screen.  It consists of the drawing of rectangles of different colors; typically a very long rectangle for the top line, the
    /// bottom line, or where one is shorter to allow for ends on the other line.
    /// </summary>
    internal class Slice : FrameworkElement, IDisposable
    {
        #region Member variables
        private class StreamGeometryDrawingObject
        {
            private class RectangleGeometry
            {
                public Brush Brush { get; private set; }

                public Pen Pen { get; private set; }

                public StreamGeometry Geometry { get; private set; }

                public RectangleGeometry(Brush brush, Pen pen, StreamGeometry geometry)
                {
                    Brush = brush;
                    Pen = pen;
                    Geometry = geometry;
                }
            }

            private IList<RectangleGeometry> _geometries = new List<RectangleGeometry>();

            public void DrawRectangle(Brush brush, Pen pen, Rect rect)
            {
                // DrawingContext API is not thread safe, a mutable geometry stream has an easy thread safe API. 
                StreamGeometry geometry = new StreamGeometry();

                using (StreamGeometryContext context = geometry.Open())
                {
                    // The figure is closed and filled, so three PolyLineTo points complete the
                    // rectangle back to TopLeft.
                    context.BeginFigure(rect.TopLeft, true /* is filled */, true /* is closed */);
                    context.PolyLineTo(new [] { rect.TopRight, rect.BottomRight, rect.BottomLeft }, true /* is stroked */, false /* is smooth join */);
                }
                // Freezing makes the geometry usable from the UI thread even though it was built
                // on the background thread.
                geometry.Freeze();

                RectangleGeometry drawing = new RectangleGeometry(brush, pen, geometry);
                _geometries.Add(drawing);
            }

            /// <summary>
            /// StreamGeometryDrawingObject is not thread safe; the same rules apply as the geometry library.
            /// </summary>
            public void Render( DrawingContext drawingObject)
            {
                // Geometries render in insertion order, so later DrawRectangle calls paint over
                // earlier ones. This is what gives the high-Z-order brushes and the markers
                // priority.
                foreach (var geometry in _geometries)
                {
                    drawingObject.DrawGeometry(geometry.Brush, geometry.Pen, geometry.Geometry);
                }
            }

            public override string ToString()
            { 
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, "[StreamGeometryDrawingObject] _geometries.Count = {0}", _geometries.Count);
            }
        }

        private static TaskScheduler _backgroundTaskScheduler;
        private ITimelineSequenceCache _timelineCache;
        
        //
        // Slice always allows for a double height timeline, so if no automatic recording is used, it displays
        // two lines instead of one. Only using one line is fully possible too. should one be interested in doing so.
        //
        private bool _isNarrow = false;
        private bool _showUpperTimelineTopLine;
        private bool _showUpperTimelineBottomLine;
        private bool _showUpperTimelineCustomDataLine;
        private bool _showLowerTimelineTopLine;
        private bool _showLowerTimelineBottomLine;
        private bool _showLowerTimelineCustomDataLine;

        //
        // Brushes.
        //
        Brush _topLineLowZOrderBrush;
        Brush _topLineHighZOrderBrush;
        Brush _bottomLineLowZOrderBrush;
        Brush _bottomLineHighZOrderBrush;
        Brush _customDataDefaultBrush;
        ImageBrush _markerImageBrush;
        Brush _fillExtraZOrder1Brush;
        Brush _fillExtraZOrder2Brush;
        int _markerImageBrushImageSourceWidth;
        int _markerImageBrushImageSourceHeight;

        //
        // Invalidation structures.
        //        
        private bool _isInvalidated = false;
        private bool IsInvalidated 
        {
            get 
            { 
                return _isInvalidated; 
            }

            set
            {
                _isInvalidated = value;
            }
        }

        //
        // Drawing object.
        //
        private StreamGeometryDrawingObject _streamDrawingObject = null;
        private StreamGeometryDrawingObject StreamDrawingObject
        {
            get
            {
                return _streamDrawingObject;
            }

            set
            {
                // Inactive slices never keep a drawing. Each assignment requests a repaint,
                // including assignments of null.
                _streamDrawingObject = Active ? value : null;
                InvalidateVisual();
            }
        }

        //
        // Slice parameters.
        //
        private bool _active = false;
        public bool Active
        {
            // A slice with zero width is never active, so it is neither built nor rendered.
            get { return _active && Width > 0.0d; }

            set
            {
                if (_active != value)
                {
                    _active = value;
                    Invalidate();
                }
            }
        }

        private DateTime _beginTime = DateTime.MinValue; 
        public DateTime BeginTime
        {
            get { return _beginTime; }
            
            set
            {
                if (_beginTime !=  value)
                {
                    _beginTime = value;
                    Invalidate();
                }
            }
        }

        private TimeSpan _pixelTimeSpan = TimeSpan.Zero; 
        public TimeSpan PixelTimeSpan
        {
            get { return _pixelTimeSpan; }

            set
            {
                if (_pixelTimeSpan != value)
                {
                    _pixelTimeSpan = value;
                    Invalidate();
                }
            }
        }

        private long _cachedWith;
        public int CachedWith
        {
            get
            {
                // The value is stored as a long so Interlocked.Read and Exchange can be used, and
                // it reads back truncated to int.
                return (int)System.Threading.Interlocked.Read(ref _cachedWith);
            }
            set
            {
                // Exchange returns the previous value, so invalidation happens only when the
                // cached width actually changes.
                if (value != System.Threading.Interlocked.Exchange(ref _cachedWith, (long)value))
                {
                    Invalidate();
                }

            }
        }

        public DateTime EndTime
        {
            // EndTime is BeginTime + PixelTimeSpan * Width. For example, 500 ms per pixel across
            // 200 pixels ends 100 seconds after BeginTime.
            get { return BeginTime.AddMilliseconds(PixelTimeSpan.TotalMilliseconds * Width); }
        }

        private SequenceSourcesInfo _upperSequenceSourcesInfo = new SequenceSourcesInfo();
        private SequenceSourcesInfo _lowerSequenceSourcesInfo = new SequenceSourcesInfo();
        private CancellationTokenSource _buildDrawingObjectCancellation = new CancellationTokenSource();
        #endregion

        #region Public methods

        public Slice(ITimelineSequenceCache timelineCache)
        {
            // There is one scheduler for all slices. Invoke runs on the new dispatcher thread, so
            // FromCurrentSynchronizationContext there captures that thread's context, not the UI
            // one.
            if (_backgroundTaskScheduler == null)
            {
                //
                // Initialize a background task scheduler (actually a dispatcher thread) to run callbacks that are
                // not associated with any running main application.  This is necessary to prevent these callbacks
                // from potentially running on the main (UI) thread itself.
                //
                DispatcherExtension.Create("Background slice renderer").Invoke(() => _backgroundTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext(), System.Windows.Threading.DispatcherPriority.ContextIdle);
            }

            //
            // Remember the cache we'll use to prefile the data for this slice.
            //
            _timelineCache = timelineCache;

            //
            // Allow the slice to disregard the scaling that WPF usually applies so the images are pixel
            // perfect at the monitor resolution.
            //
            SnapsToDevicePixels = true;

            //
            // Hook up our Unload and Load events so we can stop using up CPU resources when no longer used.
            //
            Loaded += Slice_Loaded;
            Unloaded += Slice_Unloaded;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == WidthProperty)
            {
                // The cast truncates a fractional width, so 120.7 becomes 120.
                CachedWith = (int)(double)e.NewValue;
            }
        }

        /// <summary>
        /// Unload event also cleans out any background drawings to minimize overhead of offscreen slices.
        /// </summary>
        private void Slice_Unloaded(object sender, RoutedEventArgs e)
        {
            // Offscreen slices drop their drawing to save memory, and a later Load rebuilds it.
            StreamDrawingObject = null;
        }

        /// <summary>
        /// Load event builds out background image unless one exists already (reload without data changes)
        /// </summary>
        private void Slice_Loaded(object sender, RoutedEventArgs e)
        {
            // A slice reloaded with its drawing intact keeps it, with no rebuild.
            if (StreamDrawingObject == null)
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Store the sequence source specific variables we'll need during draw operations
        /// </summary>
        public void SetSequenceSourcesInfo(SequenceSourcesInfo upperSequenceSourcesInfo, SequenceSourcesInfo lowerSequenceSourcesInfo)
        {
            _upperSequenceSourcesInfo = upperSequenceSourcesInfo;
            _lowerSequenceSourcesInfo = lowerSequenceSourcesInfo;
            Invalidate();
        }

        /// <summary>
        /// Store all the appearance attributes during draw routines.
        /// </summary>        
        public void SetSliceAppearance(bool isNarrow, bool showUpperTimelineTopLine, bool showUpperTimelineBottomLine, bool showUpperTimelineCustomDataLine, bool showLowerTimelineTopLine, bool showLowerTimelineBottomLine, bool showLowerTimelineCustomDataLine, Brush topLineLowZOrderBrush, Brush topLineHighZOrderBrush, Brush bottomLineLowZOrderBrush, Brush bottomLineHighZOrderBrush, BitmapImage markerImage, Brush fillExtraZOrder1Brush, Brush fillExtraZOrder2Brush)
        {
            _isNarrow = isNarrow;
            _showUpperTimelineTopLine = showUpperTimelineTopLine;
            _showUpperTimelineBottomLine = showUpperTimelineBottomLine;
            _showUpperTimelineCustomDataLine = showUpperTimelineCustomDataLine;
            _showLowerTimelineTopLine = showLowerTimelineTopLine;
            _showLowerTimelineBottomLine = showLowerTimelineBottomLine;
            _showLowerTimelineCustomDataLine = showLowerTimelineCustomDataLine;
            _topLineLowZOrderBrush = topLineLowZOrderBrush;
            _topLineHighZOrderBrush = topLineHighZOrderBrush;
            _bottomLineLowZOrderBrush = bottomLineLowZOrderBrush;
            _bottomLineHighZOrderBrush = bottomLineHighZOrderBrush;
            // Custom data without its own brush is always drawn in light blue, whatever the caller
            // passes.
            _customDataDefaultBrush = new SolidColorBrush(Colors.LightBlue);
            _markerImageBrush = new ImageBrush(markerImage);
            _markerImageBrush.AlignmentY = AlignmentY.Top;
            _markerImageBrush.TileMode = TileMode.None;
            _markerImageBrush.Stretch = Stretch.None;
            _fillExtraZOrder1Brush = fillExtraZOrder1Brush;
            _fillExtraZOrder2Brush = fillExtraZOrder2Brush;
            // Without a marker image the marker size is 0, so marker rectangles have no area.
            if (markerImage != null)
            {
                _markerImageBrushImageSourceWidth = (int)markerImage.Width;
                _markerImageBrushImageSourceHeight = (int)markerImage.Height;
            }
            else
            {
                _markerImageBrushImageSourceWidth = 0;
                _markerImageBrushImageSourceHeight = 0;
            }

            Invalidate();
        }

        public void Update()
        {
            Invalidate();
            // Invalidate cancels any running background build and queues an update. That queued
            // update then finds the flag already cleared by the synchronous build below, so it
            // does nothing.
            DoUpdate(true);
        }

        private void UpdateAsync()
        {
           DoUpdate(false);
        }

        private void DoUpdate(bool updateOnUiThread)
        {
             if (Active)
            {
                // Several queued UpdateAsync calls can follow one burst of Invalidate calls. Only
                // the first finds IsInvalidated set and builds; the rest do nothing.
                if (updateOnUiThread ||  IsInvalidated)
                {
                    // The flag is cleared before building, so an Invalidate that arrives during
                    // the build sets it again and schedules another build.
                    IsInvalidated = false;

                    if (updateOnUiThread)
                    {
                        // The synchronous path cannot be cancelled and replaces the drawing
                        // immediately.
                        StreamGeometryDrawingObject drawingObject = BuildDrawingObject((int)Width, CancellationToken.None);

                        StreamDrawingObject = drawingObject;
                    }else
                    {
                        // Each background build gets a fresh token source, so cancelling an
                        // earlier build through Invalidate does not cancel this one.
                        _buildDrawingObjectCancellation = new CancellationTokenSource();

                        // The width is passed as task state, so the build uses the width at
                        // scheduling time even if Width changes while it runs.
                        Task<StreamGeometryDrawingObject> buildDrawingObject = new Task<StreamGeometryDrawingObject>((w) => BuildDrawingObject((int)w, _buildDrawingObjectCancellation.Token), (int)Width, _buildDrawingObjectCancellation.Token);

                        // The result is assigned on the synchronization context captured here,
                        // which is the UI dispatcher because DoUpdate runs from a dispatcher
                        // callback. If Invalidate cancels the token first, this continuation does
                        // not run, so a stale drawing never replaces a newer one.
                        buildDrawingObject.ContinueWith((Task<StreamGeometryDrawingObject> t) =>
                        {
                            return StreamDrawingObject = t.Result;
                        }, _buildDrawingObjectCancellation.Token, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());

                        // A failed build clears the drawing, so the slice shows nothing instead of
                        // outdated content.
                        buildDrawingObject.ContinueWith<StreamGeometryDrawingObject>((Task<StreamGeometryDrawingObject> t) =>
                        {
                            StreamDrawingObject = null;
                            return null;
                        }, TaskContinuationOptions.OnlyOnFaulted);

                        // The build runs on the shared background dispatcher thread, not on the UI
                        // thread or the thread pool.
                        buildDrawingObject.Start(_backgroundTaskScheduler);

                    }
                }
            }
            else
            {
                //
                // Always clean out the drawing object of an inactive slice.
                //
                StreamDrawingObject = null;
            }
        }

        /// <summary>
        /// Invalidate the slice content to trigger an image rebuild as soon as the right circumstances allow for it.
        /// </summary>
        public void Invalidate()
        {
            //
            // Cancel any ongoing drawing object request, the request with new data will necessarily supersede ongoing builds.
            //
            _buildDrawingObjectCancellation.Cancel();

            //
            // If this slice isn't active, there is no need to update the content and we can return to
            // the caller right away.
            //
            if (!Active || !IsLoaded)
            {
                return;
            }

            //
            // Register that the slice was invalidated.
            //
            IsInvalidated = true;

            //
            // Use the dispatcher to invoke the update function as soon as all other high-priority work
            // has completed.  We also aggregate multiple invalidate operations into one by first removing
            // existing requests from the dispatcher.
            //
            // When updating the content, all required rendering is carried out and the result is assigned
            // to the visual brush.  What will happen next depends on whether the slice is visible and then 
            // on how close to the visible area it is:
            //
            // -Visible slices are repainted automatically as soon as the brush is updated.
            // -Slices that are close to the visible area are not repainted, but will be repainted promptly 
            //	as soon as they start slightly entering the visible area.
            // -Slices that are offscreen are not repainted, and will not be repainted until they move close 
            //	to the visible area (this is done by the management foundation for this class just before load).
            // - If a slice has not been invalidated, we rely on the caller to invoke Invalidate when the bitmap
            //   would regenerate to a different result.
            //
            DispatcherExtension.BeginInvoke(Dispatcher, new Action(UpdateAsync));
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);


                // A drawing can outlive the Active state between a property change and the next
                // update, so Active is checked again here.
                if (Active && StreamDrawingObject != null)
                {
                    //
                    // Paint colored segments into the context where sequence info exists.
                    //
                    StreamDrawingObject.Render(drawingContext);
                }

        }

        public void Dispose()
        {
            _buildDrawingObjectCancellation.Dispose();
        }
        
        #endregion

        #region Private methods

        private StreamGeometryDrawingObject BuildDrawingObject(int width, CancellationToken token)
        {
            StreamGeometryDrawingObject drawingContext = new StreamGeometryDrawingObject();

            DrawContent(drawingContext, width, token);

            return drawingContext;
        }


        private void DrawContent( StreamGeometryDrawingObject drawingObject, int width, CancellationToken token)
        {
            bool showUpperTimeline = _showUpperTimelineTopLine || _showUpperTimelineBottomLine || _showUpperTimelineCustomDataLine;
            bool showLowerTimeline = _showLowerTimelineTopLine || _showLowerTimelineBottomLine || _showLowerTimelineCustomDataLine;

            if (showUpperTimeline)
            {
                // Wide layout: the upper timeline spans y 6 to 20, and the lower one starts at 26,
                // leaving a 6-pixel gap. Narrow layout: 4 to 14, then 18.
                int upperTimelineHeight = GetTimelineHeight(true, _isNarrow);
                int upperTimelineYOffset = GetUpperTimelineOffset(_isNarrow);
                DrawTimeline(drawingObject, _upperSequenceSourcesInfo, _showUpperTimelineTopLine, _showUpperTimelineBottomLine, _showUpperTimelineCustomDataLine, upperTimelineYOffset, width, token);
            }

            if (showLowerTimeline)
            {
                int lowerTimelineHeight = GetTimelineHeight(true, _isNarrow);
                // When the upper timeline is hidden, the lower timeline moves up to the upper
                // timeline's position.
                int lowerTimelineYOffset = GetLowerTimelineOffset(showUpperTimeline, _isNarrow);
                DrawTimeline(drawingObject, _lowerSequenceSourcesInfo, _showLowerTimelineTopLine, _showLowerTimelineBottomLine, _showLowerTimelineCustomDataLine, lowerTimelineYOffset, width, token);
            }
        }

        #endregion

        #region Static helper methods

        /// <summary>
        /// Determine the top of the upper timeline, based on the presentation attributes for the slice.
        /// </summary>
        public static int GetUpperTimelineOffset(bool isNarrow)
        {
            return isNarrow ? 4 : 6;
        }

        /// <summary>
        /// Determine the height of a timeline, based on the presentation attributes for the slice.
        /// </summary>
        public static int GetTimelineHeight(bool showTimeline, bool isNarrow)
        {
            return showTimeline ? (isNarrow ? 10 : 14) : 0;
        }

        /// <summary>
        /// Determine the upper position of the lower timeline, based on the presentation attributes for the slice.
        /// </summary>
        public static int GetLowerTimelineOffset(bool showUpperTimeline, bool isNarrow)
        {
            // These offsets must stay consistent with GetTimelineHeight and the line heights used
            // in DrawTimeline, or the bars overlap.
            return showUpperTimeline ? (isNarrow ? 18 : 26) : GetUpperTimelineOffset(isNarrow);
        }

        #endregion

        /// <summary>
        /// Draw the specified timeline
        /// </summary>
        private void DrawTimeline(StreamGeometryDrawingObject drawingObject, SequenceSourcesInfo sequenceSourcesInfo, bool displayTopLine, bool displayBottomLine, bool displayCustomDataLine, int yOffset, int width, CancellationToken token)
        {
            //
            // In case we use narrow mode and want to draw more than one line, the height of the lines will shorter than usual.
            //

            //
            // Painted and solid fill graphics - FillExtraZOrder1
            //
            DrawFillSequenceSources(drawingObject, sequenceSourcesInfo.FillExtraZOrder1SequenceSources, _fillExtraZOrder1Brush, width, _isNarrow ? 10 : 14, yOffset, token);

            //
            // Painted and solid fill graphics - FillExtraZOrder2
            //
            DrawFillSequenceSources(drawingObject, sequenceSourcesInfo.FillExtraZOrder2SequenceSources, _fillExtraZOrder2Brush, width, _isNarrow ? 10 : 14, yOffset, token);

            //
            // Painted and solid fill graphics - FillTopLineLowZOrder
            //
            if (displayTopLine)
            {
                int lineYOffset = yOffset;

                int lineHeight;
                // Top-line bands in wide mode are 0 to 6 with all three lines, 0 to 10 with one
                // other line, and 0 to 14 when it is alone. In narrow mode they are 4, 7 and 10
                // pixels.
                if (displayBottomLine && displayCustomDataLine)
                {
                    lineYOffset += 0;
                    lineHeight = _isNarrow ? 4 : 6;
                }
                else if (displayBottomLine || displayCustomDataLine)
                {
                    lineYOffset += 0;
                    lineHeight = _isNarrow ? 7 : 10;
                }
                else
                {
                    lineYOffset += 0;
                    lineHeight = _isNarrow ? 10 : 14;
                }

                DrawFillSequenceSources(drawingObject, sequenceSourcesInfo.FillTopLineLowZOrderSequenceSources, _topLineLowZOrderBrush, width, lineHeight, lineYOffset, token);

                //
                // Painted and solid fill graphics - FillTopLineHighZOrder
                //
                DrawFillSequenceSources(drawingObject, sequenceSourcesInfo.FillTopLineHighZOrderSequenceSources, _topLineHighZOrderBrush, width, lineHeight, lineYOffset, token);
            }

            //
            // Painted and solid fill graphics - FillBottomLineLowZOrder
            //
            if (displayBottomLine)
            {
                int lineYOffset = yOffset;
                // The bottom line starts where the top line ends. With all three lines in wide
                // mode it spans 6 to 10.
                if (displayTopLine && displayCustomDataLine)
                {
                    lineYOffset += _isNarrow ? 4 : 6;
                }
                else if (displayTopLine)
                {
                    lineYOffset += _isNarrow ? 7 : 10;
                }
                else
                {
                    lineYOffset += 0;
                }

                int lineHeight;
                if (displayTopLine && displayCustomDataLine)
                {
                    lineHeight = _isNarrow ? 3 : 4;
                }
                else if (displayTopLine)
                {
                    lineHeight = _isNarrow ? 3 : 4;
                }
                else if (displayCustomDataLine)
                {
                    // Without the top line, the bottom and custom data lines split the height. In
                    // wide mode that is 0 to 7 and 7 to 14; in narrow mode, 0 to 5 and 5 to 10.
                    lineHeight = _isNarrow ? 5 : 7;
                }
                else
                {
                    lineHeight = _isNarrow ? 10 : 14;
                }

                DrawFillSequenceSources(drawingObject, sequenceSourcesInfo.FillBottomLineLowZOrderSequenceSources, _bottomLineLowZOrderBrush, width, lineHeight, lineYOffset, token);

                //
                // Painted and solid fill graphics - FillBottomLineHighZOrder
                //
                DrawFillSequenceSources(drawingObject, sequenceSourcesInfo.FillBottomLineHighZOrderSequenceSources, _bottomLineHighZOrderBrush, width, lineHeight, lineYOffset, token);
            }

            //
            // Painted and solid fill graphics - FillCustomDataLine
            //
            if (displayCustomDataLine)
            {
                int lineYOffset = yOffset;
                // With all three lines, custom data starts at 10 in wide mode, right under the
                // bottom line's 6 to 10. It therefore shares the lowest 4 pixels with nothing
                // else.
                if (displayTopLine && displayBottomLine)
                {
                    lineYOffset += _isNarrow ? 7 : 10;
                }
                else if (displayTopLine)
                {
                    lineYOffset += _isNarrow ? 7 : 10;
                }
                else if (displayBottomLine)
                {
                    lineYOffset += _isNarrow ? 5 : 7;
                }
                else
                {
                    lineYOffset += 0;
                }

                int lineHeight;
                if (displayTopLine && displayBottomLine)
                {
                    lineHeight = _isNarrow ? 3 : 4;
                }
                else if (displayTopLine)
                {
                    lineHeight = _isNarrow ? 3 : 4;
                }
                else if (displayBottomLine)
                {
                    lineHeight = _isNarrow ? 5 : 7;
                }
                else
                {
                    lineHeight = _isNarrow ? 10 : 14;
                }

                DrawFillSequenceSources(drawingObject, sequenceSourcesInfo.FillCustomDataLineSequenceSources, _customDataDefaultBrush, width, lineHeight, lineYOffset, token);
            }


            //
            // Marker.
            //
            DrawMarkerSequenceSources(drawingObject, sequenceSourcesInfo.MarkerSequenceSources, _markerImageBrush, width, _markerImageBrushImageSourceHeight, yOffset, (_markerImageBrushImageSourceWidth - 1) / 2, _markerImageBrushImageSourceWidth, token);
        }

        private void DrawFillSequenceSources(StreamGeometryDrawingObject drawingObject, IEnumerable<ISequenceSource> sequenceSources, Brush brush, int width, int lineHeight, int lineYOffset, CancellationToken token)
        {
            // Empty sources skip the cache lookup entirely.
            if (sequenceSources.Any())
            {
                // One entry per pixel; null means nothing covers that pixel.
                ISequenceSource[] customDataBrushPerPixel = _timelineCache.GetTimelineData(sequenceSources, BeginTime, PixelTimeSpan, width);
                
                for (int pixelIndex = 0; pixelIndex < customDataBrushPerPixel.Length; pixelIndex++)
                {
                    //
                    // Test if we should break out of the drawing routine before every draw operation
                    //
                    if (token.IsCancellationRequested)
                        break;
                    
                    if (customDataBrushPerPixel[pixelIndex] != null)
                    {
                        int left = pixelIndex;
                        // Widen the run while the next pixel holds the same sequence source
                        // (reference equality), so adjacent equal pixels become one rectangle. For
                        // pixels [A, A, B, null], this draws a rectangle at x 0 with width 2, then
                        // one at x 2 with width 1.
                        do
                        {
                            pixelIndex++;
                            
                        } while (pixelIndex < customDataBrushPerPixel.Length && customDataBrushPerPixel[pixelIndex] == customDataBrushPerPixel[left]);
                      
                        // A source's own CustomDataBrush takes precedence over the brush passed
                        // for this line.
                        drawingObject.DrawRectangle(customDataBrushPerPixel[left].CustomDataBrush == null ? brush : customDataBrushPerPixel[left].CustomDataBrush, null, new Rect(left, lineYOffset, pixelIndex - left, lineHeight));

                        // Step back one pixel, because the for loop increments again and the first
                        // pixel after the run must still be examined.
                        pixelIndex--;
                    }
                }
            }
        }

        private void DrawMarkerSequenceSources(StreamGeometryDrawingObject drawingObject, IEnumerable<ISequenceSource> sequenceSources, Brush brush, int width, int lineHeight, int lineYOffset, int markerLeft, int markerWidth, CancellationToken token)
        {
            if (sequenceSources.Any())
            {
                //
                // Find markers.
                //
                DateTime virtualBeginTime = new DateTime(BeginTime.Ticks - PixelTimeSpan.Ticks * markerWidth);
                // The array has width + 2 * markerWidth entries. With width 100 and a 9-pixel
                // image, it has 118 entries, and index 9 corresponds to slice pixel 0.
                ISequenceSource[] markerBrushPerPixel = _timelineCache.GetTimelineData(sequenceSources, virtualBeginTime, PixelTimeSpan, width + markerWidth * 2);

                for (int pixelIndex = 0; pixelIndex < markerBrushPerPixel.Length; pixelIndex++)
                {
                    //
                    // Test if we should break out of the drawing routine before every draw operation
                    //
                    if (token.IsCancellationRequested)
                        break;

                    if (markerBrushPerPixel[pixelIndex] != null)
                    {
                        // Index pixelIndex maps to slice x = pixelIndex - markerWidth, and
                        // subtracting markerLeft centres the image there. With width 9, markerLeft
                        // is 4, so index 9 draws at x -4 to 4 around pixel 0. Each marker pixel
                        // draws its own rectangle, with no merging of runs.
                        drawingObject.DrawRectangle(markerBrushPerPixel[pixelIndex].CustomDataBrush == null ? brush : markerBrushPerPixel[pixelIndex].CustomDataBrush, null, new Rect(pixelIndex - markerLeft - markerWidth, lineYOffset, markerWidth, lineHeight));
                    }
                }
            }
        }
    }
}
