/*
 * Provides a small header text block with size 11 SemiBold Segoe UI type that also forces its text
 * to upper case. Foreground and opacity come from two converters. They map the control, its
 * HighEmphasis or LowEmphasis appearance and its enabled flag to resource keys, which are resolved
 * through FindResource on the control. The uppercasing is a value-changed subscription on the Text
 * property that exists only while the control is loaded. Loaded subscribes and converts the
 * current text once, Unloaded unsubscribes, and each later change rewrites mixed-case text in
 * place.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using VideoOS.Platform.UI.Converters;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// This control is a TextBlock-subclass that has a single property, Appearance, which dictates
    /// the look of the label. Changing Appearance will override the font weight, size, color, and
    /// opacity. Using Inlines will have predictable results but are untested.
    /// </summary>
    /// <remarks>
    /// Template: <a href="../../VideoOSTextBlockH3/Themes/Generic.xaml" />
    /// </remarks>
    public sealed class VideoOSTextBlockH3 : VideoOSTextBlockBase
    {
        internal static class VideoOSTextBlockH3Internals
        {
            public const double FontSize = 11;
            public static readonly FontWeight FontWeight = FontWeights.SemiBold;
            public static readonly FontFamily FontFamily = new FontFamily("Segoe UI");
            public static readonly FontStyle FontStyle = FontStyles.Normal;
            public static readonly FontStretch FontStretch = FontStretches.Normal;

            /// <summary>
            /// Chooses the foreground brush; each of the two appearances has its own idle and
            /// disabled key, so the enabled flag selects within an appearance rather than
            /// overriding it.
            /// </summary>
            public static IMultiValueConverter TextBrushConverter { get; } = new LambdaConverter3<DependencyObject, VideoOSTextBlockH3.Appearances, bool>(
                (self, appearance, isEnabled) =>
                {
                    string resourceKey;
                    switch (appearance)
                    {
                        case VideoOSTextBlockH3.Appearances.HighEmphasis:
                            resourceKey = isEnabled
                                              ? "VideoOSResourceKeysInternalVideoOSTextBlockH3HighEmphasisForegroundIdleBrush"
                                              : "VideoOSResourceKeysInternalVideoOSTextBlockH3HighEmphasisForegroundDisabledBrush";
                            break;
                        case VideoOSTextBlockH3.Appearances.LowEmphasis:
                            resourceKey = isEnabled
                                              ? "VideoOSResourceKeysInternalVideoOSTextBlockH3LowEmphasisForegroundIdleBrush"
                                              : "VideoOSResourceKeysInternalVideoOSTextBlockH3LowEmphasisForegroundDisabledBrush";
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("Appearance", appearance, null);
                    }

                    return self.FindResource(resourceKey);
                },
                "TextBrushConverter");

            public static IMultiValueConverter OpacityConverter { get; } = new LambdaConverter3<DependencyObject, VideoOSTextBlockH3.Appearances, bool>(
                (self, appearance, isEnabled) =>
                {
                    string resourceKey;
                    // Disabled is checked first and uses the shared disabled opacity key. An
                    // undefined appearance therefore throws only while the control is enabled.
                    if (!isEnabled)
                        resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityDisabled";
                    else
                        switch (appearance)
                        {
                            case VideoOSTextBlockH3.Appearances.HighEmphasis:
                                resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityHighEmphasis";
                                break;
                            case VideoOSTextBlockH3.Appearances.LowEmphasis:
                                resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityLowEmphasis";
                                break;
                            default:
                                throw new ArgumentOutOfRangeException("appearance", appearance, null);
                        }

                    return self.FindResource(resourceKey);
                },
                "OpacityConverter");
        }

        public enum Appearances
        {
            HighEmphasis,
            LowEmphasis,
        }

        public static readonly DependencyProperty AppearanceProperty = DependencyProperty.Register(
            "Appearance",
            typeof(Appearances),
            typeof(VideoOSTextBlockH3),
            new PropertyMetadata(Appearances.HighEmphasis));

        static VideoOSTextBlockH3()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(VideoOSTextBlockH3),
                new FrameworkPropertyMetadata(typeof(VideoOSTextBlockH3)));

            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// Subscriptions are tied to the load cycle rather than made here, so an instance that is
        /// never loaded holds no value-changed subscription.
        /// </summary>
        public VideoOSTextBlockH3()
        {
            Loaded += VideoOSTextBlockH3_Loaded;
            Unloaded += VideoOSTextBlockH3_Unloaded;
        }

        /// <summary>
        /// Subscribing alone would leave text set before loading in its original case. The handler
        /// is therefore also called once directly, and it ignores its sender and args.
        /// </summary>
        void VideoOSTextBlockH3_Loaded(object sender, RoutedEventArgs e)
        {
            AddTextValueChangedHandler();
            TextValueChangedHandler(null, EventArgs.Empty);
        }

        /// <summary>
        /// Dropping the subscription on unload matters because the property descriptor keeps a
        /// reference to this control while subscribed, which would keep unloaded instances alive.
        /// </summary>
        void VideoOSTextBlockH3_Unloaded(object sender, RoutedEventArgs e)
        {
            RemoveTextValueChangedHandler();
        }

        private void AddTextValueChangedHandler()
        {
            // Removing first means a control that is loaded again, for example after being moved
            // to a new parent, holds only one subscription and runs the handler once per change.
            RemoveTextValueChangedHandler();

            // The descriptor is for TextBlock's Text property, which this subclass inherits, so
            // changes from any source, including bindings, reach the handler.
            var descriptor = DependencyPropertyDescriptor.FromProperty(TextBlock.TextProperty, typeof(TextBlock));
            descriptor.AddValueChanged(this, TextValueChangedHandler);
        }

        private void RemoveTextValueChangedHandler()
        {
            var descriptor = DependencyPropertyDescriptor.FromProperty(TextBlock.TextProperty, typeof(TextBlock));
            descriptor.RemoveValueChanged(this, TextValueChangedHandler);
        }

        private void TextValueChangedHandler(object sender, EventArgs e)
        {
            // Null text is left untouched. Empty text passes through unchanged because its
            // upper-case form is equal to it.
            if (Text != null)
            {
                // Invariant casing gives the same result whatever the current UI culture is.
                var upper = Text.ToUpperInvariant();
                // Setting the text re-enters this handler through the subscription, and this
                // comparison ends that second pass. For example, "Cameras" becomes "CAMERAS"; the
                // handler runs again, finds the two equal and does nothing.
                if (Text != upper)
                {
                    // SetCurrentValue changes the effective value without replacing its source, so
                    // a binding on Text stays in place instead of being overwritten by a local
                    // value.
                    SetCurrentValue(TextBlock.TextProperty, upper);
                }
            }
        }

        /// <summary>
        /// Thin wrapper over the dependency property; bindings and XAML do not call this setter.
        /// </summary>
        public Appearances Appearance
        {
            get { return (Appearances)GetValue(AppearanceProperty); }
            set { SetValue(AppearanceProperty, value); }
        }
    }
}
