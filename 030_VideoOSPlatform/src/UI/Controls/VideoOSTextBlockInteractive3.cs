/*
 * Defines the smallest sealed, themed interactive text block, whose foreground, opacity and
 * underline follow Appearance (default Primary), InteractiveState (default Idle) and whether the
 * element is enabled. Its static constructor makes this type its own default style key and
 * initializes the theming system before any instance exists. The nested internals class supplies
 * fixed font settings and three converters. The brush and opacity converters turn their inputs
 * into a resource key and look it up with FindResource on the element passed in, and the
 * decoration converter underlines only PrimaryUnderlined. Only the Primary group and Destructive
 * vary with state, and only while enabled.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using VideoOS.Platform.UI.Converters;
using VideoOS.Platform.UI.Extensions;

// ReSharper disable once CheckNamespace

namespace VideoOS.Platform.UI.Controls
{
    public sealed class VideoOSTextBlockInteractive3 : VideoOSTextBlockBase
    {
        #region Dependency properties

        /// <summary>
        /// Primary is the default. Since there is no callback or coercion, any Appearances value is
        /// stored; an undefined one makes the brush and opacity converters throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static readonly DependencyProperty AppearanceProperty = DependencyProperty.Register(
            "Appearance",
            typeof(Appearances),
            typeof(VideoOSTextBlockInteractive3),
            new PropertyMetadata(Appearances.Primary)
        );

        /// <summary>
        /// Idle is the default. The brush converter is the only converter here that takes this
        /// state, and it has no effect for emphasis appearances or when the element is disabled.
        /// </summary>
        public static readonly DependencyProperty InteractiveStateProperty = DependencyProperty.Register(
            "InteractiveState",
            typeof(InteractiveStates),
            typeof(VideoOSTextBlockInteractive3),
            new PropertyMetadata(InteractiveStates.Idle)
        );

        #endregion

        #region Enums

        /// <summary>
        /// Defines the different appearances of <see cref="VideoOSTextBlockInteractive3"/>.
        /// </summary>
        public enum Appearances
        {
            HighEmphasis,
            LowEmphasis,
            Primary,
            /// <summary>
            /// Shares every brush and opacity key with Primary; the underline from
            /// TextDecorationsConverter is what distinguishes it.
            /// </summary>
            PrimaryUnderlined,
            Destructive
        }

        /// <summary>
        /// Defines the different interactive states of <see cref="VideoOSTextBlockInteractive3"/>.
        /// </summary>
        public enum InteractiveStates
        {
            Idle,
            Hovered,
            Pressed
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Runs a single time per type before first use. Overriding DefaultStyleKey makes WPF
        /// resolve the style keyed by VideoOSTextBlockInteractive3 instead of the base class's
        /// style.
        /// </summary>
        static VideoOSTextBlockInteractive3()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockInteractive3), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockInteractive3)));
            ThemeManager.InitializeThemingSystem();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the <see cref="Appearances"/> applied to this <see cref="VideoOSTextBlockInteractive3"/>. 
        /// </summary>
        public Appearances Appearance
        {
            get => (Appearances) GetValue(AppearanceProperty);
            set => SetValue(AppearanceProperty, value);
        }

        /// <summary>
        /// Wrapper over InteractiveStateProperty. This class itself has no logic that sets the
        /// state to Hovered or Pressed.
        /// </summary>
        public InteractiveStates InteractiveState
        {
            get => (InteractiveStates) GetValue(InteractiveStateProperty);
            set => SetValue(InteractiveStateProperty, value);
        }

        #endregion

        internal static class VideoOSTextBlockInteractive3Internals
        {
            #region Fields

            /// <summary>
            /// Fixed font settings for all instances: 10 units, the same size as Body3 but SemiBold
            /// instead of Regular.
            /// </summary>
            public const double FontSize = 10;
            public static readonly FontWeight FontWeight = FontWeights.SemiBold;
            public static readonly FontFamily FontFamily = new FontFamily("Segoe UI");
            public static readonly FontStyle FontStyle = FontStyles.Normal;
            public static readonly FontStretch FontStretch = FontStretches.Normal;

            #endregion

            #region Properties

            /// <summary>
            /// Appearances and InteractiveStates here resolve to this class's nested enums. The
            /// result is one of twelve brush keys: two for each emphasis appearance and four for
            /// each of the Primary group and Destructive. For example, Primary, Idle and enabled
            /// gives the PrimaryIdleBrush key, and Primary with isEnabled false gives the
            /// PrimaryDisabledBrush key regardless of state.
            /// </summary>
            public static IMultiValueConverter TextBrushConverter { get; } = new LambdaConverter4<DependencyObject, Appearances, InteractiveStates, bool>((self, appearance, interactiveState, isEnabled) =>
            {
                string resourceKey;

                switch (appearance)
                {
                    // The emphasis appearances pick only between Idle and Disabled, so hover and
                    // press leave them unchanged.
                    case VideoOSTextBlockInteractive3.Appearances.HighEmphasis:
                        resourceKey = isEnabled ? "VideoOSResourceKeysInternalVideoOSTextBlockInteractive3HighEmphasisForegroundIdleBrush" : "VideoOSResourceKeysInternalVideoOSTextBlockInteractive3HighEmphasisForegroundDisabledBrush";
                        break;

                    case VideoOSTextBlockInteractive3.Appearances.LowEmphasis:
                        resourceKey = isEnabled ? "VideoOSResourceKeysInternalVideoOSTextBlockInteractive3LowEmphasisForegroundIdleBrush" : "VideoOSResourceKeysInternalVideoOSTextBlockInteractive3LowEmphasisForegroundDisabledBrush";
                        break;

                    case VideoOSTextBlockInteractive3.Appearances.Primary:
                    case VideoOSTextBlockInteractive3.Appearances.PrimaryUnderlined:
                        // Testing the enabled flag before the state means Disabled overrides
                        // Hovered or Pressed, and an undefined state is not rejected while
                        // disabled.
                        if (isEnabled == false)
                        {
                            resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractive3PrimaryForegroundDisabledBrush";
                        }
                        else
                        {
                            switch (interactiveState)
                            {
                                case VideoOSTextBlockInteractive3.InteractiveStates.Idle:
                                    resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractive3PrimaryForegroundIdleBrush";
                                    break;

                                case VideoOSTextBlockInteractive3.InteractiveStates.Hovered:
                                    resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractive3PrimaryForegroundHoveredBrush";
                                    break;

                                case VideoOSTextBlockInteractive3.InteractiveStates.Pressed:
                                    resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractive3PrimaryForegroundPressedBrush";
                                    break;

                                default:
                                    throw new ArgumentOutOfRangeException(nameof(interactiveState), interactiveState, null);
                            }
                        }

                        break;

                    // Same two-level choice as the Primary group, with the Destructive keys.
                    case VideoOSTextBlockInteractive3.Appearances.Destructive:
                        if (isEnabled == false)
                        {
                            resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractive3DestructiveForegroundDisabledBrush";
                        }
                        else
                        {
                            switch (interactiveState)
                            {
                                case VideoOSTextBlockInteractive3.InteractiveStates.Idle:
                                    resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractive3DestructiveForegroundIdleBrush";
                                    break;

                                case VideoOSTextBlockInteractive3.InteractiveStates.Hovered:
                                    resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractive3DestructiveForegroundHoveredBrush";
                                    break;

                                case VideoOSTextBlockInteractive3.InteractiveStates.Pressed:
                                    resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractive3DestructiveForegroundPressedBrush";
                                    break;

                                default:
                                    throw new ArgumentOutOfRangeException(nameof(interactiveState), interactiveState, null);
                            }
                        }

                        break;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(appearance), appearance, null);
                }

                // The brush returned is whatever resource the chosen key resolves to from self,
                // the first value.
                return self.FindResource(resourceKey);
            }, nameof(TextBrushConverter));

            /// <summary>
            /// Creates a fresh TextDecorationCollection each time, adding the standard underline
            /// only for PrimaryUnderlined. Every other value, including undefined ones, returns an
            /// empty collection instead of throwing.
            /// </summary>
            public static IValueConverter TextDecorationsConverter { get; } = new LambdaConverter1<VideoOSTextBlockInteractive3.Appearances>(appearance =>
            {
                var result = new TextDecorationCollection();

                if (appearance == VideoOSTextBlockInteractive3.Appearances.PrimaryUnderlined)
                {
                    result.Add(System.Windows.TextDecorations.Underline);
                }

                return result;
            }, nameof(TextDecorationsConverter));

            /// <summary>
            /// Ignores InteractiveState, so opacity stays fixed on hover and press. When disabled,
            /// every appearance maps to the shared Disabled key.
            /// </summary>
            public static IMultiValueConverter OpacityConverter { get; } = new LambdaConverter3<DependencyObject, VideoOSTextBlockInteractive3.Appearances, bool>((self, appearance, isEnabled) =>
            {
                string resourceKey;

                if (isEnabled == false)
                {
                    resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityDisabled";
                }
                else
                {
                    switch (appearance)
                    {
                        case VideoOSTextBlockInteractive3.Appearances.HighEmphasis:
                            resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityHighEmphasis";
                            break;

                        case VideoOSTextBlockInteractive3.Appearances.LowEmphasis:
                            resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityLowEmphasis";
                            break;

                        // The three coloured appearances share the plain Enabled opacity key, and
                        // only the emphasis appearances have their own keys.
                        case VideoOSTextBlockInteractive3.Appearances.Primary:
                        case VideoOSTextBlockInteractive3.Appearances.PrimaryUnderlined:
                        case VideoOSTextBlockInteractive3.Appearances.Destructive:
                            resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityEnabled";
                            break;

                        default:
                            throw new ArgumentOutOfRangeException(nameof(appearance), appearance, null);
                    }
                }

                return self.FindResource(resourceKey);
            }, nameof(OpacityConverter));

            #endregion
        }
    }
}
