using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using VideoOS.Platform.UI.Automation.AutomationPeers;
using VideoOS.Platform.UI.Commands;
using VideoOS.Platform.UI.Converters;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
	/// <summary>
	/// Acts as the base for a slider control that allows a user to select from a range of values by moving a Thumb control along a Track. The DecreaseButton and IncreaseButton change the Value property which changes the Thumb position.
	/// </summary>
	public abstract class VideoOSSliderBase : System.Windows.Controls.Control
	{
		/// <summary>
		/// Distance between <see cref="VideoOSTrack"/> and thumb (both inclusive).
		/// </summary>
		internal Thickness TrackThumbMargin { get => (Thickness)GetValue(TrackThumbMarginProperty); set => SetValue(TrackThumbMarginProperty, value); }

		/// <summary>
		/// Identifies the <see cref="TrackThumbMargin"/> dependency property.
		/// </summary>
		internal static readonly DependencyProperty TrackThumbMarginProperty = DependencyProperty.Register(nameof(TrackThumbMargin), typeof(Thickness), typeof(VideoOSSliderBase), new PropertyMetadata(new Thickness(6, 0, 6, 0)));

		/// <summary>
		/// Included distance between <see cref="IncludedTrack"/> and thumb (both inclusive).
		/// </summary>
		internal Thickness TrackIncludedThumbMargin { get => (Thickness)GetValue(TrackIncludedThumbMarginProperty); set => SetValue(TrackIncludedThumbMarginProperty, value); }

		/// <summary>
		/// Identifies the <see cref="TrackIncludedThumbMargin"/> dependency property.
		/// </summary>
		internal static readonly DependencyProperty TrackIncludedThumbMarginProperty = DependencyProperty.Register(nameof(TrackIncludedThumbMargin), typeof(Thickness), typeof(VideoOSSliderBase), new PropertyMetadata(new Thickness(0, 0, 6, 0)));

		/// <summary>
		/// Excluded distance between <see cref="ExcludedTrack"/> and thumb (both inclusive).
		/// </summary>
		internal Thickness TrackExcludedThumbMargin { get => (Thickness)GetValue(TrackExcludedThumbMarginProperty); set => SetValue(TrackExcludedThumbMarginProperty, value); }

		/// <summary>
		/// Identifies the <see cref="TrackExcludedThumbMargin"/> dependency property.
		/// </summary>
		internal static readonly DependencyProperty TrackExcludedThumbMarginProperty = DependencyProperty.Register(nameof(TrackExcludedThumbMargin), typeof(Thickness), typeof(VideoOSSliderBase), new PropertyMetadata(new Thickness(6, 0, 0, 0)));

		/// <summary>
		/// Bound by the template to key-down events. Set once in the constructor.
		/// </summary>
		internal ICommand KeyDownCommand { get => (ICommand)GetValue(KeyDownCommandProperty); set => SetValue(KeyDownCommandProperty, value); }

		/// <summary>
		/// Identifies the <see cref="KeyDownCommand"/> dependency property.
		/// </summary>
		internal static readonly DependencyProperty KeyDownCommandProperty = DependencyProperty.Register(nameof(KeyDownCommand), typeof(ICommand), typeof(VideoOSSliderBase), new PropertyMetadata(null));

		/// <summary>
		/// Subtracts SmallChange from Value. Set in the constructor.
		/// </summary>
		internal ICommand DecreaseValueCommand { get => (ICommand)GetValue(DecreaseValueCommandProperty); set => SetValue(DecreaseValueCommandProperty, value); }

		/// <summary>
		/// Identifies the <see cref="DecreaseValueCommand"/> dependency property.
		/// </summary>
		internal static readonly DependencyProperty DecreaseValueCommandProperty = DependencyProperty.Register(nameof(DecreaseValueCommand), typeof(ICommand), typeof(VideoOSSliderBase), new PropertyMetadata(null));

		/// <summary>
		/// Adds SmallChange to Value. Set in the constructor.
		/// </summary>
		internal ICommand IncreaseValueCommand { get => (ICommand)GetValue(IncreaseValueCommandProperty); set => SetValue(IncreaseValueCommandProperty, value); }

		/// <summary>
		/// Identifies the <see cref="IncreaseValueCommand"/> dependency property.
		/// </summary>
		internal static readonly DependencyProperty IncreaseValueCommandProperty = DependencyProperty.Register(nameof(IncreaseValueCommand), typeof(ICommand), typeof(VideoOSSliderBase), new PropertyMetadata(null));

		/// <summary>
		/// Defines the appearance of the track.
		/// </summary>
		public enum TrackAppearances
		{
			/// <summary>
			/// The default appearance of the slider's track.
			/// </summary>
			Default = 0,

			/// <summary>
			/// The neutral appearance of the slider's track.
			/// </summary>
			Neutral = 1,

			/// <summary>
			/// The primary appearance of the slider's track.
			/// </summary>
			Primary = 2
		}

		/// <summary>
		/// Gets or sets the appearance of the slider's track. This is a dependency property.
		/// </summary>
		public TrackAppearances TrackAppearance { get => (TrackAppearances)GetValue(TrackAppearanceProperty); set => SetValue(TrackAppearanceProperty, value); }

		/// <summary>
		/// Identifies the <see cref="TrackAppearance"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TrackAppearanceProperty = DependencyProperty.Register(nameof(TrackAppearance), typeof(TrackAppearances), typeof(VideoOSSliderBase), new PropertyMetadata(TrackAppearances.Default));

		/// <summary>
		/// Gets or sets the tool tip used for the slider's thumb and track. This is a dependency property.
		/// </summary>
		public string TrackAndThumbToolTip { get => (string)GetValue(TrackAndThumbToolTipProperty); set => SetValue(TrackAndThumbToolTipProperty, value); }

		/// <summary>
		/// Identifies the <see cref="TrackAndThumbToolTip"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TrackAndThumbToolTipProperty = DependencyProperty.Register(nameof(TrackAndThumbToolTip), typeof(string), typeof(VideoOSSliderBase), new PropertyMetadata(null));

		#region Custom events

		/// <summary>
		/// Identifies the <see cref="ValueChanged"/> routed event.
		/// </summary>
		public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(nameof(ValueChanged), RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<double>), typeof(VideoOSSliderBase));

		/// <summary>
		/// Occurs when the <see cref="Value"/> of the slider changes.
		/// </summary>
		public event RoutedPropertyChangedEventHandler<double> ValueChanged { add => AddHandler(ValueChangedEvent, value); remove => RemoveHandler(ValueChangedEvent, value); }

		#endregion Custom events

		#region Minimum DP

		/// <summary>
		/// Identifies the <see cref="Minimum"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(double), typeof(VideoOSSliderBase), new FrameworkPropertyMetadata(0.0, OnMinimumChanged), IsValidDoubleValue);

		/// <summary>
		/// Gets or sets the minimum value of the slider's range of values. This is a dependency property.
		/// </summary>
		public double Minimum { get => (double)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }

		/// <summary>
		/// Maximum is coerced before Value. Raising Minimum above Maximum first pulls Maximum up to
		/// it, so Value is then clamped against a valid range.
		/// </summary>
		private static void OnMinimumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			VideoOSSliderBase owner = (VideoOSSliderBase)d;
			owner.CoerceValue(MaximumProperty);
			owner.CoerceValue(ValueProperty);
			owner.OnMinimumChanged();
		}

		/// <summary>
		/// Hook for derived classes. Runs after Maximum and Value have been re-coerced for the new
		/// Minimum.
		/// </summary>
		internal virtual void OnMinimumChanged() { }

		#endregion Minimum DP

		#region Maximum DP

		/// <summary>
		/// Identifies the <see cref="Maximum"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(double), typeof(VideoOSSliderBase), new FrameworkPropertyMetadata(1.0, OnMaximumChanged, CoerceMaximum), IsValidDoubleValue);

		/// <summary>
		/// Gets or sets the maximum value of the slider's range of values. This is a dependency property.
		/// </summary>
		public double Maximum { get => (double)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }

		/// <summary>
		/// Value is re-coerced so it stays inside the new range. Minimum is not touched;
		/// CoerceMaximum keeps Maximum at least Minimum instead.
		/// </summary>
		private static void OnMaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			VideoOSSliderBase owner = (VideoOSSliderBase)d;
			owner.CoerceValue(ValueProperty);
			owner.OnMaximumChanged();
		}

		/// <summary>
		/// Keeps Maximum at least Minimum. If Maximum is set below Minimum, it is stored as
		/// Minimum, and re-coercion after a later Minimum change can restore the requested value.
		/// </summary>
		private static object CoerceMaximum(DependencyObject d, object value)
		{
			VideoOSSliderBase owner = (VideoOSSliderBase)d;
			double minimum = owner.Minimum;
			double maximum = (double)value;

			// Equal bounds are allowed; Value then has only one possible value.
			if (maximum < minimum)
			{
				return minimum;
			}

			return maximum;
		}

		/// <summary>
		/// Hook for derived classes. Runs after Value has been re-coerced for the new Maximum.
		/// </summary>
		internal virtual void OnMaximumChanged() { }

		#endregion Maximum DP

		#region Value DP

		/// <summary>
		/// Identifies the <see cref="Value"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(double), typeof(VideoOSSliderBase), new FrameworkPropertyMetadata(0.0, OnValueChanged, CoerceValue), IsValidDoubleValue);

		/// <summary>
		/// Gets or sets the current value of the slider. This is a dependency property.
		/// </summary>
		public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

		/// <summary>
		/// The virtual hook runs before ValueChanged is raised. Derived classes update their own
		/// state before external handlers see the change.
		/// </summary>
		private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			VideoOSSliderBase owner = (VideoOSSliderBase)d;
			owner.OnValueChanged();

			// Old and new values come from the property system, so they are already coerced.
			RoutedPropertyChangedEventArgs<double> routedPropertyChangedEventArgs = new RoutedPropertyChangedEventArgs<double>((double)e.OldValue, (double)e.NewValue)
			{
				RoutedEvent = ValueChangedEvent
			};
			// ValueChanged bubbles, so handlers on ancestor elements receive it as well.
			owner.RaiseEvent(routedPropertyChangedEventArgs);
		}

		/// <summary>
		/// Hook for derived classes. Runs with the already-coerced Value, before ValueChanged is
		/// raised.
		/// </summary>
		internal virtual void OnValueChanged() { }

		/// <summary>
		/// Clamps Value to [Minimum, Maximum] and, when snap-to-tick is on, rounds it to the
		/// nearest tick counted up from Minimum. Example: Minimum 0, Maximum 1, TickFrequency 0.25,
		/// value 0.6 gives upper tick 0.75 and lower tick 0.5; the distances are 0.1 and 0.15, so
		/// the result is 0.5.
		/// </summary>
		private static object CoerceValue(DependencyObject d, object value)
		{
			VideoOSSliderBase owner = (VideoOSSliderBase)d;
			double minimum = owner.Minimum;
			double maximum = owner.Maximum;
			double initialValue = owner.Value;
			double newValue = (double)value;

			// The comparisons use the tolerant helpers, so a value within rounding error of a
			// bound is set to that bound exactly.
			if (newValue.IsLessThanOrEqualTo(minimum))
			{
				return minimum;
			}

			if (newValue.IsGreaterThanOrEqualTo(maximum))
			{
				return maximum;
			}

			// With snapping off, any value strictly inside the range is kept as given.
			if (!owner.IsSnapToTickEnabled)
			{
				return newValue;
			}

			double tickFrequency = owner.TickFrequency;
			// A TickFrequency of 0 would never advance the loop. Instead the only snap targets
			// become Minimum and Maximum, with the upper tick set to Maximum.
			double upperTick = tickFrequency.IsEqualTo(0) ? maximum : minimum + tickFrequency;
			// Walks up from Minimum one tick at a time until the tick reaches or passes the value.
			// The number of loop passes grows with (value - Minimum) / TickFrequency, so a very
			// small frequency on a wide range means many passes.
			while (upperTick.IsLessThan(newValue))
			{
				// Rounding to 10 decimals keeps repeated additions from drifting. Without it, 0.1
				// added three times gives 0.30000000000000004 instead of 0.3, and a value sitting
				// exactly on a tick could be pushed to the next one.
				upperTick = Math.Round(upperTick + tickFrequency, 10);
			}

			// With TickFrequency 0 the lower tick is Minimum, so the value snaps to whichever end
			// of the range is closer.
			double lowerTick = tickFrequency.IsEqualTo(0) ? minimum : upperTick - tickFrequency;
			upperTick = Math.Min(upperTick, maximum);
			double distanceFromLower = newValue - lowerTick;
			double distanceFromUpper = upperTick - newValue;

			// A tie goes to the lower tick. For example, 0.625 between 0.5 and 0.75 snaps to 0.5.
			double calculatedValue = distanceFromLower.IsLessThanOrEqualTo(distanceFromUpper) ? lowerTick : upperTick;
			// Returns the current Value unchanged when the snapped result is equal within
			// tolerance. This avoids a tiny floating difference counting as a change and raising
			// ValueChanged.
			return calculatedValue.IsEqualTo(initialValue) ? initialValue : calculatedValue;
		}

		#endregion Value DP

		#region TickFrequency DP

		/// <summary>
		/// Identifies the <see cref="TickFrequency"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TickFrequencyProperty = DependencyProperty.Register(nameof(TickFrequency), typeof(double), typeof(VideoOSSliderBase), new PropertyMetadata(0.1, TickFrequencyChanged), IsZeroOrPositiveDoubleValue);

		/// <summary>
		/// Gets or sets a 'tickFrequency' which, if snap-to-tick is enabled, represents the interval between the values to which the <see cref="Value"/> is snapped. This is a dependency property.
		/// </summary>
		public double TickFrequency { get => (double)GetValue(TickFrequencyProperty); set => SetValue(TickFrequencyProperty, value); }

		/// <summary>
		/// Changing the tick spacing re-snaps the current Value to the new grid right away.
		/// </summary>
		private static void TickFrequencyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			VideoOSSliderBase owner = (VideoOSSliderBase)d;
			owner.CoerceValue(ValueProperty);
		}

		#endregion TickFrequency DP

		#region IsSnapTo DP

		/// <summary>
		/// Identifies the <see cref="IsSnapToTickEnabled"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsSnapToTickEnabledProperty = DependencyProperty.Register(nameof(IsSnapToTickEnabled), typeof(bool), typeof(VideoOSSliderBase), new PropertyMetadata(false, IsSnapToTickEnabledChanged));

		/// <summary>
		/// Gets or sets whether or not a change in the <see cref="Value"/> is rounded to the closest <see cref="TickFrequency"/> multiple. This is a dependency property.
		/// </summary>
		public bool IsSnapToTickEnabled { get => (bool)GetValue(IsSnapToTickEnabledProperty); set => SetValue(IsSnapToTickEnabledProperty, value); }

		/// <summary>
		/// Enabling snapping re-snaps the current Value. Disabling it keeps the snapped value,
		/// because coercion does not restore a value that was set earlier.
		/// </summary>
		private static void IsSnapToTickEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			VideoOSSliderBase owner = (VideoOSSliderBase)d;
			owner.CoerceValue(ValueProperty);
		}

		#endregion IsSnapTo DP

		/// <summary>
		/// Identifies the <see cref="SmallChange"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SmallChangeProperty = DependencyProperty.Register(nameof(SmallChange), typeof(double), typeof(VideoOSSliderBase), new PropertyMetadata(0.1), IsZeroOrPositiveDoubleValue);

		/// <summary>
		/// Gets or sets the amount that the <see cref="Value"/> increases or decreases when a user presses the arrow keys or the DecreaseButton/IncreaseButton. This is a dependency property.
		/// </summary>
		public double SmallChange { get => (double)GetValue(SmallChangeProperty); set => SetValue(SmallChangeProperty, value); }

		/// <summary>
		/// Identifies the <see cref="LargeChange"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LargeChangeProperty = DependencyProperty.Register(nameof(LargeChange), typeof(double), typeof(VideoOSSliderBase), new PropertyMetadata(1.0), IsZeroOrPositiveDoubleValue);

		/// <summary>
		/// Gets or sets the amount that the <see cref="Value"/> increases or decreases when a user presses the page up or page down keys. This is a dependency property.
		/// </summary>
		public double LargeChange { get => (double)GetValue(LargeChangeProperty); set => SetValue(LargeChangeProperty, value); }

		/// <summary>
		/// Identifies the <see cref="SmallDecreaseButtonIconSource"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SmallDecreaseButtonIconSourceProperty = DependencyProperty.Register(nameof(SmallDecreaseButtonIconSource), typeof(VideoOSIconSourceBase), typeof(VideoOSSliderBase), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the icon shown in the DecreaseButton. This is a dependency property.
		/// </summary>
		public VideoOSIconSourceBase SmallDecreaseButtonIconSource { get => (VideoOSIconSourceBase)GetValue(SmallDecreaseButtonIconSourceProperty); set => SetValue(SmallDecreaseButtonIconSourceProperty, value); }

		/// <summary>
		/// Identifies the <see cref="SmallDecreaseButtonToolTip"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SmallDecreaseButtonToolTipProperty = DependencyProperty.Register(nameof(SmallDecreaseButtonToolTip), typeof(string), typeof(VideoOSSliderBase), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the tool tip used for DecreaseButton. This is a dependency property.
		/// </summary>
		public string SmallDecreaseButtonToolTip { get => (string)GetValue(SmallDecreaseButtonToolTipProperty); set => SetValue(SmallDecreaseButtonToolTipProperty, value); }

		/// <summary>
		/// Identifies the <see cref="SmallIncreaseButtonIconSource"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SmallIncreaseButtonIconSourceProperty = DependencyProperty.Register(nameof(SmallIncreaseButtonIconSource), typeof(VideoOSIconSourceBase), typeof(VideoOSSliderBase), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the icon shown in the IncreaseButton. This is a dependency property.
		/// </summary>
		public VideoOSIconSourceBase SmallIncreaseButtonIconSource { get => (VideoOSIconSourceBase)GetValue(SmallIncreaseButtonIconSourceProperty); set => SetValue(SmallIncreaseButtonIconSourceProperty, value); }

		/// <summary>
		/// Identifies the <see cref="SmallIncreaseButtonToolTip"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SmallIncreaseButtonToolTipProperty = DependencyProperty.Register(nameof(SmallIncreaseButtonToolTip), typeof(string), typeof(VideoOSSliderBase), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the tool tip used for IncreaseButton. This is a dependency property.
		/// </summary>
		public string SmallIncreaseButtonToolTip { get => (string)GetValue(SmallIncreaseButtonToolTipProperty); set => SetValue(SmallIncreaseButtonToolTipProperty, value); }

		/// <summary>
		/// Identifies the <see cref="MinimumLabel"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MinimumLabelProperty = DependencyProperty.Register(nameof(MinimumLabel), typeof(string), typeof(VideoOSSliderBase), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the label shown in the MinimumLabel. This is a dependency property.
		/// </summary>
		public string MinimumLabel { get => (string)GetValue(MinimumLabelProperty); set => SetValue(MinimumLabelProperty, value); }

		/// <summary>
		/// Identifies the <see cref="MaximumLabel"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaximumLabelProperty = DependencyProperty.Register(nameof(MaximumLabel), typeof(string), typeof(VideoOSSliderBase), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the label that is shown in the MaximumLabel. This is a dependency property.
		/// </summary>
		public string MaximumLabel { get => (string)GetValue(MaximumLabelProperty); set => SetValue(MaximumLabelProperty, value); }

		/// <summary>
		/// Identifies the <see cref="AreTrackAndThumbVisible"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AreTrackAndThumbVisibleProperty = DependencyProperty.Register(nameof(AreTrackAndThumbVisible), typeof(bool), typeof(VideoOSSliderBase), new PropertyMetadata(true, OnAreTrackAndThumbVisibleChanged));

		private static void OnAreTrackAndThumbVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			VideoOSSliderBase owner = (VideoOSSliderBase)d;
			owner.OnAreTrackAndThumbVisibleChanged();
		}

		/// <summary>
		/// Gets or sets a value that determines whether the track and thumb controls are visible. This is a dependency property.
		/// </summary>
		public bool AreTrackAndThumbVisible { get => (bool)GetValue(AreTrackAndThumbVisibleProperty); set => SetValue(AreTrackAndThumbVisibleProperty, value); }

		/// <summary>
		/// Hook for derived classes to adjust layout when the track and thumb are shown or hidden.
		/// </summary>
		internal virtual void OnAreTrackAndThumbVisibleChanged() { }

		/// <summary>
		/// Identifies the <see cref="LabelsMinWidth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelsMinWidthProperty = DependencyProperty.Register(nameof(LabelsMinWidth), typeof(double), typeof(VideoOSSliderBase), new PropertyMetadata(0.0, OnLabelsMinWidthChanged), IsZeroOrPositiveDoubleValue);

		private static void OnLabelsMinWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			VideoOSSliderBase owner = (VideoOSSliderBase)d;
			owner.OnLabelsMinWidthChanged();
		}

		/// <summary>
		/// Gets or sets the minimum width of the slider's LabelMinimum and LabelMaximum controls. This is a dependency property.
		/// </summary>
		public double LabelsMinWidth { get => (double)GetValue(LabelsMinWidthProperty); set => SetValue(LabelsMinWidthProperty, value); }

		/// <summary>
		/// Hook for derived classes. LabelsMinWidth is always zero or positive because of
		/// validation.
		/// </summary>
		internal virtual void OnLabelsMinWidthChanged() { }

		/// <summary>
		/// Identifies the <see cref="LabelsMaxWidth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelsMaxWidthProperty = DependencyProperty.Register(nameof(LabelsMaxWidth), typeof(double), typeof(VideoOSSliderBase), new PropertyMetadata(double.MaxValue, OnLabelsMaxWidthChanged), IsZeroOrPositiveDoubleValue);

		private static void OnLabelsMaxWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			VideoOSSliderBase owner = (VideoOSSliderBase)d;
			owner.OnLabelsMaxWidthChanged();
		}

		/// <summary>
		/// Gets or sets the maximum width of the slider's LabelMinimum and LabelMaximum controls. This is a dependency property.
		/// </summary>
		public double LabelsMaxWidth { get => (double)GetValue(LabelsMaxWidthProperty); set => SetValue(LabelsMaxWidthProperty, value); }

		/// <summary>
		/// Hook for derived classes. The default is double.MaxValue, meaning no practical limit.
		/// </summary>
		internal virtual void OnLabelsMaxWidthChanged() { }

		/// <summary>
		/// Identifies the <see cref="ValueToStringCallback"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ValueToStringCallbackProperty = DependencyProperty.Register(nameof(ValueToStringCallback), typeof(ValueToStringCallbackHandler), typeof(VideoOSSliderBase), new PropertyMetadata(null));

		/// <summary>
		/// Defines the signature of the method that handles the callback called to get the string representation of the slider's Value.
		/// </summary>
		/// <param name="value">Slider's value.</param>
		/// <returns>String representation of the provided value.</returns>
		public delegate string ValueToStringCallbackHandler(double value);

		/// <summary>
		/// Gets or sets the callback called to get the string representation of the slider's Value. This is a dependency property.
		/// </summary>
		public ValueToStringCallbackHandler ValueToStringCallback { get => (ValueToStringCallbackHandler)GetValue(ValueToStringCallbackProperty); set => SetValue(ValueToStringCallbackProperty, value); }

		/// <summary>
		/// Validation callback: rejects NaN, infinities and negative numbers. Values within
		/// tolerance of zero count as zero.
		/// </summary>
		private static bool IsZeroOrPositiveDoubleValue(object value)
		{
			double doubleValue = (double)value;

			return IsValidDoubleValue(value) && doubleValue.IsGreaterThanOrEqualTo(0);
		}

		/// <summary>
		/// Validation callback for range values. NaN and infinities would break the clamping and
		/// tick arithmetic in CoerceValue, so WPF throws when one is set.
		/// </summary>
		private static bool IsValidDoubleValue(object value)
		{
			double doubleValue = (double)value;

			return !(double.IsNaN(doubleValue) || double.IsInfinity(doubleValue));
		}

		/// <summary>
		/// Internal constructor: only types in this assembly can derive. The commands are created
		/// once per instance, for the template to bind to.
		/// </summary>
		internal VideoOSSliderBase()
		{
			KeyDownCommand = new DelegateCommand(HandleKeyDown);
			// Goes through the Value setter, so the step is clamped and snapped by CoerceValue.
			// With snapping on, a SmallChange smaller than half a tick is rounded back to the
			// current value.
			DecreaseValueCommand = new DelegateCommand(_ => Value -= SmallChange);
			IncreaseValueCommand = new DelegateCommand(_ => Value += SmallChange);
		}

		/// <summary>
		/// The argument must be EventsToCommandMappingArgs wrapping a KeyEventArgs; any other type
		/// makes the casts throw.
		/// </summary>
		private void HandleKeyDown(object args)
		{
			KeyEventArgs keyDownEventArgs = (KeyEventArgs)((EventsToCommandMappingArgs)args).OriginalEventArgs;

			// Only the keys listed below are marked handled. Other keys keep routing to other
			// handlers.
			bool isHandled = true;

			switch (keyDownEventArgs.Key)
			{
				case Key.Home:
					Value = Minimum;
					break;
				case Key.End:
					Value = Maximum;
					break;
				case Key.Left:
					// Horizontal arrows follow reading direction. In right-to-left layout Left
					// increases the value, so the key moves the thumb the way it points.
					Value += FlowDirection == FlowDirection.LeftToRight ? -SmallChange : SmallChange;
					break;
				case Key.Down:
					// Vertical keys ignore FlowDirection: Up always increases and Down always
					// decreases.
					Value -= SmallChange;
					break;
				case Key.Right:
					Value += FlowDirection == FlowDirection.LeftToRight ? SmallChange : -SmallChange;
					break;
				case Key.Up:
					Value += SmallChange;
					break;
				case Key.PageDown:
					Value -= LargeChange;
					break;
				case Key.PageUp:
					Value += LargeChange;
					break;
				default:
					isHandled = false;
					break;
			}

			// A key is marked handled even when the value is already at a bound and does not
			// change.
			if (isHandled)
			{
				keyDownEventArgs.Handled = true;
			}
		}

		/// <summary>
		/// Style keys, margins and converters shared by the slider templates.
		/// </summary>
		internal static class VideoOSSliderBaseInternals
		{
			public const string ThumbStyleDefaultKey = "VideoOSSliderBaseThumbStyleDefaultKey";
			public const string TrackStyleKey = "VideoOSSliderBaseTrackStyleKey";
			public const string IncludedTrackStyleKey = "VideoOSSliderBaseIncludedTrackStyleKey";
			public const string ExcludedTrackStyleKey = "VideoOSSliderBaseExcludedTrackStyleKey";
			public const string LabelMinimumStyleKey = "VideoOSSliderBaseLabelMinimumStyleKey";
			public const string LabelMaximumStyleKey = "VideoOSSliderBaseLabelMaximumStyleKey";
			public const string DecreaseButtonStyleKey = "VideoOSSliderBaseDecreaseButtonStyleKey";
			public const string IncreaseButtonStyleKey = "VideoOSSliderBaseIncreaseButtonStyleKey";
			/// <summary>
			/// Space between each label and the track. LabelMinimumMargin applies it on the right
			/// of the minimum label, and LabelMaximumMargin on the left of the maximum label.
			/// </summary>
			public const double LabelsMargin = 2;
			public static readonly Thickness LabelMinimumMargin = new Thickness(0, 0, LabelsMargin, 0);
			public static readonly Thickness LabelMaximumMargin = new Thickness(LabelsMargin, 0, 0, 0);

			/// <summary>
			/// Picks the track brush from appearance and enabled state. An appearance value outside
			/// the enum throws. FindResource throws if the key cannot be resolved from the element.
			/// </summary>
			public static IMultiValueConverter TrackFillBrushConverter { get; } = new LambdaConverter3<DependencyObject, bool, TrackAppearances>(
				(self, isEnabled, trackAppearance) =>
				{
					string textResourceKey;

					switch (trackAppearance)
					{
						case TrackAppearances.Default:
							textResourceKey = isEnabled ? "VideoOSResourceKeysInternalVideoOSSliderTrackAppearanceDefaultBrush" : "VideoOSResourceKeysInternalVideoOSSliderTrackAppearanceDefaultDisabledBrush";
							break;
						case TrackAppearances.Neutral:
							textResourceKey = isEnabled ? "VideoOSResourceKeysInternalVideoOSSliderTrackAppearanceNeutralBrush" : "VideoOSResourceKeysInternalVideoOSSliderTrackAppearanceNeutralDisabledBrush";
							break;
						case TrackAppearances.Primary:
							textResourceKey = isEnabled ? "VideoOSResourceKeysInternalVideoOSSliderTrackAppearancePrimaryBrush" : "VideoOSResourceKeysInternalVideoOSSliderTrackAppearancePrimaryDisabledBrush";
							break;
						default:
							throw new ArgumentOutOfRangeException(nameof(trackAppearance), trackAppearance, null);
					}

					return self.FindResource(textResourceKey);
				}, nameof(TrackFillBrushConverter));

			public static IMultiValueConverter ThumbOutlineBrushConverter { get; } = new LambdaConverter4<DependencyObject, bool, bool, bool>(
				(self, isEnabled, isMouseOver, isPressed) =>
				{
					string textResourceKey;

					// Disabled takes priority over pressed and hover. Pressed takes priority over
					// hover, because the pointer is usually also over a thumb that is pressed.
					if (!isEnabled)
					{
						textResourceKey = "VideoOSResourceKeysInternalVideoOSSliderThumbOutlineDisabledBrush";
					}
					else
					{
						if (isPressed)
						{
							textResourceKey = "VideoOSResourceKeysInternalVideoOSSliderThumbOutlinePressedBrush";
						}
						else if (isMouseOver)
						{
							textResourceKey = "VideoOSResourceKeysInternalVideoOSSliderThumbOutlineHoverBrush";
						}
						else
						{
							textResourceKey = "VideoOSResourceKeysInternalVideoOSSliderThumbOutlineIdleBrush";
						}
					}

					return self.FindResource(textResourceKey);
				}, nameof(ThumbOutlineBrushConverter));

			public static IMultiValueConverter ThumbFillBrushConverter { get; } = new LambdaConverter4<DependencyObject, bool, bool, bool>(
				(self, isEnabled, isMouseOver, isPressed) =>
				{
					string textResourceKey;

					// Same priority as the outline: disabled, then pressed, then hover, then idle.
					if (!isEnabled)
					{
						textResourceKey = "VideoOSResourceKeysInternalVideoOSSliderThumbFillDisabledBrush";
					}
					else
					{
						if (isPressed)
						{
							textResourceKey = "VideoOSResourceKeysInternalVideoOSSliderThumbFillPressedBrush";
						}
						else if (isMouseOver)
						{
							textResourceKey = "VideoOSResourceKeysInternalVideoOSSliderThumbFillHoverBrush";
						}
						else
						{
							textResourceKey = "VideoOSResourceKeysInternalVideoOSSliderThumbFillIdleBrush";
						}
					}

					return self.FindResource(textResourceKey);
				}, nameof(ThumbFillBrushConverter));

			public static IMultiValueConverter ThumbDropShadowEffectConverter { get; } = new LambdaConverter2<DependencyObject, bool>(
				(self, isEnabled) =>
				{
					// Returning null removes the shadow, so a disabled thumb is drawn flat.
					if (!isEnabled)
					{
						return null;
					}

					return self.FindResource(VideoOSResourceKeys.DropShadowEffect);
				}, nameof(ThumbDropShadowEffectConverter));

			/// <summary>
			/// Takes the margin away from the column limit so the label and its margin fit
			/// together. Example: a column max of 50 gives a label max width of 48.
			/// </summary>
			public static IValueConverter LabelMaxWidthConverter { get; } = new LambdaConverter1<double>(
				labelColumnMaxWidth => labelColumnMaxWidth - LabelsMargin, nameof(LabelMaxWidthConverter));

			/// <summary>
			/// Zero or less gives 0, so an unset minimum adds no space. Otherwise the margin is
			/// added, so 40 becomes 42.
			/// </summary>
			public static IValueConverter LabelColumnMinWidthConverter { get; } = new LambdaConverter1<double>(
				minWidth => !minWidth.IsGreaterThan(0) ? 0 : minWidth + LabelsMargin, nameof(LabelColumnMinWidthConverter));

			/// <summary>
			/// Turns a step button off when Value equals the bound it moves toward. Bind Minimum
			/// for the decrease button and Maximum for the increase button.
			/// </summary>
			public static IMultiValueConverter SmallChangeButtonIsEnabledConverter { get; } = new LambdaConverter2<double, double>(
				(minMaxValue, value) => !value.IsEqualTo(minMaxValue), nameof(SmallChangeButtonIsEnabledConverter));

			/// <summary>
			/// Filler columns only take space when the track is hidden. They then place the labels
			/// according to HorizontalContentAlignment.
			/// </summary>
			public static IMultiValueConverter FillColumnWidthConverter { get; } = new LambdaConverter3<bool, HorizontalAlignment, HorizontalAlignment>(
				(areTrackAndThumbVisible, horizontalContentAlignment, columnSide) =>
				{
					if (areTrackAndThumbVisible)
					{
						return new GridLength(0);
					}

					switch (horizontalContentAlignment)
					{
						case HorizontalAlignment.Left:
							// Left alignment collapses the left filler and stretches the right
							// one, pushing the content left. Right alignment does the mirror
							// image.
							return columnSide == HorizontalAlignment.Left ? new GridLength(0) : new GridLength(1, GridUnitType.Star);
						case HorizontalAlignment.Right:
							return columnSide == HorizontalAlignment.Right ? new GridLength(0) : new GridLength(1, GridUnitType.Star);
						case HorizontalAlignment.Center:
						case HorizontalAlignment.Stretch:
							// Center and Stretch give both fillers a star share, so the content is
							// centred.
							return new GridLength(1, GridUnitType.Star);
						default:
							throw new ArgumentOutOfRangeException(nameof(horizontalContentAlignment), horizontalContentAlignment, null);
					}
				}, nameof(FillColumnWidthConverter));

			/// <summary>
			/// Mirrors FillColumnWidthConverter: the track column takes the star share only when
			/// visible, and collapses to 0 otherwise.
			/// </summary>
			public static IValueConverter TrackAndThumbColumnWidthConverter { get; } = new LambdaConverter1<bool>(
				areTrackAndThumbVisible => areTrackAndThumbVisible ? new GridLength(1, GridUnitType.Star) : new GridLength(0), nameof(TrackAndThumbColumnWidthConverter));
		}

		#region Overrides
		/// <summary>
		/// Returns a <see cref="VideoOSSliderBaseAutomationPeer"/> for use by the UI automation infrastructure.
		/// </summary>
		/// <returns>A <see cref="VideoOSSliderBaseAutomationPeer"/> for the current <see cref="VideoOSSliderBase"/>.</returns>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new VideoOSSliderBaseAutomationPeer(this);
		}
		#endregion Overrides
	}
}
