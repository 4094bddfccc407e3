using System;
using System.Collections;
using System.Collections.Generic;
using VideoOS.Platform.UI.Controls;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;
using VideoOS.UI.Common.WPF.Timeline.Events;

namespace VideoOS.UI.Common.WPF.Timeline;

/// <summary>
/// Defines the methods and properties that are implemented by an object to support a timeline user control.
/// </summary>
public interface ITimeline
{
    /// <summary>
    /// Occurs when the end of the current time changed.
    /// </summary>
    event EventHandler<DateTimeEventArgs> TimeChanged;

    /// <summary>
    /// Occurs when the Span of the timeline changed.
    /// </summary>
    event EventHandler<TimeSpanEventArgs> SpanChanged;

    /// <summary>
    /// Occurs when the SelectionMode has changed.
    /// </summary>
    event EventHandler<EventArgs> SelectionModeChanged;

    /// <summary>
    /// Occurs when the SelectionState has changed.
    /// </summary>
    event EventHandler<EventArgs> SelectionStateChanged;

    /// <summary>
    /// Occurs when the user selected a new SelectionActiveMarker but before the user's change
    /// is applied to the displayed timeline, giving the client the opportunity to abort.
    /// </summary>
    event EventHandler<SelectionActiveMarkerChangeEventArgs> SelectionActiveMarkerChanging;

    /// <summary>
    /// Occurs when the SelectionActiveMarker has changed.
    /// </summary>
    event EventHandler<SelectionActiveMarkerChangeEventArgs> SelectionActiveMarkerChanged;

    /// <summary>
    /// Occurs when the SelectionFromTime or the SelectionTimeTime is changed.
    /// </summary>
    event EventHandler<EventArgs> SelectionTimesChanged;

    /// <summary>
    /// Occurs when a selection marker that also has the end of playback corresponding to its time is
    /// moved by the user, providing the currently appropriate PlaybackNavigationMode as its argument.
    /// </summary>
    event EventHandler<PlaybackNavigationEventArgs> PlaybackNavigationOccurred;

    /// <summary>
    /// Occurs when the PlaybackState changes.
    /// </summary>
    event EventHandler<PlaybackStateEventArgs> PlaybackStateChanged;

    /// <summary>
    /// Occurs when the PlaybackSpeed changed.
    /// </summary>
    event EventHandler<PlaybackSpeedEventArgs> PlaybackSpeedChanged;

    /// <summary>
    /// Occurs when a marker on the Upper Timeline has been selected.
    /// </summary>
    event EventHandler<MarkerEventArgs> UpperTimelineMarkerHovered;

    /// <summary>
    /// Occurs when a marker on the Lower Timeline has been selected.
    /// </summary>
    event EventHandler<MarkerEventArgs> LowerTimelineMarkerHovered;

    /// <summary>
    /// Occurs when the setup button has been clicked.
    /// </summary>
    event EventHandler<EventArgs> SetupClicked;

    /// <summary>
    /// Gets the sequence sources, that determine the content of the upper sequence area of the timeline.
    /// </summary>
    IEnumerable<ISequenceSource> UpperSequenceSources { get; }

    /// <summary>
    /// Return the sequence sources, that determine the content of the lower sequence area of the timeline.
    /// </summary>
    IEnumerable<ISequenceSource> LowerSequenceSources { get; }

    /// <summary>
    /// Get or set the end of the current timespan.  The start of the current timespan is calculated
    /// using this value, and the value of the Span property.  Can be bound to.
    /// </summary>
    /// <remarks>
    /// As long as this end time is defined as DateTime.MaxValue, the live point will be followed.
    /// </remarks>
    DateTime Time { get; set; }

    /// <summary>
    /// Get or set the current timespan.  The value of this property is added to the value of
    /// the TimelineBegin property to calculate the end of the current timespan.  Setting the span
    /// leaves the Time unaffected.  Can be bound to.
    /// </summary>
    TimeSpan Span { get; set; }

    /// <summary>
    /// Gets the conversion factor for calculating the BeginTime from a change in horizontal OffsetX.
    /// </summary>
    TimeSpan TimePerPixel { get; }

    /// <summary>
    /// Get or set the Timeline Mode.  Can be bound to.
    /// </summary>
    SelectionMode SelectionMode { get; set; }

    /// <summary>
    /// Get or set the Timeline State.  Valid only when the SelectionMode is SelectionMode.Timeline.
    /// Can be bound to.
    /// </summary>
    SelectionState SelectionState { get; set; }

    /// <summary>
    /// Get the current "active" selection marker.  Valid only when the timeline selection state is
    /// SelectionState.SelectionFrom, SelectionState.SelectionCenter, or SelectionState.SelectionTo.
    /// The states SelectionState.SelectionFromActive and SelectionState.SelectionCenterActive are
    /// synonymous with SelectionState.SelectionFrom and SelectionState.SelectionCenter respectively,
    /// but are deprecated.  Can be bound to.
    /// </summary>
    SelectionMarker SelectionActiveMarker { get; }

    /// <summary>
    /// Get or set the start time of the selection interval.  This value is only valid
    /// when the Timeline State is either SelectionState.SelectionFrom, SelectionState.SelectionTo,
    /// or SelectionState.SelectionCenter.  Can be bound to.
    /// </summary>
    DateTime SelectionFromTime { get; set; }

    /// <summary>
    /// Get or set the central time of the selection interval.  This value is only valid
    /// when the Timeline State is SelectionState.SelectionCenter.  Can be bound to.
    /// </summary>
    DateTime SelectionCenterTime { get; set; }

    /// <summary>
    /// Get or set the ending time of the selection interval.  This value is only valid
    /// when the Timeline State is either SelectionState.SelectionFrom, SelectionState.SelectionTo,
    /// or SelectionState.SelectionCenter.  Can be bound to.
    /// </summary>
    DateTime SelectionToTime { get; set; }

    /// <summary>
    /// Get or set the playback state.  Can be bound to.
    /// </summary>
    PlaybackState PlaybackState { get; set; }

    /// <summary>
    /// Get or set the playback speed multipler.  A value of 2.0 is twice as fast, and 0.5 is half as fast.
    /// </summary>
    double PlaybackSpeed { get; set; }

    /// <summary>
    /// Gets or sets the minimum playback speed allowed for playback
    /// </summary>
    double MinPlaybackSpeed { get; set; }

    /// <summary>
    /// Gets or sets the maximum playback speed allowed for playback
    /// </summary>
    double MaxPlaybackSpeed { get; set; }

    /// <summary>
    /// Get or set the minimum duration for the Span.
    /// </summary>
    TimeSpan MinSpan { get; set; }

    /// <summary>
    /// Get or set the maximum duration for the Span.
    /// </summary>
    TimeSpan MaxSpan { get; set; }

    /// <summary>
    /// Required to specifiy the TimeZone for all parts of the timeline, such as
    /// Time property, SelectionFromTime, CustomMarkers, Sequence Data,
    /// tooltip DateTimeFormat, etc.
    /// </summary>
    TimeZoneInfo TimeZone { get; set; }

    /// <summary>
    /// Get or set the label to appear under the Upper Timeline.
    /// </summary>
    string UpperTimelineLabel { get; set; }

    /// <summary>
    /// Get or set the label to appear under the Lower Timeline.
    /// </summary>
    string LowerTimelineLabel { get; set; }

    /// <summary>
    /// Get or set the value indicating whether to display any, both, upper, or lower
    /// timelines and timelines backgrounds.
    /// </summary>
    TimelineAreaDisplayMode TimelineAreaDisplayMode { get; set; }

    /// <summary>
    /// Get or set a value indicating whether to display the line at the top of the upper sequence area.
    /// </summary>
    bool ShowUpperTimelineTopLine { get; set; }

    /// <summary>
    /// Get or set a value indicating whether to display the line at the bottom of the upper sequence area.
    /// </summary>
    bool ShowUpperTimelineBottomLine { get; set; }

    /// <summary>
    /// Get or set a value indicating whether to display the line at the top of the lower sequence area.
    /// </summary>
    bool ShowLowerTimelineTopLine { get; set; }

    /// <summary>
    /// Get or set a value indicating whether to display the line at the bottom of the lower sequence area.
    /// </summary>
    bool ShowLowerTimelineBottomLine { get; set; }

    /// <summary>
    /// Get or set a value indicating whether to show the control area with time navigation and selection controls.
    /// </summary>
    bool ShowControlsAreaUpper { get; set; }

    bool ShowControlsAreaLower { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to show the time/selection controls, including live time indicator,
    /// begin and end times, date pickers and date selection buttons (1,2,4...).
    /// </summary>
    bool ShowTimeSelectionControl { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to show the playback speed control, when Playback is active.
    /// </summary>
    bool ShowPlaybackSpeedControl { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to show the primary navigation control (play rewind, play, play forward, frame step).
    /// </summary>
    bool ShowPrimaryNavigationControl { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to show the secondary navigation control (First Sequence, Next Marker, Previous Marker).
    /// </summary>
    bool ShowSecondaryNavigationControl { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to show the span control (dropdown).
    /// </summary>
    bool ShowSpanControl { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to show the setup control (compass). 
    /// </summary>
    bool ShowSetupControl { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to show the timeline area playback control (handles to navigate).
    /// </summary>
    bool ShowTimelineAreaPlaybackControl { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the context menu item to set the span is visible.
    /// </summary>
    bool ShowSpanContextMenuItem { get; set; }

    /// <summary>
    /// Get or set a value indicating whether selection info is available for each active selection
    /// marker.
    /// </summary>
    bool SelectionInfoAvailable { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the user is permitted to change the times of the
    /// selection onscreen markers.
    /// </summary>
    bool UserSelectionMarkerTimeChangeEnabled { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the user presented with selection menus to get/define
    /// selection interval.
    /// </summary>
    bool UserSelectionControlEnabled { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the user presented with playback buttons during playback state.
    /// </summary>
    bool UserPlaybackNavigationControlEnabled { get; set; }

    /// <summary>
    /// Assign the given sequence sources to the upper and lower sequence areas of the timeline.
    /// </summary>
    /// <param name="upperSequenceSources">Sequence sources for upper sequence area or null.</param>
    /// <param name="lowerSequenceSources">Sequence sources for lower sequence area or null.</param>
    void SetSequenceSources(IEnumerable<ISequenceSource> upperSequenceSources, IEnumerable<ISequenceSource> lowerSequenceSources);

    /// <summary>
    /// Invalidate sequences for the given sequence sources and time range.
    /// </summary>
    /// <param name="sequenceSources">Sequence sources that support sequences or null.</param>
    /// <param name="fromTime">Start time or DateTime.MinValue for open start time.</param>
    /// <param name="toTime">End time or DateTime.MaxValue for open end time.</param>
    void InvalidateSequences(IEnumerable<ISequenceSource> sequenceSources, DateTime fromTime, DateTime toTime);

    /// <summary>
    /// Get sequences for the given sequence sources and time range.
    /// </summary>
    /// <param name="sequenceSources">Sequence sources that support sequences or null.</param>
    /// <param name="fromTime">Start time or DateTime.MinValue for open start time.</param>
    /// <param name="toTime">End time or DateTime.MaxValue for open end time.</param>
    IEnumerable<Sequence> GetSequences(IEnumerable<ISequenceSource> sequenceSources, DateTime fromTime, DateTime toTime);

    /// <summary>
    /// Set the end time of the timeline using the given time.  Supplying a value of DateTime.Max
    /// indicates that you want to ride, or "live", in the current time. 
    /// </summary>
    /// <param name="time">
    /// The end of the current timespan as a DateTime.
    /// </param>
    /// <param name="animateDuration">
    /// The hardcoded duration property is get/set in the low-level timeline object implementation class
    /// </param>
    void SetTime(DateTime time, TimeSpan animateDuration);

    /// <summary>
    /// Set the span of the timeline using the given time.
    /// </summary>
    /// <param name="span">
    /// The end of the current timespan as a DateTime.
    /// </param>
    /// <param name="animateDuration">
    /// The hardcoded duration property is get/set in the low-level timeline object implementation class
    /// </param>
    void SetSpan(TimeSpan span, TimeSpan animateDuration);

    /// <summary>
    /// Adjust the Time and Span as necessary to ensure the given timeline time is in the displayed
    /// time interval, and the displayed time interval includes, as much as current maximum allowed span permits,
    /// both the given minimum and maximum times.
    /// </summary>
    /// <param name="minTime">Minimum time to include in the displayed timespan.</param>
    /// <param name="timelineTime">Time to position at timeline time indicator.</param>
    /// <param name="maxTime">Maximum time to include in the displayed timespan.</param>
    /// <param name="allowSpanDecrease">True when change requires a decrease in span.</param>
    /// <param name="allowSpanIncrease">True when change requires an increase in span.</param>
    /// <param name="animateDuration">
    /// The hardcoded duration property is get/set in the low-level timeline object implementation class
    /// </param>
    void FitTimeAndSpan(DateTime minTime, DateTime timelineTime, DateTime maxTime, bool allowSpanDecrease, bool allowSpanIncrease, TimeSpan animateDuration);

    /// <summary>
    /// Used to add a custom menu item to one of the timeline context menus.  The context menu does
    /// not take ownership of the menu item (or its item collection if one exists), and it is the
    /// caller's responsibility to remove, and possibly delete, the menu item should it no longer
    /// be needed.
    /// </summary>
    /// <param name="menuItem">The menu item to add.</param>
    /// <param name="contextMenuMode">Specifies the context menu to use.</param>
    void AddContextMenuItem(VideoOSContextMenuItem menuItem, ContextMenuMode contextMenuMode);

    /// <summary>
    /// Used to remove a custom menu item from one of the timeline context menus.  The context menu
    /// does not take ownership of the menu item (or its item collection if one exists), and it is
    /// the caller's responsibility to remove, and possibly delete, the menu item should it no longer
    /// be needed.
    /// </summary>
    /// <param name="menuItem">The menu item to remove.</param>
    /// <param name="contextMenuMode">Specifies the context menu to use.</param>
    void RemoveContextMenuItem(VideoOSContextMenuItem menuItem, ContextMenuMode contextMenuMode);
}
