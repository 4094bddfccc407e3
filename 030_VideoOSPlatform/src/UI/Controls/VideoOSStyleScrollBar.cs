/*
 * Holds the resource keys for the VideoOS scroll bar styles, a size constant, and multi-value
 * converters for a content border's thickness, the thumb fill and a corner pixel, together with an
 * inheritable attached flag that turns that border on. The static constructor makes sure theming
 * is initialized when the class is first used. The converters depend only on their bound values,
 * except the thumb fill one, which resolves a brush resource from the element passed in as its
 * first value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using VideoOS.Platform.UI.Converters;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    internal static class VideoOSStyleScrollBar
    {
        /// <summary>
        /// Inherits, so setting it on a scroll viewer or any ancestor reaches the scroll bars
        /// inside unless they set it themselves; defaults to false.
        /// </summary>
        internal static readonly DependencyProperty IsContentBorderVisibleProperty =
            DependencyProperty.RegisterAttached
            (
                "IsContentBorderVisible",
                typeof(bool),
                typeof(VideoOSStyleScrollBar),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits)
            );

        static VideoOSStyleScrollBar()
        {
            ThemeManager.InitializeThemingSystem();
        }

        internal static class VideoOSStyleScrollBarInternals
        {
            public const string ScrollBarStyleKey = "VideoOSStyleScrollBarScrollBarStyleKey";
            public const string ScrollViewerStyleKey = "VideoOSStyleScrollBarScrollViewerStyleKey";
            public const string ScrollBarScrollTrackRepeatButtonStyleKey = "VideoOSStyleScrollBarScrollBarScrollTrackRepeatButtonStyleKey";
            public const string ScrollBarThumbStyleKey = "VideoOSStyleScrollBarScrollBarThumbStyleKey";

            public const double ScrollBarSize = 16;

            /// <summary>
            /// A vertical bar gets its border line on the left edge and a horizontal bar on the top
            /// edge; no line means zero thickness everywhere.
            /// </summary>
            static readonly Thickness ContentBorderVerticalVisibleThickness = new Thickness(0.51, 0, 0, 0);
            static readonly Thickness ContentBorderHorizontalVisibleThickness = new Thickness(0, 0.51, 0, 0);
            static readonly Thickness ContentBorderNotVisibleThickness = new Thickness(0);

            public static IMultiValueConverter ContentBorderThicknessConverter { get; } =
                new LambdaConverter4<Orientation, bool, Visibility, Visibility>
                (
                    (orientation, isContentBorderVisible, computedVerticalScrollBarVisibility, computedHorizontalScrollBarVisibility) =>
                    {
                        // Bound values arrive as orientation, flag, then computed vertical and
                        // horizontal visibility. With the flag off the result is always zero;
                        // otherwise a bar gets its line only when the matching visibility is
                        // Visible, so Hidden and Collapsed both count as not shown.
                        if (!isContentBorderVisible)
                        {
                            return ContentBorderNotVisibleThickness;
                        }

                        switch (orientation)
                        {
                            case Orientation.Horizontal:
                            {
                                if (computedHorizontalScrollBarVisibility == Visibility.Visible)
                                {
                                    return ContentBorderHorizontalVisibleThickness;
                                }
                                break;
                            }
                            case Orientation.Vertical:
                            {
                                if (computedVerticalScrollBarVisibility == Visibility.Visible)
                                {
                                    return ContentBorderVerticalVisibleThickness;
                                }
                                break;
                            }
                        }
                        return ContentBorderNotVisibleThickness;
                    },
                    nameof(ContentBorderThicknessConverter)
                );

            public static IMultiValueConverter ThumbFillConverter { get; } =
                new LambdaConverter4<DependencyObject, bool, bool, bool>
                (
                    (self, isMouseOver, isEnabled, isMouseLeftButtonDown) =>
                    {
                        // Precedence is disabled, then pressed, then hovered, then idle; pressed
                        // also needs the mouse over the thumb, so an enabled thumb with the button
                        // down but the cursor elsewhere gets the idle brush.
                        string resourceName = "VideoOSResourceKeysInternalVideoOSScrollBarThumbBackgroundIdleBrush";
                        if (!isEnabled)
                        {
                            resourceName = "VideoOSResourceKeysInternalVideoOSScrollBarThumbBackgroundDisabledBrush";
                        }
                        else if (isMouseOver)
                        {
                            resourceName = isMouseLeftButtonDown
                                ? "VideoOSResourceKeysInternalVideoOSScrollBarThumbBackgroundPressedBrush"
                                : "VideoOSResourceKeysInternalVideoOSScrollBarThumbBackgroundHoveredBrush";
                        }
                        // Looked up from the element passed in, so the brush resolves from that
                        // element's place in the resource tree.
                        return self.FindResource(resourceName);
                    },
                    nameof(ThumbFillConverter)
                );

            public static IMultiValueConverter BorderCornerPixelVisibilityConverter { get; } =
                new LambdaConverter3<bool, Visibility, Visibility>
                (
                    (isContentBorderVisible, verticalScrollBarVisibility, horizontalScrollBarVisibility) => 
                        isContentBorderVisible && verticalScrollBarVisibility == Visibility.Visible && horizontalScrollBarVisibility == Visibility.Visible
                            ? Visibility.Visible
                            : Visibility.Collapsed,
                    nameof(BorderCornerPixelVisibilityConverter)
                );
        }


        /// <summary>
        /// Typed accessors for the attached flag; they accept only FrameworkElement, while the
        /// property itself can be set on any dependency object.
        /// </summary>
        internal static void SetIsContentBorderVisible(FrameworkElement element, bool value)
        {
            element.SetValue(IsContentBorderVisibleProperty, value);
        }

        internal static bool GetIsContentBorderVisible(FrameworkElement element)
        {
            return (bool) element.GetValue(IsContentBorderVisibleProperty);
        }
    }
}
