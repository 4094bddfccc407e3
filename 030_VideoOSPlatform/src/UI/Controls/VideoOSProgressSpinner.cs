/*
 * Draws a circular progress indicator from two arcs in the template: a track that is almost a full
 * ring, and an indicator arc whose angles come from Value, Minimum and Maximum, or, when
 * IsIndeterminate is true, from a numeric Tag on the indicator path. While the control is loaded,
 * value-changed handlers watch its size, range, value, IsIndeterminate and that Tag. Every change
 * goes through ProgressRingRelatedPropertyChanged, which picks the start and end angles and passes
 * them to RenderProgressRing. RenderProgressRing turns the angles into points on an ellipse set
 * inside the control's bounds.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
	/// <summary>
	/// Represents a control that indicates the progress of an operation.
	/// </summary>
	public sealed class VideoOSProgressSpinner : RangeBase
	{
		/// <summary>
		/// Template parts, filled in by OnApplyTemplate. RenderProgressRing checks only _trackPath
		/// before it uses all six, so each must be present in the template.
		/// </summary>
		private Path _trackPath;
		private PathFigure _trackPathFigure;
		private ArcSegment _trackArcSegment;
		private Path _indicatorPath;
		private PathFigure _indicatorPathFigure;
		private ArcSegment _indicatorArcSegment;

		static VideoOSProgressSpinner()
		{
			// The property has no change callback. Its changes reach the ring only through the
			// descriptor handler added in AddProgressRingRelatedPropertyChangedHandlers.
			IsIndeterminateProperty = DependencyProperty.Register("IsIndeterminate", typeof(bool), typeof(VideoOSProgressSpinner), new FrameworkPropertyMetadata(false));

			DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSProgressSpinner), new FrameworkPropertyMetadata(typeof(VideoOSProgressSpinner)));
			ThemeManager.InitializeThemingSystem();
			// The spinner is not a tab stop, so keyboard focus skips it.
			IsTabStopProperty.OverrideMetadata(typeof(VideoOSProgressSpinner), new FrameworkPropertyMetadata(false));
		}

		/// <summary>
		/// Gets or sets whether the indeterminate bar is shown.
		/// </summary>
		public bool IsIndeterminate
		{
			get { return (bool)GetValue(IsIndeterminateProperty); }
			set { SetValue(IsIndeterminateProperty, value); }
		}
		public static readonly DependencyProperty IsIndeterminateProperty;

		/// <summary>
		/// Initializes a new instance of the <see cref="VideoOSProgressSpinner"/> class.
		/// </summary>
		public VideoOSProgressSpinner()
		{
			// Handlers are attached on Loaded and removed on Unloaded, so the value-changed
			// registrations last only while the element is in the tree.
			this.Loaded += OnLoaded;
			this.Unloaded += OnUnloaded;
		}

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// The handlers are removed while _indicatorPath still points at the old part, so the
			// Tag handler on the old path is detached before the field is replaced. If the control
			// is not loaded yet, OnLoaded attaches them later.
			if (IsLoaded)
			{
				RemoveProgressRingRelatedPropertyChangedHandlers();
			}

			_trackPath = this.GetTemplateChild<Path>("PART_TrackPath");
			_trackPathFigure = this.GetTemplateChild<PathFigure>("PART_TrackPathFigure");
			_trackArcSegment = this.GetTemplateChild<ArcSegment>("PART_TrackArcSegment");
			_indicatorPath = this.GetTemplateChild<Path>("PART_IndicatorPath");
			_indicatorPathFigure = this.GetTemplateChild<PathFigure>("PART_IndicatorPathFigure");
			_indicatorArcSegment = this.GetTemplateChild<ArcSegment>("PART_IndicatorArcSegment");
			if (IsLoaded)
			{
				AddProgressRingRelatedPropertyChangedHandlers();
			}
			// Draws the ring at once so the new parts get geometry without waiting for a property
			// change.
			ProgressRingRelatedPropertyChanged(this, EventArgs.Empty);
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			AddProgressRingRelatedPropertyChangedHandlers();
			ProgressRingRelatedPropertyChanged(null, EventArgs.Empty);
		}

		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			RemoveProgressRingRelatedPropertyChangedHandlers();
		}

		private void AddProgressRingRelatedPropertyChangedHandlers()
		{
			// Removing first means repeated calls, such as OnLoaded after OnApplyTemplate, never
			// register the same handler twice.
			RemoveProgressRingRelatedPropertyChangedHandlers();
			DependencyPropertyDescriptor.FromProperty(FrameworkElement.ActualWidthProperty, typeof(VideoOSProgressSpinner)).AddValueChanged(this, ProgressRingRelatedPropertyChanged);
			DependencyPropertyDescriptor.FromProperty(FrameworkElement.ActualHeightProperty, typeof(VideoOSProgressSpinner)).AddValueChanged(this, ProgressRingRelatedPropertyChanged);
			DependencyPropertyDescriptor.FromProperty(IsIndeterminateProperty, typeof(VideoOSProgressSpinner)).AddValueChanged(this, ProgressRingRelatedPropertyChanged);
			DependencyPropertyDescriptor.FromProperty(RangeBase.MinimumProperty, typeof(VideoOSProgressSpinner)).AddValueChanged(this, ProgressRingRelatedPropertyChanged);
			DependencyPropertyDescriptor.FromProperty(RangeBase.MaximumProperty, typeof(VideoOSProgressSpinner)).AddValueChanged(this, ProgressRingRelatedPropertyChanged);
			DependencyPropertyDescriptor.FromProperty(RangeBase.ValueProperty, typeof(VideoOSProgressSpinner)).AddValueChanged(this, ProgressRingRelatedPropertyChanged);
			if (_indicatorPath != null)
			{
				// The Tag of the indicator path carries the indeterminate offset, so a change to
				// it must redraw the ring.
				DependencyPropertyDescriptor.FromProperty(FrameworkElement.TagProperty, typeof(Path)).AddValueChanged(_indicatorPath, ProgressRingRelatedPropertyChanged);
			}
		}

		private void RemoveProgressRingRelatedPropertyChangedHandlers()
		{
			DependencyPropertyDescriptor.FromProperty(FrameworkElement.ActualWidthProperty, typeof(VideoOSProgressSpinner)).RemoveValueChanged(this, ProgressRingRelatedPropertyChanged);
			DependencyPropertyDescriptor.FromProperty(FrameworkElement.ActualHeightProperty, typeof(VideoOSProgressSpinner)).RemoveValueChanged(this, ProgressRingRelatedPropertyChanged);
			DependencyPropertyDescriptor.FromProperty(IsIndeterminateProperty, typeof(VideoOSProgressSpinner)).RemoveValueChanged(this, ProgressRingRelatedPropertyChanged);
			DependencyPropertyDescriptor.FromProperty(RangeBase.MinimumProperty, typeof(VideoOSProgressSpinner)).RemoveValueChanged(this, ProgressRingRelatedPropertyChanged);
			DependencyPropertyDescriptor.FromProperty(RangeBase.MaximumProperty, typeof(VideoOSProgressSpinner)).RemoveValueChanged(this, ProgressRingRelatedPropertyChanged);
			DependencyPropertyDescriptor.FromProperty(RangeBase.ValueProperty, typeof(VideoOSProgressSpinner)).RemoveValueChanged(this, ProgressRingRelatedPropertyChanged);
			if (_indicatorPath != null)
			{
				DependencyPropertyDescriptor.FromProperty(FrameworkElement.TagProperty, typeof(Path)).RemoveValueChanged(_indicatorPath, ProgressRingRelatedPropertyChanged);
			}
		}

		private void ProgressRingRelatedPropertyChanged(object sender, EventArgs e)
		{
			double startAngle, endAngle;
			if (IsIndeterminate)
			{
				// A missing path or a Tag that is not a double counts as offset 0. The arc is
				// always 90 degrees long and wraps past 360: for example, Tag 0.8 gives start 288
				// and end 378, which becomes 18.
				double indeterminateOffset = _indicatorPath?.Tag is double indeterminateOffsetValue ? indeterminateOffsetValue : 0;
				startAngle = 360 * indeterminateOffset;
				endAngle = startAngle + 90;
				if (endAngle > 360)
				{
					endAngle -= 360;
				}

			}
			else
			{
				startAngle = 0;
				// The value is scaled to degrees and clamped to 0..360. For example, Minimum 0,
				// Maximum 200 and Value 50 give 90, and Value 250 gives 450, which is clamped to
				// 360.
				endAngle = ((Value - Minimum) / (Maximum - Minimum)) * 360;
				endAngle = Math.Max(0, endAngle);
				endAngle = Math.Min(360, endAngle);
			}
			RenderProgressRing(startAngle, endAngle);
		}

		private void RenderProgressRing(double startAngle, double endAngle)
		{
			// With no template or no size, nothing is redrawn and the previous geometry stays.
			if (_trackPath == null || ActualWidth <= 0 || ActualHeight <= 0)
			{
				return;
			}
			// The ellipse is inset by half the stroke plus one pixel so the stroke stays inside
			// the bounds. For example, width 40 and StrokeThickness 4 give an inset of 3 and
			// radiusX 17, with the centre at 20.
			var halfIndicatorThickness = _indicatorPath.StrokeThickness / 2 + 1;
			double radiusX = Math.Max(0, (ActualWidth / 2) - halfIndicatorThickness);
			double radiusY = Math.Max(0, (ActualHeight / 2) - halfIndicatorThickness);
			var startPoint = CalculateEllipsePoint(startAngle, radiusX, radiusY);
			// CalculateEllipsePoint returns offsets from the centre, and adding radius plus inset
			// moves them into control coordinates.
			startPoint.X += radiusX + halfIndicatorThickness;
			startPoint.Y += radiusY + halfIndicatorThickness;
			var endPoint = CalculateEllipsePoint(endAngle, radiusX, radiusY);
			endPoint.X += radiusX + halfIndicatorThickness;
			endPoint.Y += radiusY + halfIndicatorThickness;

			// The trick here is that ArcSegment cannot draw a full 360 degree circle, it goes from the StartPoint to the given Point.
			if (Math.Abs(startPoint.X - endPoint.X) < 0.01)
			{
				// Only the X coordinates are compared, so the nudge happens at 0 and 360 degrees
				// and also when the ends are 180 degrees apart.
				endPoint.X = endPoint.X - 0.01;
			}
			bool isLargeArc;
			// The span is measured from start to end. For example, 0 to 270 gives 270, which is
			// over 180, so the large arc is used. In the wrapped case 288 to 18 the span is 90,
			// and the difference of 270 fails the <=180 test, so the small arc is used.
			if (startAngle <= endAngle)
			{
				isLargeArc = Math.Abs(startAngle - endAngle) > 180;
			}
			else //overzero
			{
				isLargeArc = Math.Abs(startAngle - endAngle) <= 180;
			}
			var size = new Size(radiusX, radiusY);

			// The track runs from the top centre to a point 0.01 to its left, and IsLargeArc makes
			// it the near-complete ellipse.
			_trackPathFigure.StartPoint = new Point(radiusX + halfIndicatorThickness, halfIndicatorThickness);
			_trackArcSegment.Point = new Point(radiusX + halfIndicatorThickness - 0.01, halfIndicatorThickness);
			_trackArcSegment.Size = size;
			_trackArcSegment.IsLargeArc = true;

			_indicatorPathFigure.StartPoint = startPoint;
			_indicatorArcSegment.Point = endPoint;
			_indicatorArcSegment.Size = size;
			_indicatorArcSegment.IsLargeArc = isLargeArc;
		}

		private static Point CalculateEllipsePoint(double angle, double radiusX, double radiusY)
		{
			// The -90 shift puts 0 degrees at the top of the ellipse. For example, angle 90 gives
			// 0 radians and the point (radiusX, 0), on the right side. Because screen Y grows
			// downward, larger angles move clockwise.
			double angleInRadians = (2 * Math.PI / 360) * (angle - 90);
			double x = radiusX * Math.Cos((double)angleInRadians);
			double y = radiusY * Math.Sin((double)angleInRadians);
			return new Point(x, y);
		}

		
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new Automation.AutomationPeers.VideoOSProgressSpinnerAutomationPeer(this);
		}
	}
}
