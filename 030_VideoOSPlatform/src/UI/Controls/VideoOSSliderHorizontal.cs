/*
 * Horizontal slider that fetches its template parts once the template applies and then keeps them
 * in step with Minimum, Maximum and Value by turning the value into star widths of a left and a
 * right track column. Mouse input drives the other direction: a press on the track captures the
 * mouse on the thumb, and while the thumb holds capture every move or drag step turns the cursor's
 * x position into a new Value. Change hooks from the base class call the two update methods, which
 * do nothing until the template has been applied. Label column widths are capped from the
 * control's width and the labels' minimum and maximum widths.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using VideoOS.Platform.UI.Converters;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Horizontal slider control.
    /// </summary>
    /// <remarks>
    /// <para>
    /// If the Minimum and Maximum property values do not span a number range (e.g. Minimum = Maximum = 0.5), 
    /// then the value displays as at the start of the track (100% of the track colored as "cold"). 
    /// </para>
    /// </remarks>
    public sealed class VideoOSSliderHorizontal : VideoOSSliderBase
    {
        /// <summary>Enumerator defining different appearances of the thumb.</summary>
        public enum ThumbAppearances
        {
            /// <summary>Default thumb appearance.</summary>
            Default,

            /// <summary>Thumb appearance with vertical bar shapes.</summary>
            Shuttle
        }



        /// <summary><see cref="ThumbAppearance"/> dependency property.</summary>
        public static readonly DependencyProperty ThumbAppearanceProperty =
            DependencyProperty.Register
            (
                "ThumbAppearance", 
                typeof (ThumbAppearances), 
                typeof (VideoOSSliderHorizontal), 
                new PropertyMetadata(ThumbAppearances.Default, ThumbAppearanceChangedCallback)
            );
        /// <summary>
        /// Shuttle insets the thumb margin by 3 on both sides, gives the included margin 3 on the
        /// right and the excluded margin 3 on the left. Default clears those local values so the
        /// margins fall back to whatever styles or defaults supply. Any other value, such as an
        /// out-of-range integer cast to the enum, throws.
        /// </summary>
        private static void ThumbAppearanceChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var self = (VideoOSSliderHorizontal) d;
            switch (self.ThumbAppearance)
            {
                case ThumbAppearances.Default:
                {
                    self.ClearValue(TrackThumbMarginProperty);
                    self.ClearValue(TrackIncludedThumbMarginProperty);
                    self.ClearValue(TrackExcludedThumbMarginProperty);
                    break;
                }
                case ThumbAppearances.Shuttle:
                {
                    self.TrackThumbMargin = new Thickness(3, 0, 3, 0);
                    self.TrackIncludedThumbMargin = new Thickness(0, 0, 3, 0);
                    self.TrackExcludedThumbMargin = new Thickness(3, 0, 0, 0);
                    break;
                }
                default: throw new ArgumentOutOfRangeException(nameof(self.ThumbAppearance), self.ThumbAppearance, null);
            }
        }

        /// <summary>Thumb appearance.</summary>
        public ThumbAppearances ThumbAppearance
        {
            get => (ThumbAppearances) GetValue(ThumbAppearanceProperty);
            set => SetValue(ThumbAppearanceProperty, value);
        }

        static VideoOSSliderHorizontal()
        {
            // Makes WPF look up the theme style keyed by this type, and makes sure the theming
            // system is initialized before any instance exists.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSSliderHorizontal), new FrameworkPropertyMetadata(typeof(VideoOSSliderHorizontal)));
            ThemeManager.InitializeThemingSystem();
        }

        internal static class VideoOSSliderHorizontalInternals
        {
            public const string ThumbStyleShuttleKey = "VideoOSSliderHorizontalThumbStyleShuttleKey";

            /// <summary>
            /// Multi-value converter whose bound values arrive as the appearance, then the default
            /// style, then the shuttle style; it returns the style matching the appearance and
            /// throws on any other enum value.
            /// </summary>
            public static IMultiValueConverter ThumbStyleConverter { get; } =
                new LambdaConverter3<ThumbAppearances, Style, Style>
                (
                    (appearance, defaultStyle, shuttleStyle) =>
                    {
                        switch (appearance)
                        {
                            case ThumbAppearances.Default: return defaultStyle;
                            case ThumbAppearances.Shuttle: return shuttleStyle;
                            default: throw new ArgumentOutOfRangeException(nameof(appearance), appearance, null);
                        }
                    },
                    nameof(ThumbStyleConverter)
                );
        }


        
        /// <summary>
        /// Share of the control's width each label column may take while the track and thumb are
        /// shown; e.g. 0.15 of 400 gives 60 before the 2-unit padding added later.
        /// </summary>
        const double LabelColumnMaxWidthPercent = 0.15;

        ColumnDefinition _labelLeftColumnDefinition;
        ColumnDefinition _labelRightColumnDefinition;

        Grid _track;
        Grid _trackLeft;
        ColumnDefinition _trackLeftColumnDefinition;
        Grid _trackRight;
        ColumnDefinition _trackRightColumnDefinition;
        Thumb _thumb;

        /// <summary>
        /// Set once the template parts are fetched; the update methods return early until then,
        /// because property changes can arrive before any template exists, while the part fields
        /// are still null.
        /// </summary>
        bool _templateApplied;



        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _labelLeftColumnDefinition = this.GetTemplateChild<ColumnDefinition>("PART_LeftLabelColumnDefinition");
            _labelRightColumnDefinition = this.GetTemplateChild<ColumnDefinition>("PART_RightLabelColumnDefinition");

            _track = this.GetTemplateChild<Grid>("PART_Track");
            _trackLeft = this.GetTemplateChild<Grid>("PART_TrackLeft");
            _trackLeftColumnDefinition = this.GetTemplateChild<ColumnDefinition>("PART_TrackLeftColumnDefinition");
            _trackRight = this.GetTemplateChild<Grid>("PART_TrackRight");
            _trackRightColumnDefinition = this.GetTemplateChild<ColumnDefinition>("PART_TrackRightColumnDefinition");
            _thumb = this.GetTemplateChild<Thumb>("PART_Thumb");

            // Both halves share one handler because the value comes from the cursor's position
            // over the whole track, not from which half was hit.
            _trackLeft.MouseLeftButtonDown += Track_MouseLeftButtonDown;
            _trackRight.MouseLeftButtonDown += Track_MouseLeftButtonDown;

            _trackLeft.MouseLeftButtonUp += TrackOrThumb_MouseLeftButtonUp;
            _trackRight.MouseLeftButtonUp += TrackOrThumb_MouseLeftButtonUp;
            _thumb.PreviewMouseLeftButtonDown += Thumb_PreviewMouseLeftButtonDown;
            _thumb.MouseLeftButtonUp += TrackOrThumb_MouseLeftButtonUp;

            _trackLeft.MouseMove += TrackOrThumb_MouseMove;
            _trackRight.MouseMove += TrackOrThumb_MouseMove;
            _thumb.MouseMove += TrackOrThumb_MouseMove;
            _thumb.DragDelta += Thumb_DragDelta;

            // Must be set before the two update calls below, which otherwise return without doing
            // anything.
            _templateApplied = true;

            UpdateThumbPosition();
            UpdateLabelColumnDefinitionsMaxWidth();

            // Puts a dashed outline around the thumb that shows only for keyboard focus, in place
            // of the control's own focus visual.
            VideoOSStyleFocusVisualStyle.ApplyFocusVisualAdorner(this, _thumb);
        }

        /// <inheritdoc />
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // The label cap depends on ActualWidth, so it is recomputed whenever the rendered size
            // changes.
            UpdateLabelColumnDefinitionsMaxWidth();
        }

        internal override void OnLabelsMinWidthChanged() => UpdateLabelColumnDefinitionsMaxWidth();
        internal override void OnLabelsMaxWidthChanged() => UpdateLabelColumnDefinitionsMaxWidth();
        internal override void OnMinimumChanged() => UpdateThumbPosition();
        internal override void OnMaximumChanged() => UpdateThumbPosition();
        internal override void OnValueChanged() => UpdateThumbPosition();
        internal override void OnAreTrackAndThumbVisibleChanged()
        {
            // Hiding the track while the thumb holds capture would leave an unseen drag still
            // changing Value, so capture is released; the label cap is recomputed because its
            // share switches between 15% and 100% of the width.
            if (!AreTrackAndThumbVisible && _thumb != null && Equals(Mouse.Captured, _thumb))
            {
                _thumb.ReleaseMouseCapture();
            }
            UpdateLabelColumnDefinitionsMaxWidth();
        }

        void Track_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Focusable)
            {
                Focus();
            }

            // Capturing on the thumb, not the track, sends later moves and the button release to
            // handlers that check for thumb capture, so a press on the track becomes a drag;
            // SetCurrentValue sets the attached flag without replacing any binding on it.
            _thumb.CaptureMouse();
            _thumb.SetCurrentValue(DependencyObjectAttachedProperties.IsMouseLeftButtonDownProperty, true);
            // The value jumps straight to the clicked point instead of stepping toward it.
            Value = GetValueAtMouseCursor();
        }

        void TrackOrThumb_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing capture ends the drag, since value updates require the thumb to hold it.
            _thumb.ReleaseMouseCapture();
        }

        void TrackOrThumb_MouseMove(object sender, MouseEventArgs e)
        {
            UpdateValueBasedOnMousePosition();
        }

        /// <summary>
        /// Focus is taken on the preview event because Thumb handles the press itself to start its
        /// own drag.
        /// </summary>
        void Thumb_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Focusable)
            {
                Focus();
            }
        }

        /// <summary>
        /// Thumb captures the mouse during its own drag, so this reads the absolute cursor position
        /// and ignores the drag deltas.
        /// </summary>
        void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            UpdateValueBasedOnMousePosition();
        }

        void UpdateValueBasedOnMousePosition()
        {
            // Moves without capture, such as plain hovering, leave Value untouched.
            if (Equals(Mouse.Captured, _thumb))
            {
                Value = GetValueAtMouseCursor();
            }
        }

        double GetValueAtMouseCursor()
        {
            // The cursor x is clamped to the track and turned into a fraction: width 200 and x 50
            // give 0.25, so with Minimum 0 and Maximum 10 the result is 2.5; x of -30 or 250 gives
            // 0 or 1, i.e. Minimum or Maximum.
            double percentPosition = Math.Min(_track.ActualWidth, Math.Max(0, Mouse.GetPosition(_track).X)) / _track.ActualWidth;
            if (double.IsPositiveInfinity(percentPosition))
            {
                percentPosition = 0;
            }
            return Minimum + percentPosition * (Maximum - Minimum);
        }

        void UpdateLabelColumnDefinitionsMaxWidth()
        {
            if (!_templateApplied)
            {
                return;
            }

            // Each limit gets 2 added, and the minimum wins over the cap: width 400 with the track
            // shown gives 62, LabelsMaxWidth 100 gives 102 and LabelsMinWidth 20 gives 22, so both
            // columns get MaxWidth 62; with LabelsMinWidth 80 they would get 82.
            double maxWidth = ActualWidth * (AreTrackAndThumbVisible ? LabelColumnMaxWidthPercent : 1) + 2;
            double labelsMaxWidth = LabelsMaxWidth + 2;
            double labelsMinWidth = LabelsMinWidth + 2;
            _labelLeftColumnDefinition.MaxWidth = _labelRightColumnDefinition.MaxWidth =
                Math.Max(labelsMinWidth, Math.Min(maxWidth, labelsMaxWidth));
        }

        void UpdateThumbPosition()
        {
            if (!_templateApplied)
            {
                return;
            }

            // Minimum and Maximum equal within 1e-10 would make the division below blow up, so the
            // left column gets no width and the thumb sits at the start of the track.
            if (Minimum.IsEqualTo(Maximum, 1e-10))
            {
                _trackLeftColumnDefinition.Width = new GridLength(0, GridUnitType.Star);
                _trackRightColumnDefinition.Width = new GridLength(1, GridUnitType.Star);
            }
            else
            {
                // A value outside the range is clamped, and the two star widths always add up to
                // 100: Minimum 0, Maximum 10 and Value 2.5 give 25* and 75*, while Value 12 gives
                // 100* and 0*.
                double position = (Value - Minimum) / (Maximum - Minimum);
                double clampedPosition = Math.Max(0, Math.Min(1, position));
                _trackLeftColumnDefinition.Width = new GridLength(clampedPosition * 100, GridUnitType.Star);
                _trackRightColumnDefinition.Width = new GridLength(100 - (clampedPosition * 100), GridUnitType.Star);
            }
        }
    }
}
