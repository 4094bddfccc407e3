using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform;
using VideoOS.Platform.UI.Controls;
using VideoOS.UI.Common.WPF.Timeline.Cache;
using VideoOS.UI.Common.WPF.Timeline.Control;
using VideoOS.UI.Common.WPF.Timeline.Events;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;

namespace VideoOS.UI.Common.WPF.Timeline
{
    /// <summary>
    /// timeline is a control displaying sequences and supporting time selection and browsing.
    /// </summary>
    public partial class Timeline : UserControl, ITimeline, ITimelineStyles
    {
        #region Private fields

        private ITimelineSequenceCache _timelineCache;
        private System.Windows.Controls.ContextMenu _contextMenu = new System.Windows.Controls.ContextMenu();

        #endregion

        #region Events

        /// <summary>
        /// Occurs when property Time changes
        /// </summary>
        public event EventHandler<DateTimeEventArgs> TimeChanged;

        /// <summary>
        /// Occurs when property Span changes
        /// </summary>
        public event EventHandler<TimeSpanEventArgs> SpanChanged;

        /// <summary>
        /// Occurs when SelectionMode changes
        /// </summary>
        public event EventHandler<EventArgs> SelectionModeChanged;

        /// <summary>
        /// Occurs when SelectionState changes
        /// </summary>
        public event EventHandler<EventArgs> SelectionStateChanged;

        /// <summary>
        /// Occurs when SelectionActiveMarker is about to change, typically just before drop of internal selection marker time
        /// </summary>
        public event EventHandler<SelectionActiveMarkerChangeEventArgs> SelectionActiveMarkerChanging;

        /// <summary>
        /// Occurs when SelectionActiveMarker has changed
        /// </summary>
        public event EventHandler<SelectionActiveMarkerChangeEventArgs> SelectionActiveMarkerChanged;

        /// <summary>
        /// Occurs when SelectionTimes has changed, triggered by SelectionFromTime, SelectionCenterTime or SelectionToTime
        /// </summary>
        public event EventHandler<EventArgs> SelectionTimesChanged;

        /// <summary>
        /// Occurs when a playback navigation to next sequence start time has occurred
        /// </summary>
        public event EventHandler<PlaybackNavigationEventArgs> PlaybackNavigationOccurred;

        /// <summary>
        /// Occurs when PlaybackState of playback time marker changes
        /// </summary>
        public event EventHandler<PlaybackStateEventArgs> PlaybackStateChanged;

        /// <summary>
        /// Occurs when playback speed has been changed
        /// </summary>
        public event EventHandler<PlaybackSpeedEventArgs> PlaybackSpeedChanged;

        /// <summary>
        /// Occurs when mouse enters or leaves a upper CtlTimelineMarkerRenderer that provides data to it.
        /// </summary>
        public event EventHandler<MarkerEventArgs> UpperTimelineMarkerHovered;

        /// <summary>
        /// Occurs when mouse enters or leaves a lower CtlTimelineMarkerRenderer that provides data to it.
        /// </summary>
        public event EventHandler<MarkerEventArgs> LowerTimelineMarkerHovered;

        /// <summary>
        /// Occurs when control setup button has been clicked
        /// </summary>
        public event EventHandler<EventArgs> SetupClicked;
        #endregion

        #region Public methods, property setters
        /// <summary>
        /// Initialize a new instance of the class Timeline with the factory's default mock level.
        /// </summary>
        public Timeline()
            : this(TimelineFactory.MockLevel)
        {
        }

        /// <summary>
        /// Initialize a new instance of the class Timeline with a TimelineMockLevel 
        /// </summary>
        /// <param name="mockLevel">Mock level used when building the sequence cache.</param>
        public Timeline(TimelineMockLevel mockLevel)
        {
            // The cache must exist before UpdateCacheTime so the first interval reaches it.
            InitializeComponent();
            // Built here but handed to the inner control only on Loaded, so sequence sources and
            // settings set before loading still go to this cache.
            _timelineCache = TimelineFactory.BuildCache(mockLevel);
            UpdateCacheTime();
        }

        /// <summary>
        /// Set up cache cache dimensions and refresh behavior. Consider calling it early before sequences have been loaded.
        /// </summary>
        /// <param name="timelineCacheSettings">Cache settings</param>
        public void InitCacheSettings(TimelineCacheSettings timelineCacheSettings)
        {
            // Forwards settings to the cache; call before sources are set so prefetch uses them.
            _timelineCache.InitConfig(timelineCacheSettings);
        }

        /// <summary>
        /// Gets the sources for sequences for the upper timeline
        /// </summary>
        public IEnumerable<ISequenceSource> UpperSequenceSources
        {
            get => _timelineControl.UpperSequenceSources;
        }

        /// <summary>
        /// Gets the sources for sequences for the lower timeline
        /// </summary>
        public IEnumerable<ISequenceSource> LowerSequenceSources
        {
            get => _timelineControl.LowerSequenceSources;
        }

        /// <summary> 
        /// Gets or sets the current time that is marked out in the timeline.
        /// </summary>
        public DateTime Time
        {
            get { return _timelineControl.BrowseTime; }
            // Converted to UTC, as for every time passed in; the inner control works in UTC only.
            set { SetTime(value.ToUniversalTime(), TimeSpan.Zero); }
        }

        /// <summary>
        /// Gets or sets the timespan length that is shown in the timeline..
        /// </summary>
        public TimeSpan Span
        {
            get { return _timelineControl.Span; }
            // A zero animation duration means the span changes immediately.
            set { SetSpan(value, TimeSpan.Zero); }
        }

        /// <summary>
        /// Gets how much time in the timeline that is rendered per pixel in the timeline.
        /// </summary>
        public TimeSpan TimePerPixel
        {
            get { return _timelineControl.TimePerPixel; }
        }

        /// <summary>
        /// Gets or sets the timeline internal selection mode. none, time fraction or time interval selection
        /// </summary>
        public SelectionMode SelectionMode
        {
            get { return _timelineControl.SelectionMode; }
            set { _timelineControl.SelectionMode = value; }
        }

        /// <summary>
        /// Gets or sets the state of current selection
        /// </summary>
        public SelectionState SelectionState
        {
            get { return _timelineControl.SelectionState; }
            set { _timelineControl.SelectionState = value; }
        }

        /// <summary>
        /// Gets or sets the active marker out of SelectionFromTime, SelectionCenterTime end SelectionToTime.
        /// </summary>
        public SelectionMarker SelectionActiveMarker
        {
            get { return _timelineControl.SelectionActiveMarker; }
            set { _timelineControl.SelectionActiveMarker = value; }
        }

        /// <summary>
        /// Gets or sets the time for the left internal selection marker marking the start of the time selection. </summary>
        public DateTime SelectionFromTime
        {
            get { return _timelineControl.SelectionFromTime; }
            set { _timelineControl.SelectionFromTime = value.ToUniversalTime(); }
        }

        /// <summary>
        /// Gets or sets the time for the center internal selection marker
        /// </summary>
        public DateTime SelectionCenterTime
        {
            get { return _timelineControl.SelectionCenterTime; }
            set { _timelineControl.SelectionCenterTime = value.ToUniversalTime(); }
        }

        /// <summary>
        /// Gets or sets the time for the right internal selection marker marking the end of the time selection.
        /// </summary>
        public DateTime SelectionToTime
        {
            get { return _timelineControl.SelectionToTime; }
            set { _timelineControl.SelectionToTime = value.ToUniversalTime(); }
        }

        /// <summary>
        /// Gets or sets current playback state of playback time marker
        /// </summary>
        public PlaybackState PlaybackState
        {
            get { return _timelineControl.PlaybackState; }
            set { _timelineControl.PlaybackState = value; }
        }

        /// <summary>
        /// Gets or sets the current playback (and export) speed, relative to real time speed
        /// </summary>
        public double PlaybackSpeed
        {
            get { return _timelineControl.PlaybackSpeed; }
            set { _timelineControl.PlaybackSpeed = value; }
        }

        /// <summary>
        /// Gets or sets the playback speed to restore to after secondary sequence navigation has ended, relative to real time speed. 
        /// </summary>
        public double PlaybackPrimaryNavigationSpeed
        {
            get { return _timelineControl.PlaybackPrimaryNavigationSpeed; }
            set { _timelineControl.PlaybackPrimaryNavigationSpeed = value; }
        }

        /// <summary>
        /// Gets or sets the slowest selectable playback speed.
        /// </summary>
        public double MinPlaybackSpeed
        {
            get { return _timelineControl.MinPlaybackSpeed; }
            set { _timelineControl.MinPlaybackSpeed = value; }
        }

        /// <summary>
        /// Gets or sets the fastest selectable playback speed.
        /// </summary>
        public double MaxPlaybackSpeed
        {
            get { return _timelineControl.MaxPlaybackSpeed; }
            set { _timelineControl.MaxPlaybackSpeed = value; }
        }

        /// <summary>
        /// Gets or sets the smallest supported time span
        /// </summary>
        public TimeSpan MinSpan
        {
            get { return _timelineControl.MinSpan; }
            set { _timelineControl.MinSpan = value; }
        }

        /// <summary>
        /// Gets or sets the largest supported time span
        /// </summary>
        public TimeSpan MaxSpan
        {
            get { return _timelineControl.MaxSpan; }
            set { _timelineControl.MaxSpan = value; }
        }

        /// <summary>
        /// Gets or sets the time zone displayed in control time display
        /// </summary>
        public TimeZoneInfo TimeZone
        {
            get { return _timelineControl.TimeZone; }
            set { _timelineControl.TimeZone = value; }
        }


        /// <summary>
        /// Gets or sets the left upper timeline label text
        /// </summary>
        public string UpperTimelineLabel
        {
            get { return _timelineControl.UpperTimelineLabel; }
            set { _timelineControl.UpperTimelineLabel = value; }
        }

        /// <summary>
        /// Gets or sets the left lower timeline label text
        /// </summary>
        public string LowerTimelineLabel
        {
            get { return _timelineControl.LowerTimelineLabel; }
            set { _timelineControl.LowerTimelineLabel = value; }
        }

        /// <summary>
        /// Gets or sets the display mode for timeline area
        /// </summary>
        public TimelineAreaDisplayMode TimelineAreaDisplayMode
        {
            get { return _timelineControl.TimelineAreaDisplayMode; }
            set { _timelineControl.TimelineAreaDisplayMode = value; }
        }

        /// <summary>
        /// Gets or sets if the legend for selection times appears at selection times buttons
        /// </summary>
        public bool ShowLegend
        {
            get { return _timelineControl.ShowLegend; }
            set { _timelineControl.ShowLegend = value; }
        }

        /// <summary>
        /// Gets or sets if a line shall be drawn along the top of the upper timeline
        /// </summary>
        public bool ShowUpperTimelineTopLine
        {
            get { return _timelineControl.ShowUpperTimelineTopLine; }
            set { _timelineControl.ShowUpperTimelineTopLine = value; }
        }

        /// <summary>
        /// Gets or sets if a line shall be drawn along the bottom of the upper timeline
        /// </summary>
        public bool ShowUpperTimelineBottomLine
        {
            get { return _timelineControl.ShowUpperTimelineBottomLine; }
            set { _timelineControl.ShowUpperTimelineBottomLine = value; }
        }

        /// <summary>
        /// Gets or sets if a special customized line will be drawn in the upper timeline.
        /// Data for this line comes from undocumented upper timeline markers.
        /// </summary>
        public bool ShowUpperTimelineCustomDataLine
        {
            get { return _timelineControl.ShowUpperTimelineCustomDataLine; }
            set { _timelineControl.ShowUpperTimelineCustomDataLine = value; }
        }

        /// <summary>
        /// Gets or sets if a line shall be drawn along the top of the lower timeline.
        /// </summary>
        public bool ShowLowerTimelineTopLine
        {
            get { return _timelineControl.ShowLowerTimelineTopLine; }
            set { _timelineControl.ShowLowerTimelineTopLine = value; }
        }

        /// <summary>
        /// Gets or sets if a line shall be drawn along the bottom of the lower timeline
        /// </summary>
        public bool ShowLowerTimelineBottomLine
        {
            get { return _timelineControl.ShowLowerTimelineBottomLine; }
            set { _timelineControl.ShowLowerTimelineBottomLine = value; }
        }

        /// <summary>
        /// Gets or sets if a special customized line will be drawn in the lower timeline.
        /// Data for this line comes from undocumented lower timeline markers.
        /// </summary>
        public bool ShowLowerTimelineCustomDataLine
        {
            get { return _timelineControl.ShowLowerTimelineCustomDataLine; }
            set { _timelineControl.ShowLowerTimelineCustomDataLine = value; }
        }

        /// <summary>
        /// Gets or sets if the controls area above the upper timeline shall appear.
        /// </summary>
        public bool ShowControlsAreaUpper
        {
            get { return _timelineControl.ShowControlsAreaUpper; }
            set { _timelineControl.ShowControlsAreaUpper = value; }
        }

        /// <summary>
        /// Gets or sets if the controls area below the lower timeline shall appear.
        /// </summary>
        public bool ShowControlsAreaLower
        {
            get { return _timelineControl.ShowControlsAreaLower; }
            set { _timelineControl.ShowControlsAreaLower = value; }
        }

        /// <summary>
        /// Gets or sets if the time selection control button shall appear.
        /// </summary>
        public bool ShowTimeSelectionControl
        {
            get { return _timelineControl.ShowTimeSelectionControl; }
            set { _timelineControl.ShowTimeSelectionControl = value; }
        }

        /// <summary>
        /// Gets or sets if the playback speed control button shall appear.
        /// </summary>
        public bool ShowPlaybackSpeedControl
        {
            get { return _timelineControl.ShowPlaybackSpeedControl; }
            set { _timelineControl.ShowPlaybackSpeedControl = value; }
        }

        /// <summary>
        /// Gets or sets if the primary navigation control button shall appear.
        /// </summary>
        public bool ShowPrimaryNavigationControl
        {
            get { return _timelineControl.ShowPrimaryNavigationControl; }
            set { _timelineControl.ShowPrimaryNavigationControl = value; }
        }

        /// <summary>
        /// Gets or sets if the secondary navigation control button shall appear.
        /// </summary>
        public bool ShowSecondaryNavigationControl
        {
            get { return _timelineControl.ShowSecondaryNavigationControl; }
            set { _timelineControl.ShowSecondaryNavigationControl = value; }
        }

        /// <summary>
        /// Gets or sets if the timeline span control button shall appear.
        /// </summary>
        public bool ShowSpanControl
        {
            get { return _timelineControl.ShowSpanControl; }
            set { _timelineControl.ShowSpanControl = value; }
        }

        /// <summary>
        /// Gets or sets if the setup control button shall appear.
        /// </summary>
        public bool ShowSetupControl
        {
            get { return _timelineControl.ShowSetupControl; }
            set { _timelineControl.ShowSetupControl = value; }
        }

        /// <summary>
        /// Gets or sets if playback navigation controls shall appear in the timelines area, left of upper timeline and right of lower timeline.
        /// </summary>
        public bool ShowTimelineAreaPlaybackControl
        {
            get { return _timelineControl.ShowTimelineAreaPlaybackControl; }
            set { _timelineControl.ShowTimelineAreaPlaybackControl = value; }
        }

        /// <summary>
        /// Gets or sets if timeline span related menu items shall appear in the timeline background context menu.
        /// </summary>
        public bool ShowSpanContextMenuItem
        {
            get { return _timelineControl.ShowSpanContextMenuItem; }
            set { _timelineControl.ShowSpanContextMenuItem = value; }
        }

        /// <summary>
        /// Gets or sets if the play/pause button shall appear in the playback speed layer of mouse over controls
        /// </summary>
        public bool ShowPlaybackPlayPauseControls
        {
            get { return _timelineControl.ShowPlaybackPlayPauseControls; }
            set { _timelineControl.ShowPlaybackPlayPauseControls = value; }
        }

        /// <summary>
        /// Gets or sets if the selection marker times can be changed directly by dragging the marker or other keyboard mouse actions.
        /// </summary>
        public bool UserSelectionMarkerTimeChangeEnabled
        {
            get { return _timelineControl.UserSelectionMarkerTimeChangeEnabled; }
            set { _timelineControl.UserSelectionMarkerTimeChangeEnabled = value; }
        }

        /// <summary>
        /// Gets or sets if the user can change the selection state for timeline, enabling user to leave defined time selection state.
        /// </summary>
        public bool UserSelectionControlEnabled
        {
            get { return _timelineControl.UserSelectionControlEnabled; }
            set { _timelineControl.UserSelectionControlEnabled = value; }
        }

        /// <summary>
        /// Gets or sets if the user can change the playback state for timeline, by pausing or leaving defined playback state.
        /// </summary>
        public bool UserPlaybackNavigationControlEnabled
        {
            get { return _timelineControl.UserPlaybackNavigationControlEnabled; }
            set { _timelineControl.UserPlaybackNavigationControlEnabled = value; }
        }

        /// <summary>
        /// Gets or sets if selection info is available. If this is set to false, 
        /// active selection marker and all related prperties are ignored, set SelectionState off and draw no internal selection markers.
        /// </summary>
        public bool SelectionInfoAvailable
        {
            get { return _timelineControl.SelectionInfoAvailable; }
            set { _timelineControl.SelectionInfoAvailable = value; }
        }

        /// <summary>
        /// Gets or sets the text displayed when there is no defined sequence to move time marker in at end of sequence.
        /// </summary>
        public string NoDataDisplayText
        {
            get { return _timelineControl.NoDataDisplayText; }
            set { _timelineControl.NoDataDisplayText = value; }
        }

        /// <summary>
        /// Gets or sets the animation duration of the timeline time when it is changed
        /// </summary>
        public TimeSpan AnimationDuration
        {
            get { return _timelineControl.AnimationDuration; }
            set { _timelineControl.AnimationDuration = value; }
        }

        /// <summary>
        /// Gets or sets the maximum speed the playback speed slider control will be able to reach when moved to the right end.
        /// </summary>
        public double PlaybackSliderMaxSpeed
        {
            get { return _timelineControl.PlaybackSliderMaxSpeed; }
            set { _timelineControl.PlaybackSliderMaxSpeed = value; }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Set time and specify an animation duration. If no animation, use TimeSpan.Zero or set Time instead.
        /// </summary>
        /// <param name="time">The new time</param>
        /// <param name="animateDuration">The animation duration for the setting</param>
        public void SetTime(DateTime time, TimeSpan animateDuration)
        {
            _timelineControl.SetTime(time.ToUniversalTime(), animateDuration);
        }

        /// <summary>
        /// Set span using the timeline span. If no animation, use TimeSpan.Zero or set Span instead.
        /// </summary>
        /// <param name="span">The new timespan</param>
        /// <param name="animateDuration">The animation duration for the setting</param>
        public void SetSpan(TimeSpan span, TimeSpan animateDuration)
        {
            _timelineControl.SetSpan(span, animateDuration);
        }

        /// <summary>
        /// Defines the sources to be used for the upper timeline and lower timeline.
        /// Consider calling before setting time in order to avoid prefetch before initial sequence info is set up.
        /// </summary>
        /// <param name="upperSequenceSources">Sequence sources for upper timeline</param>
        /// <param name="lowerSequenceSources">Sequence sources for lower timeline</param>
        public void SetSequenceSources(IEnumerable<ISequenceSource> upperSequenceSources, IEnumerable<ISequenceSource> lowerSequenceSources)
        {
            // The cache gets each source once, even if it is shown in both tracks; the control
            // still gets the two lists separately.
            ISequenceSource[] allSequenceSources = upperSequenceSources.Concat(lowerSequenceSources).Distinct().ToArray();
            // The cache is given sources before the control, so the control can read sequences for
            // them as soon as it is told about them.
            _timelineCache.SetSequenceSources(allSequenceSources);
            _timelineControl.SetSequenceSources(upperSequenceSources, lowerSequenceSources);
        }

        /// <summary>
        /// Refetch sequences only for specified sequence sources and time interval. Sequences not fetched are deleted.
        /// This is suitable if you have new information about sequences from some sequence source. 
        /// </summary>
        /// <param name="sourceIds">Ids of sequence sources for which sequences should be refetched.</param>
        /// <param name="fromTime">Time for starting invalidation. Sequences not fetched within intervall are deleted.</param>
        /// <param name="toTime">Time for ending invalidation, . Sequences not fetched within intervall are deleted.</param>
        public void InvalidateSequences(IEnumerable<Guid> sourceIds, System.DateTime fromTime, System.DateTime toTime)
        {
            // As in the overload taking sources, these times are converted to UTC.
            _timelineCache.InvalidateSequences(sourceIds, fromTime.ToUniversalTime(), toTime.ToUniversalTime());
        }


        /// <summary>
        /// Refetch sequences only for specified sequence sources and time interval. Sequences not fetched are deleted.
        /// This is suitable if you have new information about sequences from some sequence source. 
        /// </summary>
        /// <param name="sequenceSources">Sequence sources for which sequences should be refetched.</param>
        /// <param name="fromTime">Time for starting invalidation. Sequences not fetched within intervall are deleted.</param>
        /// <param name="toTime">Time for ending invalidation, . Sequences not fetched within intervall are deleted.</param>
        public void InvalidateSequences(IEnumerable<ISequenceSource> sequenceSources, DateTime fromTime, DateTime toTime)
        {
            _timelineCache.InvalidateSequences(sequenceSources, fromTime.ToUniversalTime(), toTime.ToUniversalTime());
        }

        /// <summary>
        /// Get the sequences of the sequence sources for the given time interval.
        /// </summary>
        /// <param name="sequenceSources">Sources for sequences</param>
        /// <param name="fromTime">Start time of sequences</param>
        /// <param name="toTime">End time of sequences</param>
        /// <returns>Sequences for parameters</returns>
        public IEnumerable<Sequence> GetSequences(IEnumerable<ISequenceSource> sequenceSources, DateTime fromTime, DateTime toTime)
        {
            return _timelineCache.GetSequences(sequenceSources, fromTime.ToUniversalTime(), toTime.ToUniversalTime());
        }

        /// <summary>
        /// This routine zooms in or out the timeline, without changing time at timelinecenter time marker.
        /// It restricts the time interval so that it stays within minTime and maxTime.
        /// </summary>
        /// <param name="minTime">minTime - Time for lowest fit in timebegingcontrol</param>
        /// <param name="timelineTime">timelineTime - Time at timelinecenter time marker</param>
        /// <param name="maxTime">maxTime - Time for largest fit in timeendcontrol</param>
        /// <param name="allowSpanDecrease">True if span is allowed to decrease in transformation</param>
        /// <param name="allowSpanIncrease">True if span is allowed to increase in transformation</param>
        /// <param name="animateDuration">The duration of animation for span change</param>
        public void FitTimeAndSpan(DateTime minTime, DateTime timelineTime, DateTime maxTime, bool allowSpanDecrease, bool allowSpanIncrease, TimeSpan animateDuration)
        {
            _timelineControl.FitTimeAndSpan(minTime.ToUniversalTime(), timelineTime.ToUniversalTime(), maxTime.ToUniversalTime(), allowSpanDecrease, allowSpanIncrease, animateDuration);
        }

        /// <summary>
        /// Add menu item to control context menu
        /// </summary>
        /// <param name="menuItem">Menu item</param>
        /// <param name="contextMenuMode">Adds menu item to context menu for timeline background and/or controls</param>
        public void AddContextMenuItem(VideoOSContextMenuItem menuItem, ContextMenuMode contextMenuMode)
        {
            _timelineControl.AddContextMenuItem(menuItem, contextMenuMode);
        }

        /// <summary>
        /// Remove menu item from control context menu
        /// </summary>
        /// <param name="menuItem">Menu item to remove</param>
        /// <param name="contextMenuMode">Removes menu item from context menu for timeline background and/or controls</param>
        public void RemoveContextMenuItem(VideoOSContextMenuItem menuItem, ContextMenuMode contextMenuMode)
        {
            _timelineControl.RemoveContextMenuItem(menuItem, contextMenuMode);
        }

        /// <summary>
        /// Sets up selection times from certain configuration settings.
        /// </summary>
        public void SetDefaultSelectionTimes()
        {
            _timelineControl.SetDefaultSelectionTimes();
        }

        /// <summary>
        /// Request the control to increase the timeline span
        /// </summary>
        public void IncreaseTimelineSpan()
        {
            // TimeSpan.Zero makes the span step happen without animation.
            _timelineControl.IncreaseTimelineSpan(TimeSpan.Zero);
        }

        /// <summary>
        /// Request the control to decrease the timeline span
        /// </summary>
        public void DecreaseTimelineSpan()
        {
            _timelineControl.DecreaseTimelineSpan(TimeSpan.Zero);
        }
        #endregion

        #region ITimelineStyles
        object ITimelineStyles.FindResource(object resourceKey)
        {
            return this.FindResource(resourceKey);
        }

        object ITimelineStyles.TryFindResource(object resourceKey)
        {
            return this.TryFindResource(resourceKey);
        }
        #endregion

        #region event handlers
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Wiring the cache into the control is deferred until the control is in the visual
            // tree.
            _timelineControl.Init(_timelineCache, this);
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloading closes the control; reloading calls Init again with the same cache.
            _timelineControl.Close();
        }

        /// <summary>
        /// The TimeChanged event occurs when time has changed in the timeline control, after possible timeline re-leveling
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A DateTimeEventArgs that contains the event data.</param>
        private void _timelineControl_TimeChanged(object sender, DateTimeEventArgs e)
        {
            if (TimeChanged != null)
            {
                TimeChanged(this, e);
            }
        }

        /// <summary>
        /// The TimelineTimeChanged event occurs when time has changed in the timeline control
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A DateTimeEventArgs that contains the event data.</param>
        private void _timelineControl_TimelineTimeChanged(object sender, DateTimeEventArgs e)
        {
            // Only the cache is updated on this event; clients are told through TimeChanged
            // instead.
            UpdateCacheTime();
        }

        /// <summary>
        /// The SpanChanged event occurs when timespan of timeline display changes.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A TimeSpanEventArgs that contains the event data.</param>
        private void _timelineControl_SpanChanged(object sender, TimeSpanEventArgs e)
        {
            // The cache interval is refreshed before clients hear of the change so their reads use
            // the new span.
            UpdateCacheTime();
            if (SpanChanged != null)
            {
                SpanChanged(this, e);
            }
        }

        /// <summary>
        /// The SelectionTimesChanged event occurs when any of the selection times have changed from timeline program logic.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An EventArgsthat contains the event data.</param>
        private void _timelineControl_SelectionTimesChanged(object sender, EventArgs e)
        {
            if (SelectionTimesChanged != null)
            {
                SelectionTimesChanged(this, e);
            }
        }

        /// <summary>
        /// The SelectionActiveMarkerChanging event occurs when the selection changes internally or when  ChangeSelectionMode is called from with client code
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A SelectionActiveMarkerChangeEventArgs  that contains the event data.</param>
        private void _timelineControl_SelectionActiveMarkerChanging(object sender, SelectionActiveMarkerChangeEventArgs e)
        {
            if (SelectionActiveMarkerChanging != null)
            {
                SelectionActiveMarkerChanging(this, e);
            }
        }

        /// <summary>
        /// The SelectionActiveMarkerChanged event occurs when the selection has changed internally or when  ChangeSelectionMode is called from the client code
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A SelectionActiveMarkerChangeEventArgs that contains the event data.</param>
        private void _timelineControl_SelectionActiveMarkerChanged(object sender, SelectionActiveMarkerChangeEventArgs e)
        {
            if (SelectionActiveMarkerChanged != null)
            {
                SelectionActiveMarkerChanged(this, e);
            }
        }

        /// <summary>
        /// The SelectionStateChanged event occurs when the selecetion state changes internally 
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void _timelineControl_SelectionStateChanged(object sender, EventArgs e)
        {
            if (SelectionStateChanged != null)
            {
                SelectionStateChanged(this, e);
            }
        }

        /// <summary>
        /// The SelectionModeChanged event occurs when the selection mode has changed internally or when  ChangeSelectionMode is called from the client code
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void _timelineControl_SelectionModeChanged(object sender, EventArgs e)
        {
            if (SelectionModeChanged != null)
            {
                SelectionModeChanged(this, e);
            }
        }

        /// <summary>
        /// The playbackNavigationOccurred event occurs when playback navigation to start of next sequence has occurred
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A PlaybackNavigationEventArgs that contains the event data.</param>
        private void _timelineControl_PlaybackNavigationOccurred(object sender, PlaybackNavigationEventArgs e)
        {
            if (PlaybackNavigationOccurred != null)
            {
                PlaybackNavigationOccurred(this, e);
            }
        }

        /// <summary>
        /// The PlaybackStateChanged event occurs when playback state of playback time marker has changed
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A PlaybackStateEventArgs that contains the event data.</param>
        private void _timelineControl_PlaybackStateChanged(object sender, PlaybackStateEventArgs e)
        {
            if (PlaybackStateChanged != null)
            {
                PlaybackStateChanged(this, e);
            }
        }

        /// <summary>
        /// The PlaybackSpeedChanged event occurs when playback speed has been changed
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A PlaybackSpeedEventArgs that contains the event data.</param>
        private void _timelineControl_PlaybackSpeedChanged(object sender, PlaybackSpeedEventArgs e)
        {
            if (PlaybackSpeedChanged != null)
            {
                PlaybackSpeedChanged(this, e);
            }
        }

        /// <summary>
        /// The UpperTimelineMarkerHovered event occurs when mouse enters or leaves a CtlTimelineMarkerRenderer that provides data to it.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A MarkerEventArgs that contains the event data.</param>
        private void _timelineControl_UpperTimelineMarkerHovered(object sender, MarkerEventArgs e)
        {
            if (UpperTimelineMarkerHovered != null)
            {
                UpperTimelineMarkerHovered(this, e);
            }
        }

        /// <summary>
        /// The LowerTimelineMarkerHovered event occurs when mouse enters or leaves a CtlTimelineMarkerRenderer that provides data to it.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A MarkerEventArgs that contains the event data.</param>
        private void _timelineControl_LowerTimelineMarkerHovered(object sender, MarkerEventArgs e)
        {
            if (LowerTimelineMarkerHovered != null)
            {
                LowerTimelineMarkerHovered(this, e);
            }
        }

        /// <summary>
        /// The SetupClicked event occurs when setup has been clicked
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void _timelineControl_SetupClicked(object sender, EventArgs e)
        {
            if (SetupClicked != null)
            {
                // A new EventArgs is sent instead of forwarding e.
                SetupClicked(this, new EventArgs());
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// The cache interval is the visible range centered on TimelineTime: a 2 hour span around
        /// 12:00 gives 11:00 to 13:00.
        /// </summary>
        private void UpdateCacheTime()
        {
            // Guards the call made from a constructor before the cache exists, and any event that
            // fires earlier.
            if (_timelineCache != null)
            {
                _timelineCache.SetCurrentTimeInterval(new TimeInterval(_timelineControl.TimelineTime.AddTicks(-_timelineControl.Span.Ticks / 2), _timelineControl.Span));
            }
        }

        #endregion
    }
}
