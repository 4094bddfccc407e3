using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// ProgressRing is a control where you can get an overview of the progress on a job
    /// </summary>
    public sealed class VideoOSProgressRing : RangeBase
    {
        // Required template parts
        private Path _trackPath;
        /// <summary>
        /// These template parts are set in OnApplyTemplate. Rendering only checks that the track
        /// path is present, so every other part is assumed to exist once the track path does.
        /// </summary>
        private PathFigure _trackPathFigure;
        private ArcSegment _trackArcSegment;

        /// <summary>
        /// The indicator path is read for its stroke thickness, and its Tag supplies the rotation
        /// used in indeterminate mode. Neither of these reads is checked for null.
        /// </summary>
        private Path _indicatorPath;
        private PathFigure _indicatorPathFigure;
        private ArcSegment _indicatorArcSegment;

        #region IsIndeterminate property

        /// <summary>
        /// Gets or sets a value indicating whether to use the progress ring to show the progress of an operation
        /// when the percent of completion is known vs. when the percent of completion is not known.
        /// </summary>
        /// <value>
        /// Set this value to 'false' to use the progress ring to show the progress of an operation when the percent
        /// of completion is known. Set this value to 'true' to use the progress ring to show that progress is being
        /// made without providing specific feedback about the percent of completion.
        /// </value>
        /// <seealso cref="RangeBase.Value"/>
        public bool IsIndeterminate
        {
            get { return (bool)GetValue(IsIndeterminateProperty); }
            set { SetValue(IsIndeterminateProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="VideoOSProgressRing.IsIndeterminate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsIndeterminateProperty = DependencyProperty.Register(
            "IsIndeterminate",
            typeof(bool),
            typeof(VideoOSProgressRing),
            new FrameworkPropertyMetadata(false));

        #endregion

        /// <summary>
        /// Static constructor
        /// </summary>
        static VideoOSProgressRing()
        {
            // Without this override the ring would look up the RangeBase default style. The theme
            // must define a style keyed by this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSProgressRing),
                new FrameworkPropertyMetadata(typeof(VideoOSProgressRing)));

            // Starts the theming system so that the ring's style resources are present even when
            // the ring is the first themed control created.
            ThemeManager.InitializeThemingSystem();

            // The ring only displays progress, so by default it is left out of keyboard tab order.
            IsTabStopProperty.OverrideMetadata(
                typeof(VideoOSProgressRing),
                new FrameworkPropertyMetadata(false));
        }

        /// <summary>
        /// Returns a new VideoOS ProgressRing
        /// </summary>
        public VideoOSProgressRing()
        {
            // The handlers are attached on Loaded and detached on Unloaded. The ring subscribes
            // through DependencyPropertyDescriptor.AddValueChanged, and those subscriptions can
            // keep the control alive, so they must not outlive the time the ring is in the visual
            // tree.
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Applies the template to this <see cref="VideoOSProgressRing"/>.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The template parts are looked up again each time a template is applied, so changing
            // the template updates the cached parts.
            base.OnApplyTemplate();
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

            // Redraws straight away with the new parts, because the size and value may already be
            // set before any change event fires.
            ProgressRingRelatedPropertyChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Subscribes to the properties that affect drawing and then draws once. Loaded can fire
        /// more than once, for example when the ring is re-parented, and the add method removes
        /// existing handlers first to avoid duplicates.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            AddProgressRingRelatedPropertyChangedHandlers();

            // The sender is not used, so passing null is allowed here.
            ProgressRingRelatedPropertyChanged(null, EventArgs.Empty);
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Detaches the value-changed handlers so the descriptors no longer hold a reference to
            // this ring once it leaves the tree.
            RemoveProgressRingRelatedPropertyChangedHandlers();
        }

        private void AddProgressRingRelatedPropertyChangedHandlers()
        {
            // Removing the handlers first keeps a second Loaded event from attaching every handler
            // twice, which would cause each change to redraw twice.
            RemoveProgressRingRelatedPropertyChangedHandlers();

            DependencyPropertyDescriptor
                .FromProperty(ActualWidthProperty, typeof(VideoOSProgressRing))
                .AddValueChanged(this, ProgressRingRelatedPropertyChanged);

            DependencyPropertyDescriptor
                .FromProperty(ActualHeightProperty, typeof(VideoOSProgressRing))
                .AddValueChanged(this, ProgressRingRelatedPropertyChanged);

            DependencyPropertyDescriptor
                .FromProperty(IsIndeterminateProperty, typeof(VideoOSProgressRing))
                .AddValueChanged(this, ProgressRingRelatedPropertyChanged);

            DependencyPropertyDescriptor
                .FromProperty(MinimumProperty, typeof(VideoOSProgressRing))
                .AddValueChanged(this, ProgressRingRelatedPropertyChanged);

            DependencyPropertyDescriptor
                .FromProperty(MaximumProperty, typeof(VideoOSProgressRing))
                .AddValueChanged(this, ProgressRingRelatedPropertyChanged);

            DependencyPropertyDescriptor
                .FromProperty(ValueProperty, typeof(VideoOSProgressRing))
                .AddValueChanged(this, ProgressRingRelatedPropertyChanged);

            // The Tag of the indicator path is watched because indeterminate mode reads its
            // rotation from there. A change to the Tag, from an animation for example, has to
            // redraw the arc. This subscription uses the _indicatorPath that was cached when the
            // template was applied.
            if (_indicatorPath != null)
            {
                DependencyPropertyDescriptor
                    .FromProperty(TagProperty, typeof(Path))
                    .AddValueChanged(_indicatorPath, ProgressRingRelatedPropertyChanged);
            }
        }

        private void RemoveProgressRingRelatedPropertyChangedHandlers()
        {
            DependencyPropertyDescriptor
                .FromProperty(ActualWidthProperty, typeof(VideoOSProgressRing))
                .RemoveValueChanged(this, ProgressRingRelatedPropertyChanged);

            DependencyPropertyDescriptor
                .FromProperty(ActualHeightProperty, typeof(VideoOSProgressRing))
                .RemoveValueChanged(this, ProgressRingRelatedPropertyChanged);

            DependencyPropertyDescriptor
                .FromProperty(IsIndeterminateProperty, typeof(VideoOSProgressRing))
                .RemoveValueChanged(this, ProgressRingRelatedPropertyChanged);

            DependencyPropertyDescriptor
                .FromProperty(MinimumProperty, typeof(VideoOSProgressRing))
                .RemoveValueChanged(this, ProgressRingRelatedPropertyChanged);

            DependencyPropertyDescriptor
                .FromProperty(MaximumProperty, typeof(VideoOSProgressRing))
                .RemoveValueChanged(this, ProgressRingRelatedPropertyChanged);

            DependencyPropertyDescriptor
                .FromProperty(ValueProperty, typeof(VideoOSProgressRing))
                .RemoveValueChanged(this, ProgressRingRelatedPropertyChanged);

            // Detaches from the same _indicatorPath instance that was subscribed; a new template
            // detaches the old path before its parts are replaced.
            if (_indicatorPath != null)
            {
                DependencyPropertyDescriptor
                    .FromProperty(TagProperty, typeof(Path))
                    .RemoveValueChanged(_indicatorPath, ProgressRingRelatedPropertyChanged);
            }
        }

        /// <summary>
        /// Handles "('IsIndeterminate' or 'ActualWidth' or 'ActualHeight' or 'Minimum' or 'Maximum' or 'Value') changed".
        /// </summary>
        /// <remarks>
        /// This will ALWAYS update the track and refresh the current indicator.
        /// </remarks>
        private void ProgressRingRelatedPropertyChanged(object sender, EventArgs e)
        {
            // Angles are measured in degrees clockwise from the top of the ring, where 0 is the 12
            // o'clock position.
            double startAngle, endAngle;

            // Indeterminate mode draws a fixed quarter arc that rotates. Determinate mode draws an
            // arc from the top that grows with Value.
            if (IsIndeterminate)
            {
                // The indicator path's Tag holds the current rotation as a fraction of a full turn
                var speed = _indicatorPath?.Tag is double ? (double)_indicatorPath.Tag : 0.0;
                // A Tag of 0.25 gives a start of 90 degrees and an end of 180 degrees. A
                // non-double Tag is treated as 0, so the arc sits at the top.
                startAngle = 360 * speed;
                endAngle = startAngle + 90;
                // The end wraps past a full turn. With a Tag of 0.9, the start is 324 degrees, the
                // end would be 414, and it wraps to 54, which leaves the end smaller than the
                // start.
                if (endAngle > 360)
                {
                    endAngle -= 360;
                }
            }
            else
            {
                startAngle = 0;
                // The value is mapped onto a full circle. With Minimum 0, Maximum 50 and Value 20,
                // the end angle is 144 degrees. When Maximum equals Minimum this divides by zero.
                endAngle = (Value - Minimum) / (Maximum - Minimum) * 360;
                // Clamps the angle to the range 0 to 360 so that a value outside the range cannot
                // overdraw or reverse the arc. A NaN result from a zero range still reaches
                // Math.Max, which returns NaN.
                endAngle = Math.Max(0, endAngle);
                endAngle = Math.Min(360, endAngle);
            }

            // Refresh ProgressRing tracks and indicators
            RenderProgressRing(startAngle, endAngle);
        }

        private void RenderProgressRing(double startAngle, double endAngle)
        {
            // Nothing is drawn until a template is applied and the layout has given the control a
            // positive size, because before that there are no parts to update and a zero radius.
            if (_trackPath == null || ActualWidth <= 0.0 || ActualHeight <= 0.0)
            {
                return;
            }

            // Safetyspace makes sure there is space between the stroke of the ProgressRing indicator and the fill of
            // the ProgressRing track
            var safetySpace = _indicatorPath.StrokeThickness / 2.0 + 1.0;

            // Calculate the radius of the ellipse by taking in to account the safety space
            var radiusX = Math.Max(0.0, ActualWidth / 2.0 - safetySpace);
            var radiusY = Math.Max(0.0, ActualHeight / 2.0 - safetySpace);

            // The points are computed about the origin and then shifted by the radius plus
            // safetySpace, which puts the ellipse centre at the centre of the control.
            var startPoint = CalculateEllipsePoint(startAngle, radiusX, radiusY);
            startPoint.X += radiusX + safetySpace;
            startPoint.Y += radiusY + safetySpace;

            var endPoint = CalculateEllipsePoint(endAngle, radiusX, radiusY);
            endPoint.X += radiusX + safetySpace;
            endPoint.Y += radiusY + safetySpace;

            // Trick since ArcSegment is unable to segment a perfect circle
            if (Math.Abs(startPoint.X - endPoint.X) < 0.01)
            {
                endPoint.X -= 0.01;
            }

            // If the loop needs to go more than 180 degrees, the IsLargeArc needs to be flagged so the ProgressRing computes
            // in either direction
            bool isLargeArc;
            // When the angle has wrapped so that the end is smaller than the start, the swept span
            // is 360 minus the difference, so the large-arc flag has to be inverted. For example,
            // a start of 324 and an end of 54 is a 90-degree sweep, so isLargeArc is false.
            if (startAngle <= endAngle)
            {
                isLargeArc = Math.Abs(startAngle - endAngle) > 180.0;
            }
            else
            {
                isLargeArc = Math.Abs(startAngle - endAngle) <= 180.0;
            }

            var size = new Size(radiusX, radiusY);

            // The track always starts at the top centre and ends 0.01 units to the left of that
            // point, with the large-arc flag set, so that it draws as an almost closed full
            // ellipse.
            _trackPathFigure.StartPoint = new Point(radiusX + safetySpace, safetySpace);
            _trackArcSegment.Point = new Point(radiusX + safetySpace - 0.01, safetySpace);
            _trackArcSegment.Size = size;
            _trackArcSegment.IsLargeArc = true;

            _indicatorPathFigure.StartPoint = startPoint;
            _indicatorArcSegment.Point = endPoint;
            _indicatorArcSegment.Size = size;
            _indicatorArcSegment.IsLargeArc = isLargeArc;
        }

        private static Point CalculateEllipsePoint(double angle, double radiusX, double radiusY)
        {
            // The constant converts degrees to radians (pi / 180). Subtracting 90 degrees moves
            // angle 0 from 3 o'clock to 12 o'clock. Because screen Y grows downward, angles
            // increase clockwise, so 90 degrees maps to the point (radiusX, 0), on the right.
            var angleInRadians = 0.017453292519943295 * (angle - 90);
            var x = radiusX * Math.Cos(angleInRadians);
            var y = radiusY * Math.Sin(angleInRadians);
            return new Point(x, y);
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // Returns a custom automation peer so that accessibility tools can read the ring's
            // progress.
            return new Platform.UI.Automation.AutomationPeers.VideoOSProgressRingAutomationPeer(this);
        }
    }
}
