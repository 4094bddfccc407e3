/*
 * Provides the smallest body text block, with size 12 Regular Segoe UI type whose foreground and
 * opacity depend on the Appearance property and on whether the control is enabled. Two converters
 * in the nested class each take the control, the appearance and the enabled flag. They choose a
 * resource key from these and return what FindResource on the control yields for it. The static
 * constructor points WPF at this type's own default style and starts theming once, before the
 * first instance.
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
    /// Template: <a href="../../VideoOSTextBlockBodySmall/Themes/Generic.xaml" />
    /// </remarks>
    public sealed class VideoOSTextBlockBodySmall : VideoOSTextBlockBase
    {
        internal static class VideoOSTextBlockBodySmallInternals
        {
            /// <summary>
            /// These font values are constant for every appearance; only the brush and opacity
            /// vary.
            /// </summary>
            public const double FontSize = 12;
            public static readonly FontWeight FontWeight = FontWeights.Regular;
            public static readonly FontFamily FontFamily = new FontFamily("Segoe UI");
            public static readonly FontStyle FontStyle = FontStyles.Normal;
            public static readonly FontStretch FontStretch = FontStretches.Normal;

            /// <summary>
            /// Selects the foreground brush key. Enabled and disabled are decided inside each
            /// appearance, so a disabled LowEmphasis control gets the LowEmphasis disabled brush,
            /// not a common disabled one.
            /// </summary>
            public static IMultiValueConverter TextBrushConverter { get; } = new LambdaConverter3<DependencyObject, VideoOSTextBlockBodySmall.Appearances, bool>(
                (self, appearance, isEnabled) =>
                {
                    string resourceKey;
                    switch (appearance)
                    {
                        case VideoOSTextBlockBodySmall.Appearances.HighEmphasis:
                            resourceKey = isEnabled
                                              ? "VideoOSResourceKeysInternalVideoOSTextBlockBodySmallHighEmphasisForegroundIdleBrush"
                                              : "VideoOSResourceKeysInternalVideoOSTextBlockBodySmallHighEmphasisForegroundDisabledBrush";
                            break;
                        case VideoOSTextBlockBodySmall.Appearances.LowEmphasis:
                            resourceKey = isEnabled
                                              ? "VideoOSResourceKeysInternalVideoOSTextBlockBodySmallLowEmphasisForegroundIdleBrush"
                                              : "VideoOSResourceKeysInternalVideoOSTextBlockBodySmallLowEmphasisForegroundDisabledBrush";
                            break;
                        case VideoOSTextBlockBodySmall.Appearances.Destructive:
                            resourceKey = isEnabled
                                              ? "VideoOSResourceKeysInternalVideoOSTextBlockBodySmallDestructiveForegroundIdleBrush"
                                              : "VideoOSResourceKeysInternalVideoOSTextBlockBodySmallDestructiveForegroundDisabledBrush";
                            break;
                        default:
                            // Thrown only for a value outside the three defined members, such as
                            // one cast from an integer in code.
                            throw new ArgumentOutOfRangeException("Appearance", appearance, null);
                    }

                    // Resolved through the control itself, so the brush returned is whichever
                    // resource with this key is reachable from it at conversion time.
                    return self.FindResource(resourceKey);
                },
                "TextBrushConverter");

            /// <summary>
            /// Selects the opacity key. This converter has a separate rule order from the brush
            /// converter above.
            /// </summary>
            public static IMultiValueConverter OpacityConverter { get; } = new LambdaConverter3<DependencyObject, VideoOSTextBlockBodySmall.Appearances, bool>(
                (self, appearance, isEnabled) =>
                {
                    string resourceKey;
                    // The disabled branch wins over every appearance, so a disabled control never
                    // reaches the switch and never throws, even with an undefined appearance.
                    if (!isEnabled)
                        resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityDisabled";
                    else
                        switch (appearance)
                        {
                            case VideoOSTextBlockBodySmall.Appearances.HighEmphasis:
                                resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityHighEmphasis";
                                break;
                            case VideoOSTextBlockBodySmall.Appearances.LowEmphasis:
                                resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityLowEmphasis";
                                break;
                            // Destructive takes the ordinary enabled opacity, leaving its look to
                            // the destructive brush.
                            case VideoOSTextBlockBodySmall.Appearances.Destructive:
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
        /// HighEmphasis is the default. No callback or validation is attached, so undefined enum
        /// values are accepted here and fail later in the converters.
        /// </summary>
        public static readonly DependencyProperty AppearanceProperty = DependencyProperty.Register(
            "Appearance",
            typeof(Appearances),
            typeof(VideoOSTextBlockBodySmall),
            new PropertyMetadata(Appearances.HighEmphasis));

        static VideoOSTextBlockBodySmall()
        {
            // Without this override the control would use the default style keyed by its base type
            // rather than one keyed by this class.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(VideoOSTextBlockBodySmall),
                new FrameworkPropertyMetadata(typeof(VideoOSTextBlockBodySmall)));

            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// Only forwards to GetValue and SetValue. Bindings and XAML go straight to the dependency
        /// property, so code placed in this setter would not always run.
        /// </summary>
        public Appearances Appearance
        {
            get { return (Appearances)GetValue(AppearanceProperty); }
            set { SetValue(AppearanceProperty, value); }
        }
    }
}
