/*
 * Defines the Body2 text style: an Appearance dependency property defaulting to HighEmphasis,
 * fixed font settings of 12 regular Segoe UI, and two multi-value converters. Both converters
 * receive the element, its Appearance and an enabled flag, choose a resource key string, and look
 * it up with FindResource from that element, so the result depends on the theme resources
 * reachable from where the text sits.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using VideoOS.Platform.UI.Converters;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Displays text as Body2.
    /// </summary>
    /// <remarks>
    /// This class is using some principles from
    /// https://microsoft.github.io/fluent-ui-winui3/controls-and-patterns/typography.html#type-ramp with
    /// some VideoOS defined deviations.
    /// </remarks>
    public sealed class VideoOSTextBlockBody2 : VideoOSTextBlockBase
    {
        static VideoOSTextBlockBody2()
        {
            // The default style is looked up under VideoOSTextBlockBody2 itself, so this type gets
            // its own theme style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockBody2), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockBody2)));

            ThemeManager.InitializeThemingSystem();
        }

        #region Appearance property

        /// <summary>
        /// Gets or sets the appearance
        /// </summary>
        public Appearances Appearance
        {
            get { return (Appearances)GetValue(AppearanceProperty); }
            // No validate callback is registered, so an undefined value such as (Appearances)3 is
            // accepted here and only fails once a converter throws ArgumentOutOfRangeException.
            set { SetValue(AppearanceProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Appearance"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AppearanceProperty =
            DependencyProperty.Register(
                nameof(Appearance),
                typeof(Appearances),
                typeof(VideoOSTextBlockBody2),
                new PropertyMetadata(Appearances.HighEmphasis));

        #endregion

        /// <summary>
        /// Internal details and implementation of <see cref="VideoOSTextBlockBody2" />
        /// </summary>
        internal static class VideoOSTextBlockBody2Internals
        {
            /// <summary>
            /// In WPF device-independent units of 1/96 inch; 12 is two less than Body1's 14.
            /// </summary>
            public const double FontSize = 12d;
            public static readonly FontWeight FontWeight = FontWeights.Regular;
            public static readonly FontFamily FontFamily = new FontFamily("Segoe UI");
            public static readonly FontStyle FontStyle = FontStyles.Normal;
            public static readonly FontStretch FontStretch = FontStretches.Normal;

            /// <summary>
            /// Six brush keys exist, an Idle and a Disabled one per appearance; for example
            /// Destructive with isEnabled true resolves the Body2 Destructive Idle brush key.
            /// </summary>
            public static IMultiValueConverter TextBrushConverter { get; } = new LambdaConverter3<DependencyObject, Appearances, bool>(
                (self, appearance, isEnabled) =>
                {
                    string key;
                    switch (appearance)
                    {
                        case Appearances.HighEmphasis:
                            key = isEnabled ?
                                "VideoOSResourceKeysInternalVideoOSTextBlockBody2HighEmphasisForegroundIdleBrush" :
                                "VideoOSResourceKeysInternalVideoOSTextBlockBody2HighEmphasisForegroundDisabledBrush";
                            break;
                        case Appearances.LowEmphasis:
                            key = isEnabled ?
                                "VideoOSResourceKeysInternalVideoOSTextBlockBody2LowEmphasisForegroundIdleBrush" :
                                "VideoOSResourceKeysInternalVideoOSTextBlockBody2LowEmphasisForegroundDisabledBrush";
                            break;
                        case Appearances.Destructive:
                            key = isEnabled ?
                                "VideoOSResourceKeysInternalVideoOSTextBlockBody2DestructiveForegroundIdleBrush" :
                                "VideoOSResourceKeysInternalVideoOSTextBlockBody2DestructiveForegroundDisabledBrush";
                            break;
                        default:
                            // Values outside the three named members throw rather than falling
                            // back to a default brush.
                            throw new ArgumentOutOfRangeException(nameof(Appearance), appearance, null);
                    }

                    // FindResource searches from the element upward to the application resources
                    // and throws if the key is missing, so the active theme must define every
                    // Body2 key above.
                    return self.FindResource(key);
                },
                nameof(TextBrushConverter));

            /// <summary>
            /// Opacity keys have no Body2 prefix and match the strings Body1 uses, so both styles
            /// share the same opacity resources.
            /// </summary>
            public static IMultiValueConverter OpacityConverter { get; } = new LambdaConverter3<DependencyObject, Appearances, bool>(
                (self, appearance, isEnabled) =>
                {
                    string key;

                    // The disabled check comes first, so all appearances share one disabled
                    // opacity key and an undefined appearance only throws while enabled.
                    if (!isEnabled)
                    {
                        key = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityDisabled";
                    }
                    else
                    {
                        switch (appearance)
                        {
                            case Appearances.HighEmphasis:
                                key = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityHighEmphasis";
                                break;
                            case Appearances.LowEmphasis:
                                key = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityLowEmphasis";
                                break;
                            case Appearances.Destructive:
                                // Destructive uses the general enabled opacity rather than a key
                                // of its own.
                                key = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityEnabled";
                                break;
                            default:
                                throw new ArgumentOutOfRangeException(nameof(appearance), appearance, null);
                        }
                    }

                    return self.FindResource(key);
                },
                nameof(OpacityConverter));
        }

        /// <summary>
        /// Appearances available for the VideoOSTextBlockBody2 class
        /// </summary>
        public enum Appearances
        {
            /// <summary>
            /// VideoOSTextBlockBody2 strong appearance
            /// </summary>
            HighEmphasis,

            /// <summary>
            /// VideoOSTextBlockBody2 weak appearance
            /// </summary>
            LowEmphasis,

            /// <summary>
            /// VideoOSTextBlockBody2 destructive appearance
            /// </summary>
            Destructive
        }
    }
}
