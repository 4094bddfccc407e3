/*
 * Provides a timeline user control whose public surface sits over two internal controllers. A
 * TimeAndSpanController holds browse time, timeline time, span and selection state. An
 * AppearanceAndBehaviourController holds playback state and speed, the allowed span and speed
 * lists, visibility flags, labels and brushes. Most properties forward straight to one of them,
 * while span and speed setters snap requested values onto the controller's lists. Init must run
 * before use: it hooks theme changes, applies theme brushes and hands both controllers plus the
 * sequence cache to the timeline area and both controls areas. Close undoes that, and controller
 * events are re-raised with this control as sender.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VideoOS.Platform.Client;
using VideoOS.Platform.UI;
using VideoOS.Platform.UI.Controls;
using VideoOS.UI.Common.WPF.Timeline.Cache;
using VideoOS.UI.Common.WPF.Timeline.Control.Controllers;
using VideoOS.UI.Common.WPF.Timeline.Control.Data;
using VideoOS.UI.Common.WPF.Timeline.Events;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;

namespace VideoOS.UI.Common.WPF.Timeline.Control
{
    /// <summary>
    /// Interaction logic for TimelineControl.xaml
    /// </summary>
    public partial class TimelineControl
    {
        /// <summary>
        /// Marker bitmaps shared by every instance of the control; ApplyThemeColors hands one of
        /// the two to the appearance controller according to the selected theme.
        /// </summary>
        private static BitmapImage MarkerImageDarkTheme;
        private static BitmapImage MarkerImageLightTheme;

        /// <summary>
        /// Runs once for the type before its first use. Freezing each bitmap makes it read-only and
        /// usable from any thread, so one instance can serve every control.
        /// </summary>
        static TimelineControl()
        {
            MarkerImageDarkTheme = new BitmapImage(new Uri("pack://application:,,,/VideoOS.UI.Common.WPF;component/Timeline/Control/" + "Resources/" + "Marker.png"));
            MarkerImageDarkTheme.Freeze();
            MarkerImageLightTheme = new BitmapImage(new Uri("pack://application:,,,/VideoOS.UI.Common.WPF;component/Timeline/Control/" + "Resources/" + "Marker.png"));
            MarkerImageLightTheme.Freeze();
        }

        /// <summary>
        /// Each public event below is raised from a private handler that checks for subscribers
        /// first and passes this control, not the inner controller or area, as the sender.
        /// </summary>
        public event EventHandler<DateTimeEventArgs> BrowseTimeChanged;

        public event EventHandler<DateTimeEventArgs> TimelineTimeChanged;

        public event EventHandler<TimeSpanEventArgs> SpanChanged;

        public event EventHandler<EventArgs> SelectionModeChanged;

        public event EventHandler<EventArgs> SelectionStateChanged;

        /// <summary>
        /// Both marker events forward the controller's own args object unchanged, so a handler sees
        /// exactly the data the controller produced.
        /// </summary>
        public event EventHandler<SelectionActiveMarkerChangeEventArgs> SelectionActiveMarkerChanging;

        public event EventHandler<SelectionActiveMarkerChangeEventArgs> SelectionActiveMarkerChanged;

        /// <summary>
        /// Raised once for every change the controller reports to the from, center or to time, with
        /// empty EventArgs, so handlers must read the three selection properties themselves to
        /// learn the new values.
        /// </summary>
        public event EventHandler<EventArgs> SelectionTimesChanged;

        public event EventHandler<PlaybackNavigationEventArgs> PlaybackNavigationOccurred;

        public event EventHandler<PlaybackStateEventArgs> PlaybackStateChanged;

        public event EventHandler<PlaybackSpeedEventArgs> PlaybackSpeedChanged;

        public event EventHandler<MarkerEventArgs> UpperTimelineMarkerHovered;

        public event EventHandler<MarkerEventArgs> LowerTimelineMarkerHovered;

        public event EventHandler<EventArgs> SetupClicked;

        /// <summary>
        /// Both controllers are created at field initialisation, so they exist before the
        /// constructor body runs; Init later passes these same two instances to the timeline area
        /// and both controls areas, which makes them the shared state of the whole control.
        /// </summary>
        private TimeAndSpanController _timeAndSpanController = new TimeAndSpanController();

        private AppearanceAndBehaviourController _appearanceAndBehaviourController = new AppearanceAndBehaviourController();


        /// <summary>
        /// Builds the XAML tree first, then prepares the time controller and subscribes to every
        /// controller event that this control re-publishes.
        /// </summary>
        public TimelineControl()
        {
            InitializeComponent();

            // The controller receives the Dispatcher of this control, the thread this UI element
            // belongs to.
            _timeAndSpanController.Init(Dispatcher);
            _timeAndSpanController.BrowseTimeChanged += _timeAndSpanController_BrowseTimeChanged;
            _timeAndSpanController.TimelineTimeChanged += _timeAndSpanController_TimelineTimeChanged;
            _timeAndSpanController.TargetTimelineSpanChanged += _timeAndSpanController_TargetTimelineSpanChanged;
            _timeAndSpanController.SelectionModeChangedEvent += _timeAndSpanController_SelectionModeChangedEvent;
            _timeAndSpanController.SelectionStateChangedEvent += _timeAndSpanController_SelectionStateChanged;
            _timeAndSpanController.SelectionActiveMarkerChangingEvent += _timeAndSpanController_SelectionActiveMarkerChangingEvent;
            _timeAndSpanController.SelectionActiveMarkerChangedEvent += _timeAndSpanController_SelectionActiveMarkerChangedEvent;
            // The from, center and to notifications share one handler, which collapses them into
            // the single SelectionTimesChanged event.
            _timeAndSpanController.SelectionFromTimeChanged += _timeAndSpanController_SelectionTimeChanged;
            _timeAndSpanController.SelectionCenterTimeChanged += _timeAndSpanController_SelectionTimeChanged;
            _timeAndSpanController.SelectionToTimeChanged += _timeAndSpanController_SelectionTimeChanged;
            // Only the appearance controller's PropertyChanged is observed here; each change is
            // turned into visibility updates or public events by
            // ApplyAppearanceAndBehaviourControllerProperty.
            _appearanceAndBehaviourController.PropertyChanged += _appearanceAndBehaviourController_PropertyChanged;
        }

        /// <summary>
        /// Steps to the next entry in the span list. The list is treated as ordered smallest to
        /// largest (MinSpan reads the first entry, MaxSpan the last), so this widens the view; at
        /// the last entry nothing happens.
        /// </summary>
        public void IncreaseTimelineSpan(TimeSpan animateDuration)
        {
            // If the current span is not in the list, FindIndex returns -1, the test below passes
            // for any non-empty list, and the span jumps to entry 0.
            int index = _appearanceAndBehaviourController.TimelineSpans.FindIndex(x => x.TimeSpan == _timeAndSpanController.TimelineSpan);
            if (index < _appearanceAndBehaviourController.TimelineSpans.Count - 1)
            {
                _timeAndSpanController.SetSpan(_appearanceAndBehaviourController.TimelineSpans[index + 1].TimeSpan, animateDuration);
            }
        }

        /// <summary>
        /// Steps to the previous, smaller span entry. When the current span is the first entry
        /// (index 0) or is not in the list (index -1), nothing changes.
        /// </summary>
        public void DecreaseTimelineSpan(TimeSpan animateDuration)
        {
            int index = _appearanceAndBehaviourController.TimelineSpans.FindIndex(x => x.TimeSpan == _timeAndSpanController.TimelineSpan);
            if (index > 0)
            {
                _timeAndSpanController.SetSpan(_appearanceAndBehaviourController.TimelineSpans[index - 1].TimeSpan, animateDuration);
            }
        }

        public IEnumerable<ISequenceSource> UpperSequenceSources { get { return _appearanceAndBehaviourController.UpperSequenceSources; } }
        public IEnumerable<ISequenceSource> LowerSequenceSources { get { return _appearanceAndBehaviourController.LowerSequenceSources; } }
        public DateTime BrowseTime { get { return _timeAndSpanController.BrowseTime; } }
        public DateTime TimelineTime { get { return _timeAndSpanController.TimelineTime; } }

        /// <summary>
        /// Reports TargetTimelineSpan, whereas SetSpan and the two step methods compare against
        /// TimelineSpan.
        /// </summary>
        public TimeSpan Span { get { return _timeAndSpanController.TargetTimelineSpan; } }
        /// <summary>
        /// Converts the controller's tick count into a TimeSpan; one tick is 100 nanoseconds, so
        /// 10,000,000 ticks per pixel means one second per pixel.
        /// </summary>
        public TimeSpan TimePerPixel { get { return new TimeSpan(_timeAndSpanController.GetTicksPerPixel()); } }

        /// <summary>
        /// The three selection properties pass straight through; changes come back as the Selection
        /// events via the controller.
        /// </summary>
        public SelectionMode SelectionMode { get { return _timeAndSpanController.SelectionMode; } set { _timeAndSpanController.SelectionMode = value; } }
        public SelectionState SelectionState { get { return _timeAndSpanController.SelectionState; } set { _timeAndSpanController.SelectionState = value; } }
        public SelectionMarker SelectionActiveMarker { get { return _timeAndSpanController.SelectionActiveMarker; } set { _timeAndSpanController.SelectionActiveMarker = value; } }
        /// <summary>
        /// Each selection time setter rewrites all three times, taking the other two from the
        /// controller's current values. The single true flag sits in the position of the time being
        /// set: first for from, second for center, third for to.
        /// </summary>
        public DateTime SelectionFromTime { get { return _timeAndSpanController.SelectionFromTime; } set { _timeAndSpanController.SetSelectionTimes(value, _timeAndSpanController.SelectionCenterTime, _timeAndSpanController.SelectionToTime, true, false, false); } }
        public DateTime SelectionCenterTime { get { return _timeAndSpanController.SelectionCenterTime; } set { _timeAndSpanController.SetSelectionTimes(_timeAndSpanController.SelectionFromTime, value, _timeAndSpanController.SelectionToTime, false, true, false); } }
        public DateTime SelectionToTime { get { return _timeAndSpanController.SelectionToTime; } set { _timeAndSpanController.SetSelectionTimes(_timeAndSpanController.SelectionFromTime, _timeAndSpanController.SelectionCenterTime, value, false, false, true); } }

        /// <summary>
        /// PlaybackState changes surface again through PropertyChanged, which stops the throw and
        /// raises PlaybackStateChanged.
        /// </summary>
        public PlaybackState PlaybackState { get { return _appearanceAndBehaviourController.PlaybackState; } set { _appearanceAndBehaviourController.PlaybackState = value; } }

        /// <summary>
        /// The getter returns the numeric speed of the current entry; the setter can only choose a
        /// speed that exists in PlaybackSpeeds.
        /// </summary>
        public double PlaybackSpeed
        {
            get { return _appearanceAndBehaviourController.PlaybackSpeed.Speed; }
            set
            {
                // Falls back to the fastest listed speed when no entry reaches the requested
                // value. With speeds 0.5, 1, 2 and 4, setting 1.5 picks 2 and setting 10 picks 4.
                // Last() throws if the list is empty.
                PlaybackSpeed playbackSpeed = _appearanceAndBehaviourController.PlaybackSpeeds.Last();
                foreach (PlaybackSpeed ps in _appearanceAndBehaviourController.PlaybackSpeeds)
                {
                    // The first entry at or above the request wins, so a value between two speeds
                    // rounds up, never down.
                    if (ps.Speed >= value)
                    {
                        playbackSpeed = ps;
                        break;
                    }
                }
                _appearanceAndBehaviourController.PlaybackSpeed = playbackSpeed;
            }
        }
        public double PlaybackPrimaryNavigationSpeed 
        { 
            get {return _appearanceAndBehaviourController.PlaybackPrimaryNavigationSpeed;} 
            set { _appearanceAndBehaviourController.PlaybackPrimaryNavigationSpeed = value; } 
        }

        /// <summary>
        /// The minimum and maximum are the first and last entries of PlaybackSpeeds; setting one
        /// rebuilds the list while keeping the other bound at its present value.
        /// </summary>
        public double MinPlaybackSpeed
        {
            get { return _appearanceAndBehaviourController.PlaybackSpeeds.First().Speed; }
            set { _appearanceAndBehaviourController.UpdatePlaybackSpeeds(value, _appearanceAndBehaviourController.PlaybackSpeeds.Last().Speed); }
        }

        public double MaxPlaybackSpeed
        {
            get { return _appearanceAndBehaviourController.PlaybackSpeeds.Last().Speed; }
            set { _appearanceAndBehaviourController.UpdatePlaybackSpeeds(_appearanceAndBehaviourController.PlaybackSpeeds.First().Speed, value); }
        }

        /// <summary>
        /// Like the speed bounds, MinSpan and MaxSpan are the ends of TimelineSpans. Setting either
        /// calls UpdateTimelineSpans with the other end unchanged, which can alter which spans
        /// IncreaseTimelineSpan, DecreaseTimelineSpan and SetSpan can reach.
        /// </summary>
        public TimeSpan MinSpan { get { return _appearanceAndBehaviourController.TimelineSpans.First().TimeSpan; }
            set
            {
                _appearanceAndBehaviourController.UpdateTimelineSpans(value, _appearanceAndBehaviourController.TimelineSpans.Last().TimeSpan);
            } 
        }

        public TimeSpan MaxSpan
        {
            get { return _appearanceAndBehaviourController.TimelineSpans.Last().TimeSpan; }
            set
            {
                _appearanceAndBehaviourController.UpdateTimelineSpans(_appearanceAndBehaviourController.TimelineSpans.First().TimeSpan, value);
            }
        }

        /// <summary>
        /// These appearance and behaviour properties read and write the appearance controller
        /// directly. The two controls-area flags and playback changes also take effect here through
        /// ApplyAppearanceAndBehaviourControllerProperty.
        /// </summary>
        public TimeZoneInfo TimeZone { get { return _appearanceAndBehaviourController.TimeZone; } set { _appearanceAndBehaviourController.TimeZone = value; } }

        public string UpperTimelineLabel { get { return _appearanceAndBehaviourController.UpperTimelineLabel; } set { _appearanceAndBehaviourController.UpperTimelineLabel = value; } }
        public string LowerTimelineLabel { get { return _appearanceAndBehaviourController.LowerTimelineLabel; } set { _appearanceAndBehaviourController.LowerTimelineLabel = value; } }
        public TimelineAreaDisplayMode TimelineAreaDisplayMode { get { return _appearanceAndBehaviourController.TimelineAreaDisplayMode; } set { _appearanceAndBehaviourController.TimelineAreaDisplayMode = value; } }
        public bool ShowLegend { get { return _appearanceAndBehaviourController.ShowLegend; } set { _appearanceAndBehaviourController.ShowLegend = value; } }
        public bool ShowUpperTimelineTopLine { get { return _appearanceAndBehaviourController.ShowUpperTimelineTopLine; } set { _appearanceAndBehaviourController.ShowUpperTimelineTopLine = value; } }
        public bool ShowUpperTimelineBottomLine { get { return _appearanceAndBehaviourController.ShowUpperTimelineBottomLine; } set { _appearanceAndBehaviourController.ShowUpperTimelineBottomLine = value; } }
        public bool ShowUpperTimelineCustomDataLine { get { return _appearanceAndBehaviourController.ShowUpperTimelineCustomDataLine; } set { _appearanceAndBehaviourController.ShowUpperTimelineCustomDataLine = value; } }
        public bool ShowLowerTimelineTopLine { get { return _appearanceAndBehaviourController.ShowLowerTimelineTopLine; } set { _appearanceAndBehaviourController.ShowLowerTimelineTopLine = value; } }
        public bool ShowLowerTimelineBottomLine { get { return _appearanceAndBehaviourController.ShowLowerTimelineBottomLine; } set { _appearanceAndBehaviourController.ShowLowerTimelineBottomLine = value; } }
        public bool ShowLowerTimelineCustomDataLine { get { return _appearanceAndBehaviourController.ShowLowerTimelineCustomDataLine; } set { _appearanceAndBehaviourController.ShowLowerTimelineCustomDataLine = value; } }
        public bool ShowControlsAreaUpper { get { return _appearanceAndBehaviourController.ShowControlsAreaUpper; } set { _appearanceAndBehaviourController.ShowControlsAreaUpper = value; } }
        public bool ShowControlsAreaLower { get { return _appearanceAndBehaviourController.ShowControlsAreaLower; } set { _appearanceAndBehaviourController.ShowControlsAreaLower = value; } }
        public bool ShowTimeSelectionControl { get { return _appearanceAndBehaviourController.ShowTimeSelectionControl; } set { _appearanceAndBehaviourController.ShowTimeSelectionControl = value; } }
        public bool ShowPlaybackSpeedControl { get { return _appearanceAndBehaviourController.ShowPlaybackSpeedControl; } set { _appearanceAndBehaviourController.ShowPlaybackSpeedControl = value; } }
        public bool ShowPrimaryNavigationControl { get { return _appearanceAndBehaviourController.ShowPrimaryNavigationControl; } set { _appearanceAndBehaviourController.ShowPrimaryNavigationControl = value; } }
        public bool ShowSecondaryNavigationControl { get { return _appearanceAndBehaviourController.ShowSecondaryNavigationControl; } set { _appearanceAndBehaviourController.ShowSecondaryNavigationControl = value; } }
        public bool ShowSpanControl { get { return _appearanceAndBehaviourController.ShowSpanControl; } set { _appearanceAndBehaviourController.ShowSpanControl = value; } }
        public bool ShowSetupControl { get { return _appearanceAndBehaviourController.ShowSetupControl; } set { _appearanceAndBehaviourController.ShowSetupControl = value; } }
        public bool ShowTimelineAreaPlaybackControl { get { return _appearanceAndBehaviourController.ShowTimelineAreaPlaybackControl; } set { _appearanceAndBehaviourController.ShowTimelineAreaPlaybackControl = value; } }
        public bool ShowSpanContextMenuItem { get { return _appearanceAndBehaviourController.ShowSpanContextMenuItem; } set { _appearanceAndBehaviourController.ShowSpanContextMenuItem = value; } }
        public bool ShowPlaybackPlayPauseControls { get { return _appearanceAndBehaviourController.ShowPlaybackPlayPauseControls; } set { _appearanceAndBehaviourController.ShowPlaybackPlayPauseControls = value; } }
        public bool UserSelectionMarkerTimeChangeEnabled { get { return _appearanceAndBehaviourController.UserSelectionMarkerTimeChangeEnabled; } set { _appearanceAndBehaviourController.UserSelectionMarkerTimeChangeEnabled = value; } }
        public bool UserSelectionControlEnabled { get { return _appearanceAndBehaviourController.UserSelectionControlEnabled; } set { _appearanceAndBehaviourController.UserSelectionControlEnabled = value; } }
        public bool UserPlaybackNavigationControlEnabled { get { return _appearanceAndBehaviourController.UserPlaybackNavigationControlEnabled; } set { _appearanceAndBehaviourController.UserPlaybackNavigationControlEnabled = value; } }
        public bool SelectionInfoAvailable { get { return _appearanceAndBehaviourController.SelectionInfoAvailable; } set { _appearanceAndBehaviourController.SelectionInfoAvailable = value; } }
        public string NoDataDisplayText { get { return _appearanceAndBehaviourController.NoDataDisplayText; } set { _appearanceAndBehaviourController.NoDataDisplayText = value; } }

        /// <summary>
        /// Duration kept on the time controller; the public time and span methods take their own
        /// animateDuration instead.
        /// </summary>
        public TimeSpan AnimationDuration { get { return _timeAndSpanController.AnimationDuration; } set { _timeAndSpanController.AnimationDuration = value; } }

        public double PlaybackSliderMaxSpeed { get { return _appearanceAndBehaviourController.PlaybackSliderMaxSpeed; } set { _appearanceAndBehaviourController.PlaybackSliderMaxSpeed = value; } }

        /// <summary>
        /// Sets up the control for use: theme handling, styles, then the three child areas, all
        /// sharing the same controllers and cache.
        /// </summary>
        public void Init(ITimelineSequenceCache timelineCache, ITimelineStyles timelineStyles)
        {
            // Removing before adding keeps exactly one subscription if Init is called more than
            // once, so theme changes are not applied repeatedly.
            ThemeManager.Instance.SelectedThemeChanged -= ThemeManager_SelectedThemeChanged;
            ThemeManager.Instance.SelectedThemeChanged += ThemeManager_SelectedThemeChanged;
            // Brushes are fetched before the child areas are initialised, so they already find
            // theme values on the appearance controller.
            ApplyThemeColors();

            _appearanceAndBehaviourController.TimelineStyles = timelineStyles;

            // The timeline area and both controls areas receive the same controller instances, so
            // a change made in one area is seen by the others and by this control.
            _timelineArea.Init(_timeAndSpanController, _appearanceAndBehaviourController, timelineCache);
            _controlsAreaUpper.Init(_timeAndSpanController, _appearanceAndBehaviourController, timelineCache);
            _controlsAreaLower.Init(_timeAndSpanController, _appearanceAndBehaviourController, timelineCache);
        }

        /// <summary>
        /// Detaches from the ThemeManager singleton, whose event would otherwise keep a reference
        /// to this control, then closes each child area.
        /// </summary>
        public void Close()
        {
            ThemeManager.Instance.SelectedThemeChanged -= ThemeManager_SelectedThemeChanged;

            _timelineArea.Close();
            _controlsAreaUpper.Close();
            _controlsAreaLower.Close();
        }

        /// <summary>
        /// Replaces both sets of sequence sources at once; the UpperSequenceSources and
        /// LowerSequenceSources properties read them back from the controller.
        /// </summary>
        public void SetSequenceSources(IEnumerable<ISequenceSource> upperSequenceSources, IEnumerable<ISequenceSource> lowerSequenceSources)
        {
            _appearanceAndBehaviourController.SetSequenceSources(upperSequenceSources, lowerSequenceSources);
        }

        /// <summary>
        /// Moves the timeline only when the requested time differs from BrowseTime; an equal time
        /// leaves StopThrow and SetTimelineTime uncalled and raises no time events.
        /// </summary>
        public void SetTime(DateTime time, TimeSpan animateDuration)
        {
            if (_timeAndSpanController.BrowseTime != time)
            {
                _timelineArea.StopThrow();
                _timeAndSpanController.SetTimelineTime(time, animateDuration);
            }
        }

        /// <summary>
        /// Snaps the requested span onto the span list. The early check compares the raw request
        /// with TimelineSpan, so a request equal to the current span does nothing.
        /// </summary>
        public void SetSpan(TimeSpan span, TimeSpan animateDuration)
        {
            if (_timeAndSpanController.TimelineSpan != span)
            {
                _timelineArea.StopThrow();
                // Defaults to the largest listed span when the request exceeds every entry. With
                // spans of 1, 2 and 8 hours, a request for 3 hours gives 8 hours and one for 12
                // hours also gives 8 hours.
                TimelineSpan timelineSpan = _appearanceAndBehaviourController.TimelineSpans.Last();
                foreach (TimelineSpan ts in _appearanceAndBehaviourController.TimelineSpans)
                {
                    if (ts.TimeSpan >= span)
                    {
                        timelineSpan = ts;
                        break;
                    }
                }
                _timeAndSpanController.SetSpan(timelineSpan.TimeSpan, animateDuration);
            }
        }

        /// <summary>
        /// Calls StopThrow, then delegates the fit to the time controller together with the allowed
        /// span list. The two flags tell it whether the span may shrink or grow to fit minTime to
        /// maxTime around timelineTime.
        /// </summary>
        public void FitTimeAndSpan(DateTime minTime, DateTime timelineTime, DateTime maxTime, bool allowSpanDecrease, bool allowSpanIncrease, TimeSpan animateDuration)
        {
            _timelineArea.StopThrow();
            _timeAndSpanController.FitTimeAndSpan(minTime, timelineTime, maxTime, allowSpanDecrease, allowSpanIncrease, _appearanceAndBehaviourController.TimelineSpans, animateDuration);
        }

        /// <summary>
        /// Context menu items are held by the timeline area; contextMenuMode selects which of its
        /// menus is changed.
        /// </summary>
        public void AddContextMenuItem(VideoOSContextMenuItem menuItem, ContextMenuMode contextMenuMode)
        {
            _timelineArea.AddContextMenuItem(menuItem, contextMenuMode);
        }

        public void RemoveContextMenuItem(VideoOSContextMenuItem menuItem, ContextMenuMode contextMenuMode)
        {
            _timelineArea.RemoveContextMenuItem(menuItem, contextMenuMode);
        }

        /// <summary>
        /// Resets the selection to the controller's default from, center and to times. All flags
        /// are false because no single time is being set.
        /// </summary>
        public void SetDefaultSelectionTimes()
        {
            DateTime from = _timeAndSpanController.DefaultSelectionFromTime;
            DateTime center = _timeAndSpanController.DefaultSelectionCenterTime;
            DateTime to = _timeAndSpanController.DefaultSelectionToTime;
            _timeAndSpanController.SetSelectionTimes(from, center, to, false, false, false);
        }

        /// <summary>
        /// PropertyChanged carries only a name, so the handler passes it on and the values are read
        /// back from the controller.
        /// </summary>
        private void _appearanceAndBehaviourController_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ApplyAppearanceAndBehaviourControllerProperty(e.PropertyName);
        }

        /// <summary>
        /// Applies one named property of the appearance controller, or all of them when the name is
        /// null or empty, following the usual PropertyChanged meaning of an empty name. Names are
        /// compared with the ToString of the PropertyNames enum members.
        /// </summary>
        private void ApplyAppearanceAndBehaviourControllerProperty(string propertyName)
        {
            // Collapsed, rather than Hidden, removes the area from layout as well as from view.
            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.ShowControlsAreaUpper.ToString())
            {
                if (_appearanceAndBehaviourController.ShowControlsAreaUpper)
                {
                    _controlsAreaUpper.Visibility = Visibility.Visible;
                }
                else
                {
                    _controlsAreaUpper.Visibility = Visibility.Collapsed;
                }
            }
            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.ShowControlsAreaLower.ToString())
            {
                if (_appearanceAndBehaviourController.ShowControlsAreaLower)
                {
                    _controlsAreaLower.Visibility = Visibility.Visible;
                }
                else
                {
                    _controlsAreaLower.Visibility = Visibility.Collapsed;
                }
            }
            // A playback state change also calls StopThrow on the timeline area before telling
            // subscribers.
            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.PlaybackState.ToString())
            {
                _timelineArea.StopThrow();
                if (PlaybackStateChanged != null)
                {
                    PlaybackStateChanged(this, new PlaybackStateEventArgs(_appearanceAndBehaviourController.PlaybackState));
                }
            }
            // The event carries only the numeric speed of the current entry, not the entry itself.
            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.PlaybackSpeed.ToString())
            {
                if (PlaybackSpeedChanged != null)
                {
                    PlaybackSpeedChanged(this, new PlaybackSpeedEventArgs(_appearanceAndBehaviourController.PlaybackSpeed.Speed));
                }
            }
        }

        /// <summary>
        /// A right mouse press anywhere on the control calls StopThrow on the timeline area.
        /// </summary>
        private void UserControl_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _timelineArea.StopThrow();
        }

        /// <summary>
        /// Passing null applies every property once the control has loaded. This also raises
        /// PlaybackStateChanged and PlaybackSpeedChanged with the current values, even though
        /// nothing has changed.
        /// </summary>
        private void TimelineControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            ApplyAppearanceAndBehaviourControllerProperty(null);
        }

        /// <summary>
        /// Handlers for the timeline area's marker hover events; they pass its MarkerEventArgs
        /// through with this control as sender.
        /// </summary>
        void _timelineArea_UpperTimelineMarkerHovered(object sender, MarkerEventArgs e)
        {
            if (UpperTimelineMarkerHovered != null)
            {
                UpperTimelineMarkerHovered(this, e);
            }
        }

        void _timelineArea_LowerTimelineMarkerHovered(object sender, MarkerEventArgs e)
        {
            if (LowerTimelineMarkerHovered != null)
            {
                LowerTimelineMarkerHovered(this, e);
            }
        }

        /// <summary>
        /// Handler for navigation reported by a child area; it calls StopThrow on the timeline area
        /// before forwarding the same args.
        /// </summary>
        private void playbackNavigationOccurred(object sender, PlaybackNavigationEventArgs e)
        {
            _timelineArea.StopThrow();
            if (PlaybackNavigationOccurred != null)
            {
                PlaybackNavigationOccurred(this, e);
            }
        }

        /// <summary>
        /// Sends a new EventArgs rather than the one received, so subscribers learn only that setup
        /// was clicked.
        /// </summary>
        private void _controlsArea_SetupClicked(object sender, EventArgs e)
        {
            if (SetupClicked != null)
            {
                SetupClicked(this, new EventArgs());
            }
        }

        private void _timeAndSpanController_TargetTimelineSpanChanged(object sender, TimeSpanEventArgs e)
        {
            if (SpanChanged != null)
            {
                SpanChanged(this, e);
            }
        }

        private void _timeAndSpanController_BrowseTimeChanged(object sender, DateTimeEventArgs e)
        {
            if (BrowseTimeChanged != null)
            {
                BrowseTimeChanged(this, e);
            }
        }

        private void _timeAndSpanController_TimelineTimeChanged(object sender, DateTimeEventArgs e)
        {
            if (TimelineTimeChanged != null)
            {
                TimelineTimeChanged(this, e);
            }
        }

        /// <summary>
        /// One handler serves the three selection time events; the DateTimeEventArgs is dropped,
        /// and a plain EventArgs goes out instead.
        /// </summary>
        private void _timeAndSpanController_SelectionTimeChanged(object sender, DateTimeEventArgs e)
        {
            if (SelectionTimesChanged != null)
            {
                SelectionTimesChanged(this, new EventArgs());
            }
        }

        private void _timeAndSpanController_SelectionModeChangedEvent(object sender, EventArgs e)
        {
            if (SelectionModeChanged != null)
            {
                SelectionModeChanged(this, new EventArgs());
            }
        }

        private void _timeAndSpanController_SelectionStateChanged(object sender, EventArgs e)
        {
            if (SelectionStateChanged != null)
            {
                SelectionStateChanged(this, new EventArgs());
            }
        }

        private void _timeAndSpanController_SelectionActiveMarkerChangingEvent(object sender, SelectionActiveMarkerChangeEventArgs e)
        {
            if (SelectionActiveMarkerChanging != null)
            {
                SelectionActiveMarkerChanging(this, e);
            }
        }

        private void _timeAndSpanController_SelectionActiveMarkerChangedEvent(object sender, SelectionActiveMarkerChangeEventArgs e)
        {
            if (SelectionActiveMarkerChanged != null)
            {
                SelectionActiveMarkerChanged(this, e);
            }
        }

        /// <summary>
        /// Called for each theme switch while subscribed between Init and Close; the brushes are
        /// simply fetched again.
        /// </summary>
        private void ThemeManager_SelectedThemeChanged(object sender, EventArgs e)
        {
            ApplyThemeColors();
        }

        /// <summary>
        /// Copies theme brushes from resources into the appearance controller, where the areas read
        /// them. FindResource throws if a key cannot be found, so every key must be present in the
        /// resources reachable from this control.
        /// </summary>
        private void ApplyThemeColors()
        {
            _appearanceAndBehaviourController.TimelineLineBackgroundBrush = (Brush)FindResource(VideoOSInternalResourceKeys.TimelineLineBackgroundBrush);
            _appearanceAndBehaviourController.SequenceSourceVisualAppearanceFillTopLineLowZOrderBrush = (Brush)FindResource(VideoOSInternalResourceKeys.TimelineSequenceSourceVisualAppearanceFillTopLineLowZOrderBrush);
            _appearanceAndBehaviourController.SequenceSourceVisualAppearanceFillTopLineHighZOrderBrush = (Brush)FindResource(VideoOSInternalResourceKeys.TimelineSequenceSourceVisualAppearanceFillTopLineHighZOrderBrush);
            _appearanceAndBehaviourController.SequenceSourceVisualAppearanceFillBottomLineLowZOrderBrush = (Brush)FindResource(VideoOSInternalResourceKeys.TimelineSequenceSourceVisualAppearanceFillBottomLineLowZOrderBrush);
            _appearanceAndBehaviourController.SequenceSourceVisualAppearanceFillBottomLineHighZOrderBrush = (Brush)FindResource(VideoOSInternalResourceKeys.TimelineSequenceSourceVisualAppearanceFillBottomLineHighZOrderBrush);
            _appearanceAndBehaviourController.SequenceSourceVisualAppearanceFillExtraZOrder1Brush = (Brush)FindResource(VideoOSInternalResourceKeys.TimelineSequenceSourceVisualAppearanceFillExtraZOrder1Brush);
            _appearanceAndBehaviourController.SequenceSourceVisualAppearanceFillExtraZOrder2Brush = (Brush)FindResource(VideoOSInternalResourceKeys.TimelineSequenceSourceVisualAppearanceFillExtraZOrder2Brush);
            // Any theme other than ThemeType.Dark gets the light marker image.
            _appearanceAndBehaviourController.SequenceSourceVisualAppearanceMarkerImage = ThemeManager.Instance.SelectedTheme == ThemeType.Dark ? MarkerImageDarkTheme : MarkerImageLightTheme;
        }
    }
}
