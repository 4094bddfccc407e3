using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System;

namespace VideoOS.UI.Common.WPF.ContinuousSlider;
/// <summary>
/// Extends the slider-control to accept movements outside the slider, letting the slider snap back to its initial position.
/// </summary>
public partial class ContinuousSlider : Slider
{
	/// <summary>
	/// The thumb's control template.
	/// </summary>
	public static readonly DependencyProperty ThumbTemplateProperty = DependencyProperty.Register("ThumbTemplate", typeof(ControlTemplate), typeof(ContinuousSlider));
	/// <summary>
	/// The near repeat button's control template.
	/// </summary>
	public static readonly DependencyProperty RepeatButtonNearTemplateProperty = DependencyProperty.Register("RepeatButtonNearTemplate", typeof(ControlTemplate), typeof(ContinuousSlider));
	/// <summary>
	/// The far repeat button's control template.
	/// </summary>
	public static readonly DependencyProperty RepeatButtonFarTemplateProperty = DependencyProperty.Register("RepeatButtonFarTemplate", typeof(ControlTemplate), typeof(ContinuousSlider));
	/// <summary>
	/// The image source used as background in the repeat buttons.
	/// </summary>
	public static readonly DependencyProperty BackgroundImageSourceProperty = DependencyProperty.Register("BackgroundImageSource", typeof(ImageSource), typeof(ContinuousSlider));
	/// <summary>
	/// Whether the ScrollButtonClickedEvent shall be sent or not..
	/// </summary>
	public static readonly DependencyProperty RepeatButtonsEnabledProperty = DependencyProperty.Register("RepeatButtonsEnabled", typeof(bool), typeof(ContinuousSlider), new PropertyMetadata(false));
	/// <summary>
	/// Whether the slider snaps back to its initial position (default) or stays where the user moved it
	/// </summary>
	public static readonly DependencyProperty IsContinuousProperty = DependencyProperty.Register("IsContinuous", typeof(bool), typeof(ContinuousSlider), new PropertyMetadata(true));

	private double _deviation;

	private bool _disableAnimation;

	/// <summary>
	/// Triggered when the slider-control is moved to signal the attempt to scroll.
	/// </summary>
	public event DeviationChangedHandler DeviationChangedEvent;

	private void FireDeviationChangedEvent()
	{
		if (DeviationChangedEvent != null)
		{
			this.DeviationChangedEvent(this, new DeviationChangedEventArgs(_deviation));
		}
	}

	public event EventHandler<EventArgs> DragComplete;

	/// <summary>
	/// Raises the DragComplete event.
	/// </summary>
	protected virtual void FireDragComplete()
	{
		EventHandler<EventArgs> dragComplete = this.DragComplete;
		if (dragComplete != null)
		{
			dragComplete(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// The amount the slider-control has been moved as a fraction between -1 and 1. Negative if above its initial position, otherwise positive.
	/// </summary>
	public double Deviation
	{
		get
		{
			return _deviation;
		}
		private set
		{
			// DeviationChangedEvent is raised only on a real change, so repeated drag deltas
			// inside the dead zone report 0 once.
			if (value != _deviation)
			{
				_deviation = value;
				FireDeviationChangedEvent();
			}
		}
	}

	/// <summary>
	/// Whether the slider animation is to be disabled (true) or not (false).
	/// </summary>
	public bool DisableAnimation
	{
		set
		{
			_disableAnimation = value;
		}
	}

	/// <summary>
	/// Triggered when the user clicks a button inside the slider-control to signal the attempt to scroll.
	/// </summary>
	public event ScrollButtonClickedHandler ScrollButtonClickedEvent;

	private void FireScrollButtonClickedEvent(ButtonDirection direction)
	{
		if (ScrollButtonClickedEvent != null)
		{
			this.ScrollButtonClickedEvent(this, new ScrollButtonClickedEventArgs(direction));
		}
	}

	/// <summary>
	/// The control template controlling the thumb's layout.
	/// </summary>
	public ControlTemplate ThumbTemplate
	{
		get
		{
			return (ControlTemplate)GetValue(ThumbTemplateProperty);
		}
		set
		{
			SetValue(ThumbTemplateProperty, value);
		}
	}

	/// <summary>
	/// The control template controlling the near repeat button's layout.
	/// </summary>
	public ControlTemplate RepeatButtonNearTemplate
	{
		get
		{
			return (ControlTemplate)GetValue(RepeatButtonNearTemplateProperty);
		}
		set
		{
			SetValue(RepeatButtonNearTemplateProperty, value);
		}
	}

	/// <summary>
	/// The control template controlling the far repeat button's layout.
	/// </summary>
	public ControlTemplate RepeatButtonFarTemplate
	{
		get
		{
			return (ControlTemplate)GetValue(RepeatButtonFarTemplateProperty);
		}
		set
		{
			SetValue(RepeatButtonFarTemplateProperty, value);
		}
	}

	/// <summary>
	/// The image source used as background in the repeat buttons.
	/// </summary>
	public ImageSource BackgroundImageSource
	{
		get
		{
			return (ImageSource)GetValue(BackgroundImageSourceProperty);
		}
		set
		{
			SetValue(BackgroundImageSourceProperty, value);
		}
	}

	/// <summary>
	/// Whether the ScrollButtonClickedEvent shall be sent or not..
	/// </summary>
	public bool RepeatButtonsEnabled
	{
		get
		{
			return (bool)GetValue(RepeatButtonsEnabledProperty);
		}
		set
		{
			SetValue(RepeatButtonsEnabledProperty, value);
		}
	}

	/// <summary>
	/// Whether the slider snaps back to its initial position (default) or stays where the user moved it
	/// </summary>
	public bool IsContinuous
	{
		get
		{
			return (bool)GetValue(IsContinuousProperty);
		}
		set
		{
			SetValue(IsContinuousProperty, value);
		}
	}

	/// <summary>
	/// Constructor
	/// </summary>
	public ContinuousSlider()
	{
		InitializeComponent();
		// The thumb starts at the midpoint, which is the rest position that deviation is measured
		// from.
		Value = (_slider.Maximum + _slider.Minimum) / 2.0;
	}

	/// <summary>
	/// The thumb has been moved.
	/// If it is moved outside the slider itself, the deviation is switched to a value above 1 or below -1.
	/// </summary>
	/// <param name="e">Event arguments containing information about drag-offset</param>
	private void Slider_DragDelta(object sender, DragDeltaEventArgs e)
	{
		// With snapping off, Deviation keeps its last value and no DeviationChangedEvent is
		// raised.
		if (!IsContinuous)
		{
			return;
		}
		// Deviation is measured from the midpoint. A dead zone of plus or minus 10% of the
		// midpoint value (not of the range) reports 0. Example: Minimum 0, Maximum 10 gives
		// midpoint 5 and a dead zone from 4.5 to 5.5.
		double value = Value;
		double maximum = Maximum;
		double minimum = Minimum;
		double num = (maximum + minimum) / 2.0;
		double num2 = num * 1.1;
		double num3 = num * 0.9;
		// Below the dead zone, the distance is scaled by the space between Minimum and the zone
		// edge. Example: Value 2 gives (2 - 4.5) / (0 - 4.5) = 0.556, which is negated to -0.556.
		if (value < num3)
		{
			value -= num3;
			minimum -= num3;
			double deviation = value / minimum;
			// The quotient comes out positive when Minimum lies below the zone edge, so it is
			// flipped to keep upward drags negative.
			if (deviation > 0.0)
			{
				deviation = 0.0 - deviation;
			}
			Deviation = deviation;
		}
		else if (value > num2)
		{
			value -= num2;
			maximum -= num2;
			double deviation2 = value / maximum;
			Deviation = deviation2;
		}
		else
		{
			Deviation = 0.0;
		}
	}

	/// <summary>
	/// The thumb has been released and no longer is dragged.
	/// An animation is run if the deviation from its initial position is big enough to snap it back.
	/// </summary>
	private void Slider_DragCompleted(object sender, DragCompletedEventArgs e)
	{
		if (IsContinuous)
		{
			if (_disableAnimation)
			{
				// Removing the trigger's actions stops the snap-back storyboard for this drag and
				// every later one. The value is then jumped straight to the midpoint.
				_storyboardTrigger.Actions.Clear();
				Value = (Maximum + Minimum) / 2.0;
				Deviation = 0.0;
			}
			else
			{
				// Deviation is reset before the animation runs, so listeners see 0 as soon as the
				// thumb is released.
				Deviation = 0.0;
				double num = (Maximum + Minimum) / 2.0;
				// At the midpoint, the keyframes are set so the animation holds still instead of
				// reusing values from an earlier drag.
				if (Value == num)
				{
					_storyboardValueTop.Value = num;
					_storyboardValueBottom.Value = num;
				}
				else
				{
					// The animation overshoots past the centre and then bounces back. Example:
					// midpoint 5 and Value 8 give 3.8 at 0.15 s, then 5.6 at 0.3 s, then 5 at 0.4
					// s.
					double num2 = Value - num;
					_storyboardValueBottom.Value = num + num2 / 5.0;
					_storyboardValueTop.Value = num - num2 / 2.5;
					_storyboardValueCenter.Value = num;
				}
			}
		}
		else
		{
			// Without snapping, the storyboard is removed so the thumb stays where it was
			// released.
			_storyboardTrigger.Actions.Clear();
		}
		// DragComplete is raised in every mode, after any animation has been set up or skipped.
		FireDragComplete();
	}

	/// <summary>
	/// The animation to snap back to the initial position has been completed.
	/// </summary>
	private void DoubleAnimationUsingKeyFrames_Completed(object sender, EventArgs e)
	{
		// The storyboard uses FillBehavior Stop, so Value would fall back to its pre-animation
		// value. Setting it here pins the thumb at the midpoint.
		if (IsContinuous)
		{
			Value = (Maximum + Minimum) / 2.0;
		}
	}

	/// <summary>
	/// Handle the user clicking the top repeat button.
	/// </summary>
	private void PART_TopRepeatButton_Click(object sender, RoutedEventArgs e)
	{
		FireScrollButtonClickedEvent(ButtonDirection.Up);
	}

	/// <summary>
	/// Handle the user clicking the bottom repeat button.
	/// </summary>
	private void PART_BottomRepeatButton_Click(object sender, RoutedEventArgs e)
	{
		FireScrollButtonClickedEvent(ButtonDirection.Down);
	}

	/// <summary>
	/// Handle the user clicking the left repeat button.
	/// </summary>
	private void PART_LeftRepeatButton_Click(object sender, RoutedEventArgs e)
	{
		FireScrollButtonClickedEvent(ButtonDirection.Left);
	}

	/// <summary>
	/// Handle the user clicking the right repeat button.
	/// </summary>
	private void PART_RightRepeatButton_Click(object sender, RoutedEventArgs e)
	{
		FireScrollButtonClickedEvent(ButtonDirection.Right);
	}

    /// <summary>
    /// The deviation has been updated, return the new value
    /// </summary>
    /// <param name="args">new deviation value</param>
    public delegate void DeviationChangedHandler(object sender, DeviationChangedEventArgs args);

    /// <summary>
    /// The scroll button has been clicked, return the direction of the button
    /// </summary>
    /// <param name="args">direction of the button</param>
    public delegate void ScrollButtonClickedHandler(object sender, ScrollButtonClickedEventArgs args);
}
