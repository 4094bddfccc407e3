using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Threading;
using VideoOS.Platform.UI.Controls;
using VideoOS.UI.Common.WPF.Timeline.Cache;
using VideoOS.UI.Common.WPF.Timeline.Control.Controllers;
using VideoOS.UI.Common.WPF.Timeline.Control.TimelineArea.Layers.Timelines.SlicedTimeline;
using VideoOS.UI.Common.WPF.Timeline.Events;

namespace VideoOS.UI.Common.WPF.Timeline.Control.TimelineArea
{
    /// <summary>
    /// Interaction logic for TimelineArea.xaml
    /// </summary>
    public partial class TimelineArea : UserControl,IComponentConnector
    {
        /// <summary>
        /// The TimelineSequenceCache Interface defines the needed methods for retrieving Sequences from SequenceSources.
        /// </summary>
        private ITimelineSequenceCache _timelineSequenceCache;

        /// <summary>
        /// The controllers start as placeholder instances so handlers such as the size change have
        /// something to call before Init; Init replaces them.
        /// </summary>
        private TimeAndSpanController _timeAndSpanController = new TimeAndSpanController();
        private AppearanceAndBehaviourController _appearanceAndBehaviourController = new AppearanceAndBehaviourController();
        private ContextMenuManager _contextMenuManager = new ContextMenuManager();

        /// <summary>
        /// Holds the information about the upper sequence sources.
        /// </summary>
        private SequenceSourcesInfo _upperSequenceSourcesInfo = new SequenceSourcesInfo();

        /// <summary>
        /// Holds the information about the lower sequence sources.
        /// </summary>
        private SequenceSourcesInfo _lowerSequenceSourcesInfo = new SequenceSourcesInfo();

        /// <summary>
        /// Kept only so Unloaded can remove the same hook that Init added.
        /// </summary>
        private HwndSource _hwndSource;
        /// <summary>
        /// Restarted on every mouse move, so a tick fires only after the pointer has rested 300 ms;
        /// this debounces the marker hover lookup.
        /// </summary>
        private DispatcherTimer _dispatcherTimer = new DispatcherTimer();

        /// <summary>
        /// Event fired when the mouse cursor hover one upper timeline marker. Sender argument is TimelineArea.
        /// </summary>
        public event EventHandler<MarkerEventArgs> UpperTimelineMarkerHovered;
        /// <summary>
        /// Event fired when the mouse cursor hover one lower timeline marker. Sender argument is TimelineArea.
        /// </summary>
        public event EventHandler<MarkerEventArgs> LowerTimelineMarkerHovered;

        /// <summary>
        /// Event fired when the controls layer reports a playback navigation. Sender argument is TimelineArea.
        /// </summary>
        public event EventHandler<PlaybackNavigationEventArgs> PlaybackNavigationOccurred;

        /// <summary>
        /// Initializes a new instance of the TimelineArea class.
        /// </summary>
        public TimelineArea()
        {
            // Must run first: the named layers and grid used below are null until the XAML is
            // connected.
            this.InitializeComponent();

            _dispatcherTimer.Interval = TimeSpan.FromMilliseconds(300);
            _dispatcherTimer.Tick += _dispatcherTimer_Tick;
        }

        /// <summary>
        /// Initializes the TimelineArea with some parameters coming for the upper layers.
        /// </summary>
        /// <param name="timeAndSpanController">Time and Span controller</param>
        /// <param name="appearanceAndBehaviourController">Appearance and behaviour controller</param>
        /// <param name="timelineCache">Timeline cache object</param>
        public void Init(TimeAndSpanController timeAndSpanController, AppearanceAndBehaviourController appearanceAndBehaviourController, ITimelineSequenceCache timelineCache)
        {
            //sets the controllers
            _timeAndSpanController = timeAndSpanController;
            // The controllers are shared with the caller, not copied; changes made elsewhere reach
            // every layer.
            _appearanceAndBehaviourController = appearanceAndBehaviourController;
            _timelineSequenceCache = timelineCache;

            //sets the initial pixel count
            _timeAndSpanController.SetPixelCount((int)_layersGrid.ActualWidth);

            //init the layers
            _timelinesLayer.Init(_timeAndSpanController, _appearanceAndBehaviourController, _timelineSequenceCache);
            // Every layer gets the same three instances, so all of them read one shared time, span
            // and cache state.
            _timeMarkersLayer.Init(_timeAndSpanController, _appearanceAndBehaviourController, _timelineSequenceCache);
            _dragLayer.Init(_timeAndSpanController, _appearanceAndBehaviourController, _timelineSequenceCache);
            _selectionLayer.Init(_timeAndSpanController, _appearanceAndBehaviourController, _timelineSequenceCache);
            _controlsLayer.Init(_timeAndSpanController, _appearanceAndBehaviourController, _timelineSequenceCache);
            _timelineLabelsLayer.Init(_timeAndSpanController, _appearanceAndBehaviourController, _timelineSequenceCache);

            // Needs this control to place its menus and must follow the controller assignment
            // above.
            _contextMenuManager.Init(_timeAndSpanController, _appearanceAndBehaviourController, this);

            //sets the sequence sources info
            _upperSequenceSourcesInfo = new SequenceSourcesInfo(_appearanceAndBehaviourController.UpperSequenceSources);
            _lowerSequenceSourcesInfo = new SequenceSourcesInfo(_appearanceAndBehaviourController.LowerSequenceSources);
            // Subscribed on every Init call; calling Init twice adds a second handler.
            _appearanceAndBehaviourController.PropertyChanged += _appearanceAndBehaviourController_PropertyChanged;

            //hooks the window procedure to handle the horizontal mouse wheel
            _hwndSource = (HwndSource)PresentationSource.FromDependencyObject(this);
            if (_hwndSource != null)
            {
                _hwndSource.AddHook(WindowProc);
            }

            //updates the layers height
            UpdateHeight();
        }

        /// <summary>
        /// Closes the TimelineArea.
        /// </summary>
        public void Close()
        {
            _timelinesLayer.Close();
            _timeMarkersLayer.Close();
            _dragLayer.Close();
            _selectionLayer.Close();
            _controlsLayer.Close();
            _timelineLabelsLayer.Close();
        }

        /// <summary>
        /// Unhooks so the window procedure stops calling into a control that has left the tree;
        /// clearing the field makes a second Unloaded harmless.
        /// </summary>
        private void TimelineArea_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_hwndSource != null)
            {
                _hwndSource.RemoveHook(WindowProc);
                _hwndSource = null;
            }
        }

        /// <summary>
        /// Stops the drag time throw.
        /// </summary>
        public void StopThrow()
        {
            _dragLayer.StopThrow();
        }

        /// <summary>
        /// Add Context Menu item to the given menu item  mode.
        /// </summary>
        /// <param name="menuItem">The menu item.</param>
        /// <param name="contextMenuMode">The context menu mode.</param>
        public void AddContextMenuItem(VideoOSContextMenuItem menuItem, ContextMenuMode contextMenuMode)
        {
            _contextMenuManager.AddContextMenuItem(menuItem, contextMenuMode);
        }

        /// <summary>
        /// Removes the given context menu item from the given menu item mode.
        /// </summary>
        /// <param name="menuItem">The menu item.</param>
        /// <param name="contextMenuMode">The context menu mode.</param>
        public void RemoveContextMenuItem(VideoOSContextMenuItem menuItem, ContextMenuMode contextMenuMode)
        {
            _contextMenuManager.RemoveContextMenuItem(menuItem, contextMenuMode);
        }

        /// <summary>
        /// WM_MOUSEHWHEEL is not surfaced by WPF as an event, so it is read from the raw window
        /// messages and mapped to span changes.
        /// </summary>
        private IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == 0x20e)//MOUSEHWHEEL
            {
                Int64 wheelDirections;
                try
                {
                    // Only the low 32 bits carry the message data; a value that does not fit is
                    // dropped and the message is ignored.
                    wheelDirections = wParam.ToInt64();
                }
                catch (OverflowException) // On 64bit some wParam values may cause overflow
                {
                    return IntPtr.Zero;
                }

                // The high word is the signed wheel delta; 1 to 0x7FFF means tilt right, for
                // example 0x0078 (120). Zero and 0x8000 to 0xFFFF count as left.
                var hiWord = (wheelDirections >> 16) & 0xffff;  // HIWORD(wParam)

                if (hiWord > 0 && hiWord < 0x8000)
                {
                    ScrollTimelineSpan(true);
                }
                else
                {
                    ScrollTimelineSpan(false);
                }
            }
            // handled is never set, so the message still reaches the default window handling.
            return IntPtr.Zero;
        }

        private void _appearanceAndBehaviourController_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only properties that change which lines are shown affect the total height; other
            // property changes are ignored here.
            if (e.PropertyName == AppearanceAndBehaviourController.PropertyNames.TimelineAreaDisplayMode.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowUpperTimelineTopLine.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowUpperTimelineBottomLine.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowUpperTimelineCustomDataLine.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowLowerTimelineTopLine.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowLowerTimelineBottomLine.ToString() ||
                e.PropertyName == AppearanceAndBehaviourController.PropertyNames.ShowLowerTimelineCustomDataLine.ToString()
                )
            {
                UpdateHeight();
            }
            if (e.PropertyName == AppearanceAndBehaviourController.PropertyNames.SequenceSources.ToString())
            {
                // Rebuilt, not updated, so hover lookups after this point use the new source
                // lists.
                _upperSequenceSourcesInfo = new SequenceSourcesInfo(_appearanceAndBehaviourController.UpperSequenceSources);
                _lowerSequenceSourcesInfo = new SequenceSourcesInfo(_appearanceAndBehaviourController.LowerSequenceSources);
            }
        }

        /// <summary>
        /// This event is used when a left mouse button down occurs in some of the TimelineArea area.
        /// This handler is used in TimelineArea to set the Keyboard focus in this control.
        /// </summary>
        /// <param name="sender">TimelineArea element</param>
        /// <param name="e">Event arguments</param>
        private void UserControl_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            //Force KeyBoard focus of this control
            Focus();

            // Marked handled so parent elements do not take focus or react to the same click.
            e.Handled = true;
        }

        /// <summary>
        /// This event is used when a left or right mouse wheel up or down occurs in some of the TimelineArea area.
        /// </summary>
        /// <param name="sender">TimelineArea element</param>
        /// <param name="e">Event arguments</param>
        private void UserControl_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            //if shift key pressed then change time span
            if ((System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Shift) > 0)
            {
                // Shift plus wheel changes zoom; the sign of Delta is all that matters, not its
                // size.
                ScrollTimelineSpan(e.Delta > 0);
            }
            //else change time position
            else
            {
                ScrollTimelineTime(e.Delta > 0);
            }
            e.Handled = true;
        }

        /// <summary>
        /// This event is used when the _layersGrid changes the size. When this occur, the new width of the control is set in the Time&amp;Span Controller, in order to update all the layers accordingly.
        /// </summary>
        /// <param name="sender">Grid layers element</param>
        /// <param name="e">Event arguments</param>
        private void _layersGrid_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            if (_timeAndSpanController != null)
            {
                // Width is truncated to whole pixels; the controller maps each pixel to a time, so
                // layers redraw from it.
                _timeAndSpanController.SetPixelCount((int)e.NewSize.Width);
            }
        }

        #region ContextMenu
        private void _dragLayer_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Pixel to time conversion uses the drag layer's coordinates, which match the grid
            // because all layers share it.
            DateTime selectableTime = _timeAndSpanController.GetPixelTime((int)e.GetPosition(_dragLayer).X);
            //no selection
            if (_timeAndSpanController.SelectionState == SelectionState.Disabled)
            {
                _contextMenuManager.ShowContextMenu(ContextMenuMode.TimelineNormal);
            }
            //has selection and is inside selection
            else if (selectableTime >= _timeAndSpanController.SelectionFromTime && selectableTime <= _timeAndSpanController.SelectionToTime)
            {
                _contextMenuManager.ShowContextMenu(ContextMenuMode.TimelineInsideSelection);
            }
            //has selection and is outside selection
            else
            {
                _contextMenuManager.ShowContextMenu(ContextMenuMode.TimelineOutsideSelection);
            }
        }

        private void _timelineLabelsLayer_OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Clicks on labels and controls are forwarded so dragging still starts when the top
            // layers catch the press.
            _dragLayer.SimulateLeftMouseDown(e);
        }

        private void _controlsLayer_OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _dragLayer.SimulateLeftMouseDown(e);
        }

        private void _controlsLayer_CenterTimeMarkerRightClicked(object sender, EventArgs e)
        {
            _contextMenuManager.ShowContextMenu(ContextMenuMode.TimelineCenterMarker);
        }

        private void _controlsLayer_PlaybackNavigationOccurred(object sender, PlaybackNavigationEventArgs e)
        {
            if (PlaybackNavigationOccurred != null)
            {
                PlaybackNavigationOccurred(this, e);
            }
        }

        private void _selectionLayer_SelectionFromMarkerRightClicked(object sender, EventArgs e)
        {
            _contextMenuManager.ShowContextMenu(ContextMenuMode.TimelineSelectionFromMarker);
        }

        private void _selectionLayer_SelectionCenterMarkerRightClicked(object sender, EventArgs e)
        {
            _contextMenuManager.ShowContextMenu(ContextMenuMode.TimelineSelectionCenterMarker);
        }

        private void _selectionLayer_SelectionToMarkerRightClicked(object sender, EventArgs e)
        {
            _contextMenuManager.ShowContextMenu(ContextMenuMode.TimelineSelectionToMarker);
        }

        private void _selectionLayer_SelectionOutOfScopeMarkerClicked(object sender, EventArgs e)
        {
            StopThrow();
        }
        #endregion

        private void _layersGrid_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            _dispatcherTimer.Stop();
            _dispatcherTimer.Start();
        }
        private void _dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // One-shot: stopped at once so a single rest produces a single hover check.
            _dispatcherTimer.Stop();

            // No hover events while a context menu is open, since the pointer then sits over the
            // menu, not the timeline.
            if (_timelinesLayer.IsLoaded && _contextMenuManager.IsContextMenuOpen == false)
            {
                Point mousePos = Mouse.GetPosition(_timelinesLayer);
                // Upper is tested first; a point over both timelines reports only the upper
                // marker.
                if (_timelinesLayer.IsPointOverUpperTimeline(mousePos)) //if hover one point of upper maker
                {
                    if (UpperTimelineMarkerHovered != null)
                    {
                        object marker = GetHoveredMarker(_upperSequenceSourcesInfo.MarkerSequenceSources, mousePos.X);
                        if (marker != null)
                        {
                            UpperTimelineMarkerHovered(this, new MarkerEventArgs(marker));
                        }
                    }
                }
                else if (_timelinesLayer.IsPointOverLowerTimeline(mousePos))//if hover one point of lower maker
                {
                    if (LowerTimelineMarkerHovered != null)
                    {
                        object marker = GetHoveredMarker(_lowerSequenceSourcesInfo.MarkerSequenceSources, mousePos.X);
                        if (marker != null)
                        {
                            LowerTimelineMarkerHovered(this, new MarkerEventArgs(marker));
                        }
                    }
                }
            }
        }

        private object GetHoveredMarker(IEnumerable<SequenceRetriever.ISequenceSource> sequenceSources, double hoverXPosition)
        {
            // An empty source list returns null without touching the cache.
            if (sequenceSources.Any())
            {
                var markerWidth = (int)_appearanceAndBehaviourController.SequenceSourceVisualAppearanceMarkerImage.Width;

                var hoveredTime = _timeAndSpanController.GetPixelTime((int)hoverXPosition);
                // The search window starts markerWidth pixels before the pointer and spans 2 *
                // markerWidth pixels, one time slot per pixel. Example: width 16, 1 s per pixel
                // gives a 32 s window centred on the pointer.
                var markerStart = new DateTime(hoveredTime.Ticks - _timeAndSpanController.GetTicksPerPixel() * markerWidth);

                var markerElements = _timelineSequenceCache.GetTimelineData(sequenceSources, markerStart, new TimeSpan(_timeAndSpanController.GetTicksPerPixel()), 2 * markerWidth);

                //get maker index on first non-sequence-empty pixel, from the middle to the start
                var markerElementIndex = -1;
                // Searches outwards from the middle pixel, checking left before right at each
                // distance, so the nearest marker wins and a tie goes to the earlier time.
                for (int i = markerElements.Length / 2, j = markerElements.Length / 2 + 1; i >= 0; i--, j++)
                {
                    if (markerElements[i] != null)
                    {
                        markerElementIndex = i;
                        break;
                    }
                    if (j < markerElements.Length && markerElements[j] != null)
                    {
                        markerElementIndex = j;
                        break;
                    }
                }
                if (markerElementIndex != -1)//not out of list
                {
                    // The end is hoveredTime plus the same offset, so the sequence query covers
                    // the same symmetric window as the pixel scan.
                    var sequencesInsideMarker = _timelineSequenceCache.GetSequences(new List<SequenceRetriever.ISequenceSource> { markerElements[markerElementIndex] }, markerStart, hoveredTime + (hoveredTime - markerStart));
                    InterfaceData.Sequence closestSequence = null;
                    foreach (var item in sequencesInsideMarker)
                    {
                        if (closestSequence != null)
                        {
                            //retrieve the first closest sequence item -> the sequences are sorted and the closest will not come after a smaller timespan sequence
                            if ((hoveredTime - item.MiddleTime).Duration() >= (hoveredTime - closestSequence.MiddleTime).Duration())
                            {
                                break;
                            }
                        }
                        closestSequence = item;
                    }
                    if (closestSequence != null)
                    {
                        // The Tag is what subscribers receive as the marker object.
                        return closestSequence.Tag;
                    }
                }
            }
            return null;
        }

        private void UpdateHeight()
        {
            // Height is fixed from the controller's section heights rather than left to the
            // layers' own sizing.
            _layersGrid.Height = _appearanceAndBehaviourController.TimelineAreaRulerSectionHeight
                                    + _appearanceAndBehaviourController.TimelineAreaTracksSectionHeight;
        }

        private void ScrollTimelineSpan(bool increase)
        {
            //Retrieves the current index of TargetTimelineSpan
            int currentIndex = -1;
            // If the current span is not in the list, currentIndex stays -1; increasing then does
            // nothing and decreasing jumps to index 0.
            for (int i = 0; i < _appearanceAndBehaviourController.TimelineSpans.Count; i++)
            {
                if (_appearanceAndBehaviourController.TimelineSpans[i].TimeSpan == _timeAndSpanController.TargetTimelineSpan)
                {
                    currentIndex = i;
                    break;
                }
            }

            // The list is walked backwards to increase, so TimelineSpans appears to run from
            // larger to smaller spans; the ends of the list clamp the zoom.
            if (increase && currentIndex > 0)//is increasing
            {
                _timeAndSpanController.SetSpan(_appearanceAndBehaviourController.TimelineSpans[currentIndex - 1].TimeSpan, true);
            }
            else if (!increase && currentIndex < _appearanceAndBehaviourController.TimelineSpans.Count - 1)//is decreasing
            {
                _timeAndSpanController.SetSpan(_appearanceAndBehaviourController.TimelineSpans[currentIndex + 1].TimeSpan, true);
            }
        }

        private void ScrollTimelineTime(bool increase)
        {
            DateTime newTime;
            //Retrieves one hundredth of the current span
            TimeSpan timeSpanChangeFactor = new TimeSpan(_timeAndSpanController.TimelineSpan.Ticks / 100);

            //Retrieves the new Timeline Time based on the current Time and the factor
            if (increase)
            {
                // Based on the target time, not the current time, so quick wheel steps add up even
                // while an animated move is still running.
                newTime = _timeAndSpanController.TargetTimelineTime + timeSpanChangeFactor;
            }
            else
            {
                //is decreasing
                newTime = _timeAndSpanController.TargetTimelineTime - timeSpanChangeFactor;
            }

            //Sets the new Timeline Time based on the last TargetTimelineSpan
            _timeAndSpanController.SetTimelineTime(newTime, true);
        }
    }
}
