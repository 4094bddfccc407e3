/*
 * Draws a dashed focus indicator in the VideoOS look in one of two ways. The inheritable attached
 * IsEnabled flag swaps an element's focus visual style between the framework default and a theme
 * style, touching it only while it still holds the style being replaced. ApplyFocusVisualAdorner
 * instead puts a dashed-rectangle adorner on an inner element and turns the style route off for
 * the host. That adorner shows only while the host has keyboard focus within and a private
 * attached flag, refreshed on each GotFocus, records that focus came from the keyboard.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.Platform.UI.Converters;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Custom focus visual style for VideoOS UI.
    /// </summary>
    public static class VideoOSStyleFocusVisualStyle
    {
        /// <summary>
        /// Default value from the FocusVisualStyle metadata, used to tell whether an element still
        /// has the framework's style rather than one set by the application.
        /// </summary>
        private static readonly Style _netFrameworkDefaultFocusVisualStyle =
            (Style) FrameworkElement.FocusVisualStyleProperty.DefaultMetadata.DefaultValue;

        /// <summary>Custom focus visual style.</summary>
        private static readonly Style _videoOSFocusVisualStyle;

        /// <summary><see cref="IsEnabled"/> dependency property.</summary>
        public static readonly DependencyProperty IsEnabledProperty = 
            DependencyProperty.RegisterAttached
            (
                "IsEnabled",
                typeof(bool), 
                typeof(VideoOSStyleFocusVisualStyle),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits, IsEnabledChanged)
            );

        /// <summary>
        /// Private flag written by HostGotFocusHandler and read by the adorner's visibility
        /// binding; it keeps its value until the next GotFocus on the host.
        /// </summary>
        static readonly DependencyProperty IsKeyboardInputActiveProperty =
            DependencyProperty.RegisterAttached
            (
                "IsKeyboardInputActive",
                typeof(bool),
                typeof(VideoOSStyleFocusVisualStyle),
                new PropertyMetadata(false)
            );

        static VideoOSStyleFocusVisualStyle()
        {
            // The theming system is initialized before the lookup, and the key string is the same
            // as FocusVisualStyleKey below.
            ThemeManager.InitializeThemingSystem();
            _videoOSFocusVisualStyle = (Style) ThemeManager.Instance.FindStaticResource("VideoOSStyleFocusVisualStyleFocusVisualStyleKey");
        }

        internal static class VideoOSStyleFocusVisualStyleInternals
        {
            public const string FocusVisualStyleKey = "VideoOSStyleFocusVisualStyleFocusVisualStyleKey";


            public static readonly double FocusVisualStrokeThickness = 1;

            /// <summary>
            /// WPF dash lengths are multiples of the pen thickness, so with thickness 1 the outline
            /// draws 6 units and skips 3.
            /// </summary>
            public static readonly DoubleCollection FocusVisualStrokeDashArray =
                new DoubleCollection(new List<double> {6, 3});

            public static readonly DashStyle FocusVisualDashStyle =
                new DashStyle(FocusVisualStrokeDashArray, 0);
        }

        /// <summary>Sets visibility of the "Focus" visual element used in default controls.</summary>
        /// <param name="frameworkElement">Element where the property was targeted.</param>
        /// <param name="value">Set value.</param>
        public static void SetIsEnabled(FrameworkElement frameworkElement, bool value)
        {
            frameworkElement.SetValue(IsEnabledProperty, value);
        }

        /// <summary>Gets visibility value of the "Focus" visual element used in default controls.</summary>
        /// <param name="frameworkElement">Element where the property was targeted.</param>
        /// <returns>Visibility value.</returns>
        public static bool GetIsEnabled(FrameworkElement frameworkElement)
        {
            return (bool) frameworkElement.GetValue(IsEnabledProperty);
        }

        static void IsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FrameworkElement frameworkElement)
            {
                // Turning on replaces only the framework default, so an element with its own focus
                // style keeps it; turning off clears the value only while it is still the VideoOS
                // style. Because the flag inherits, descendants that don't set it get the same
                // change, and anything that isn't a FrameworkElement is ignored.
                if (Equals(e.NewValue, true))
                {
                    if (frameworkElement.GetValue(FrameworkElement.FocusVisualStyleProperty) ==
                        _netFrameworkDefaultFocusVisualStyle)
                    {
                        frameworkElement.SetValue(FrameworkElement.FocusVisualStyleProperty, _videoOSFocusVisualStyle);
                    }
                }
                else
                {
                    if (Equals(frameworkElement.GetValue(FrameworkElement.FocusVisualStyleProperty),
                        _videoOSFocusVisualStyle))
                    {
                        frameworkElement.ClearValue(FrameworkElement.FocusVisualStyleProperty);
                    }
                }
            }
        }

        static void SetIsKeyboardInputActive(DependencyObject element, bool value)
        {
            element.SetValue(IsKeyboardInputActiveProperty, value);
        }

        internal static void ApplyFocusVisualAdorner(FrameworkElement host, UIElement adornedElement)
        {
            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(adornedElement);
            // With no adorner layer above the element nothing changes and the host keeps its
            // current focus visual.
            if (adornerLayer != null)
            {
                adornerLayer.Add(new FocusVisualAdorner(host, adornedElement));

                // Setting the flag false locally and nulling FocusVisualStyle keep a second,
                // style-based focus rectangle from appearing next to the adorner, even when
                // IsEnabled is inherited as true from an ancestor.
                SetIsEnabled(host, false);
                host.FocusVisualStyle = null;

                // Removing before adding leaves a single subscription when this runs again for the
                // same host, for example after its template is applied again.
                WeakEventManager<FrameworkElement, RoutedEventArgs>.RemoveHandler(host, nameof(host.GotFocus), HostGotFocusHandler);
                WeakEventManager<FrameworkElement, RoutedEventArgs>.AddHandler(host, nameof(host.GotFocus), HostGotFocusHandler);
            }
        }

        static void HostGotFocusHandler(object sender, RoutedEventArgs e)
        {
            // Records whether focus arrived through the keyboard, such as by Tab, rather than a
            // mouse click, so clicking a control shows no outline.
            SetIsKeyboardInputActive((DependencyObject) sender, InputManager.Current.MostRecentInputDevice is KeyboardDevice);
        }

        class FocusVisualAdorner : Adorner
        {
            public FocusVisualAdorner(FrameworkElement host, UIElement adornedElement) : base(adornedElement)
            {
                // Not clipped, so the outline can draw right at the edges, and not hit-testable,
                // so clicks pass through to the adorned element.
                IsClipEnabled = false;
                IsHitTestVisible = false;

                // Visibility follows the host rather than the adorned element: keyboard focus
                // anywhere inside the host together with keyboard input shows the outline.
                var multiBinding = new MultiBinding { Converter = FocusVisualAdornerVisibilityConverter, Bindings =
                    {
                        new Binding("IsKeyboardFocusWithin")
                        {
                            Source = host
                        },
                        new Binding()
                        {
                            Source = host,
                            Path = new PropertyPath(IsKeyboardInputActiveProperty),
                        }
                }};

                SetBinding(VisibilityProperty, multiBinding);
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                // The rectangle covers the adorned element's rendered size, and the brush is
                // looked up as a resource on every render.
                Rect bounds = new Rect(AdornedElement.RenderSize);
                Brush brush = (Brush) FindResource("VideoOSResourceKeysInternalForegroundBrush");

                // Aligns the middle of the pen on pixel boundary, resulting in a sharp line.
                GuidelineSet guidelineSet = new GuidelineSet();
                guidelineSet.GuidelinesX.Add(bounds.Left + 0.5);
                guidelineSet.GuidelinesX.Add(bounds.Right + 0.5);
                guidelineSet.GuidelinesY.Add(bounds.Top + 0.5);
                guidelineSet.GuidelinesY.Add(bounds.Bottom + 0.5);
                drawingContext.PushGuidelineSet(guidelineSet);

                // Transparent fill, so only the dashed 1-unit stroke is seen.
                drawingContext.DrawRectangle(Brushes.Transparent,
                    new Pen(brush, VideoOSStyleFocusVisualStyleInternals.FocusVisualStrokeThickness)
                    {
                        DashStyle = VideoOSStyleFocusVisualStyleInternals.FocusVisualDashStyle
                    }, bounds);
            }
        }

        /// <summary>
        /// Both values must be true for Visible; any other combination gives Collapsed.
        /// </summary>
        static IMultiValueConverter FocusVisualAdornerVisibilityConverter { get; } =
            new LambdaConverter2<bool, bool>
            (
                (isKeyboardFocusWithin, isKeyboardInputActive) =>
                    isKeyboardFocusWithin && isKeyboardInputActive ? Visibility.Visible : Visibility.Collapsed,
                nameof(FocusVisualAdornerVisibilityConverter)
            );
    }
}
