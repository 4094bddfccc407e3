using System;
using System.Windows;

using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Controllers.TimelineState
{
	/// <summary>
	/// Decides whether the user may move the start of the timeline selection interval.
	/// </summary>
	public enum TimelineSelectionModeType
	{
		/// <summary>
		/// Timeline interval start can be changed.
		/// </summary>
		TimelineSelectionModeEnabled,

		/// <summary>
		/// Timeline interval start is not allowed to be changed (old behavior). "default-interval-start"
		/// </summary>
		TimelineSelectionModeDisabled
	}

	/// <summary>
	/// Monitor view playback timeline state controller.
	/// </summary>
	public interface ITimelineState
	{
		/// <summary>
		/// This event is triggered when the <see cref="Interval"/> to be shown to the user <b>has been changed</b> to the specified value.
		/// </summary>
		event EventHandler<TimelineSelectionIntervalChangeEventArgs> IntervalChangedEvent;

		/// <summary>
		/// Occurs when [mode change event].
		/// </summary>
		event EventHandler<TimelineSelectionModeChangeEventArgs> ModeChangeEvent;

		/// <summary>
		/// Span changed
		/// </summary>
		event EventHandler<TimelineSpanChangedEventArgs> SpanChangedEvent;

		/// <summary>
		/// Playback speed changed
		/// </summary>
		event EventHandler<TimelinePlaybackSpeedChangedEventArgs> PlaybackSpeedChangedEvent;
		
		/// <summary>
		/// Occurs when [apply default interval event].
		/// </summary>
		event EventHandler ApplyDefaultIntervalEvent;

		/// <summary>
		/// Only a request; the handler decides whether and by how much the Span grows.
		/// </summary>
		event EventHandler RequestTimelineSpanIncreaseEvent;
		event EventHandler RequestTimelineSpanDecreaseEvent;

		/// <summary>
		/// Gets or sets the interval covered by the timeline. The start of the given interval must be equal to or larger than the real date and time.
		/// </summary>
		/// <value>
		/// The interval covered by the timeline.
		/// </value>
		[CanBeNull]
		TimeInterval Interval { get; set; }

		/// <summary>
		/// Gets or sets the mode.
		/// </summary>
		/// <value>
		/// The mode.
		/// </value>
		TimelineSelectionModeType Mode { get; set; }

		/// <summary>
		/// Span of timeline.
		/// </summary>
		TimeSpan Span { get; set; }

		/// <summary>
		/// Timeline playback speed.
		/// </summary>
		double PlaybackSpeed { get; set; }

		/// <summary>
		/// Applies the default interval.
		/// </summary>
		void ApplyDefaultInterval();

		/// <summary>
		/// These only raise the matching request events; Span changes through its own setter.
		/// </summary>
		void RequestTimelineSpanIncrease();
		void RequestTimelineSpanDecrease();
	}
}
