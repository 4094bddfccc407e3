/*
 * Provides a second-level header text block with size 16 SemiBold Segoe UI type whose foreground
 * and opacity follow the Appearance property and the enabled state. The nested class holds fixed
 * font values and two converters. Each converter takes the control, the appearance and the enabled
 * flag, chooses a resource key and resolves it through FindResource on the control. The static
 * constructor gives the type its own default style key and starts theming before the first
 * instance exists.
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
    /// Template: <a href="../../VideoOSTextBlockH2/Themes/Generic.xaml" />
    /// </remarks>
    public sealed class VideoOSTextBlockH2 : VideoOSTextBlockBase
    {
        internal static class VideoOSTextBlockH2Internals
        {
            /// <summary>
            /// Size and weight are constant; only brush and opacity depend on Appearance.
            /// </summary>
            public const double FontSize = 16;
            public static readonly FontWeight FontWeight = FontWeights.SemiBold;
            public static readonly FontFamily FontFamily = new FontFamily("Segoe UI");
            public static readonly FontStyle FontStyle = FontStyles.Normal;
            public static readonly FontStretch FontStretch = FontStretches.Normal;

            /// <summary>
            /// Chooses the foreground brush. Enabled state is decided separately within each
            /// appearance, so Primary with isEnabled false resolves the Primary disabled brush
            /// rather than a common disabled brush.
            /// </summary>
            public static IMultiValueConverter TextBrushConverter { get; } = new LambdaConverter3<DependencyObject, VideoOSTextBlockH2.Appearances, bool>(
                (self, appearance, isEnabled) =>
                {
                    string resourceKey;
                    switch (appearance)
                    {
                        case VideoOSTextBlockH2.Appearances.HighEmphasis:
                            resourceKey = isEnabled
                                              ? "VideoOSResourceKeysInternalVideoOSTextBlockH2HighEmphasisForegroundIdleBrush"
                                              : "VideoOSResourceKeysInternalVideoOSTextBlockH2HighEmphasisForegroundDisabledBrush";
                            break;
                        case VideoOSTextBlockH2.Appearances.LowEmphasis:
                            resourceKey = isEnabled
                                              ? "VideoOSResourceKeysInternalVideoOSTextBlockH2LowEmphasisForegroundIdleBrush"
                                              : "VideoOSResourceKeysInternalVideoOSTextBlockH2LowEmphasisForegroundDisabledBrush";
                            break;
                        case VideoOSTextBlockH2.Appearances.Primary:
                            resourceKey = isEnabled
                                              ? "VideoOSResourceKeysInternalVideoOSTextBlockH2PrimaryForegroundIdleBrush"
                                              : "VideoOSResourceKeysInternalVideoOSTextBlockH2PrimaryForegroundDisabledBrush";
                            break;
                        default:
                            // Reached only for an undefined value, such as an integer cast to
                            // Appearances in code, because the property does no validation.
                            throw new ArgumentOutOfRangeException("Appearance", appearance, null);
                    }

                    // Looked up through the control, so the brush is whichever resource with this
                    // key is reachable from it when the converter runs.
                    return self.FindResource(resourceKey);
                },
                "TextBrushConverter");

            public static IMultiValueConverter OpacityConverter { get; } = new LambdaConverter3<DependencyObject, VideoOSTextBlockH2.Appearances, bool>(
                (self, appearance, isEnabled) =>
                {
                    string resourceKey;
                    // The disabled check comes before the switch. Any disabled control gets the
                    // shared disabled opacity key, and an undefined appearance throws only while
                    // enabled.
                    if (!isEnabled)
                        resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityDisabled";
                    else
                        switch (appearance)
                        {
                            case VideoOSTextBlockH2.Appearances.HighEmphasis:
                                resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityHighEmphasis";
                                break;
                            case VideoOSTextBlockH2.Appearances.LowEmphasis:
                                resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityLowEmphasis";
                                break;
                            // Primary takes the plain enabled opacity; its emphasis is expressed
                            // by the Primary brush instead.
                            case VideoOSTextBlockH2.Appearances.Primary:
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
            Primary,
        }

        /// <summary>
        /// HighEmphasis is the default. There is no callback or validation, so any value of the
        /// enum type is stored as given.
        /// </summary>
        public static readonly DependencyProperty AppearanceProperty = DependencyProperty.Register(
            "Appearance",
            typeof(Appearances),
            typeof(VideoOSTextBlockH2),
            new PropertyMetadata(Appearances.HighEmphasis));

        static VideoOSTextBlockH2()
        {
            // Makes WPF use the default style keyed by this type rather than the base type's.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(VideoOSTextBlockH2),
                new FrameworkPropertyMetadata(typeof(VideoOSTextBlockH2)));

            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// Wrapper only. XAML and bindings set the dependency property directly, so logic added to
        /// this setter would be skipped.
        /// </summary>
        public Appearances Appearance
        {
            get { return (Appearances)GetValue(AppearanceProperty); }
            set { SetValue(AppearanceProperty, value); }
        }
    }
}
