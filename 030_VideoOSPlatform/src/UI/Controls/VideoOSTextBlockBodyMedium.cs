/*
 * Provides a text block variant with size 14 Regular Segoe UI type whose foreground and opacity
 * follow the Appearance property and the enabled state. Each of the two converters in the nested
 * class receives the control, its appearance and its enabled flag. It turns them into a resource
 * key and resolves that key through FindResource on the control. The static constructor ties the
 * type to its own default style and starts theming before any instance exists.
 */
using System;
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
    /// Template: <a href="../../VideoOSTextBlockBodyMedium/Themes/Generic.xaml" />
    /// </remarks>
    public sealed class VideoOSTextBlockBodyMedium : VideoOSTextBlockBase
    {
        internal static class VideoOSTextBlockBodyMediumInternals
        {
            /// <summary>
            /// Fixed typography: unlike color and opacity, these values do not change with
            /// Appearance or with the enabled state.
            /// </summary>
            public const double FontSize = 14;
            public static readonly FontWeight FontWeight = FontWeights.Regular;
            public static readonly FontFamily FontFamily = new FontFamily("Segoe UI");
            public static readonly FontStyle FontStyle = FontStyles.Normal;
            public static readonly FontStretch FontStretch = FontStretches.Normal;

            /// <summary>
            /// Picks the foreground brush. The enabled flag does not short-circuit here, because
            /// each appearance has its own idle and disabled key. For example, Destructive with
            /// isEnabled false resolves the Destructive disabled brush rather than a shared one.
            /// </summary>
            public static IMultiValueConverter TextBrushConverter { get; } = new LambdaConverter3<DependencyObject, VideoOSTextBlockBodyMedium.Appearances, bool>(
                (self, appearance, isEnabled) =>
                {
                    string resourceKey;
                    switch (appearance)
                    {
                        case VideoOSTextBlockBodyMedium.Appearances.HighEmphasis:
                            resourceKey = isEnabled
                                              ? "VideoOSResourceKeysInternalVideoOSTextBlockBodyMediumHighEmphasisForegroundIdleBrush"
                                              : "VideoOSResourceKeysInternalVideoOSTextBlockBodyMediumHighEmphasisForegroundDisabledBrush";
                            break;
                        case VideoOSTextBlockBodyMedium.Appearances.LowEmphasis:
                            resourceKey = isEnabled
                                              ? "VideoOSResourceKeysInternalVideoOSTextBlockBodyMediumLowEmphasisForegroundIdleBrush"
                                              : "VideoOSResourceKeysInternalVideoOSTextBlockBodyMediumLowEmphasisForegroundDisabledBrush";
                            break;
                        case VideoOSTextBlockBodyMedium.Appearances.Destructive:
                            resourceKey = isEnabled
                                              ? "VideoOSResourceKeysInternalVideoOSTextBlockBodyMediumDestructiveForegroundIdleBrush"
                                              : "VideoOSResourceKeysInternalVideoOSTextBlockBodyMediumDestructiveForegroundDisabledBrush";
                            break;
                        default:
                            // Reached only for an undefined value such as (Appearances)5 assigned
                            // from code, since the property does no validation.
                            throw new ArgumentOutOfRangeException("Appearance", appearance, null);
                    }

                    // Looked up through the control rather than a fixed dictionary, so the result
                    // depends on the resources reachable from that control when the converter
                    // runs.
                    return self.FindResource(resourceKey);
                },
                "TextBrushConverter");

            public static IMultiValueConverter OpacityConverter { get; } = new LambdaConverter3<DependencyObject, VideoOSTextBlockBodyMedium.Appearances, bool>(
                (self, appearance, isEnabled) =>
                {
                    string resourceKey;
                    // Disabled is checked before the appearance. Every disabled control therefore
                    // shares one opacity key, and an undefined appearance throws only while the
                    // control is enabled.
                    if (!isEnabled)
                        resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityDisabled";
                    else
                        switch (appearance)
                        {
                            case VideoOSTextBlockBodyMedium.Appearances.HighEmphasis:
                                resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityHighEmphasis";
                                break;
                            case VideoOSTextBlockBodyMedium.Appearances.LowEmphasis:
                                resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityLowEmphasis";
                                break;
                            // Destructive uses the plain enabled opacity; its difference from the
                            // other appearances comes from the brush alone.
                            case VideoOSTextBlockBodyMedium.Appearances.Destructive:
                                resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityEnabled";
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
            Destructive,
        }

        /// <summary>
        /// Defaults to HighEmphasis. It is registered without a change callback or validation, so
        /// any value of the enum type is stored as given.
        /// </summary>
        public static readonly DependencyProperty AppearanceProperty = DependencyProperty.Register(
            "Appearance",
            typeof(Appearances),
            typeof(VideoOSTextBlockBodyMedium),
            new PropertyMetadata(Appearances.HighEmphasis));

        static VideoOSTextBlockBodyMedium()
        {
            // Makes WPF look up the default style keyed by this exact type instead of the base
            // type's, so the control receives its own template.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(VideoOSTextBlockBodyMedium),
                new FrameworkPropertyMetadata(typeof(VideoOSTextBlockBodyMedium)));

            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// Thin wrapper over the dependency property. XAML and bindings set the property without
        /// calling this setter, so logic added here would be bypassed.
        /// </summary>
        public Appearances Appearance
        {
            get { return (Appearances)GetValue(AppearanceProperty); }
            set { SetValue(AppearanceProperty, value); }
        }
    }
}
