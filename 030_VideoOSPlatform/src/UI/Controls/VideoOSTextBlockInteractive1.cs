/*
 * Defines a sealed, themed text block whose foreground, opacity and underline follow two enum
 * properties, Appearance (default Primary) and InteractiveState (default Idle), plus whether the
 * element is enabled. The static constructor redirects the default style key to this type and
 * initializes the theming system before the first instance. The nested internals class keeps fixed
 * font settings and three converters. Two of them build a resource key and resolve it with
 * FindResource on the element they receive, and one builds the text decoration collection. Only
 * Primary, PrimaryUnderlined and Destructive react to InteractiveState, and only while enabled.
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
    public sealed class VideoOSTextBlockInteractive1 : VideoOSTextBlockBase
    {
        #region Dependency properties

        /// <summary>
        /// With the Primary default, an untouched instance uses the Primary brush keys and the
        /// shared Enabled opacity key. No callback or coercion is registered, so an undefined
        /// integer cast to Appearances is stored and only fails when a converter throws.
        /// </summary>
        public static readonly DependencyProperty AppearanceProperty = DependencyProperty.Register(
            "Appearance",
            typeof(Appearances),
            typeof(VideoOSTextBlockInteractive1),
            new PropertyMetadata(Appearances.Primary)
        );

        /// <summary>
        /// The default is Idle. Among the converters here only TextBrushConverter takes this state,
        /// and it ignores the state for HighEmphasis, LowEmphasis and whenever the element is
        /// disabled.
        /// </summary>
        public static readonly DependencyProperty InteractiveStateProperty = DependencyProperty.Register(
            "InteractiveState",
            typeof(InteractiveStates),
            typeof(VideoOSTextBlockInteractive1),
            new PropertyMetadata(InteractiveStates.Idle)
        );

        #endregion

        #region Enums

        /// <summary>
        /// Defines the different appearances of <see cref="VideoOSTextBlockInteractive1"/>.
        /// </summary>
        public enum Appearances
        {
            HighEmphasis,
            LowEmphasis,
            Primary,
            /// <summary>
            /// PrimaryUnderlined resolves exactly the same brush and opacity keys as Primary; the
            /// underline from TextDecorationsConverter is its only difference.
            /// </summary>
            PrimaryUnderlined,
            Destructive
        }

        /// <summary>
        /// Defines the different interactive states of <see cref="VideoOSTextBlockInteractive1"/>.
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
        /// Runs once per type before first use, so both the style key override and the theming call
        /// finish before any instance constructor runs. The override makes WPF apply the style
        /// keyed by this exact type instead of the base class's style.
        /// </summary>
        static VideoOSTextBlockInteractive1()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockInteractive1), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockInteractive1)));
            ThemeManager.InitializeThemingSystem();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the <see cref="Appearances"/> applied to this <see cref="VideoOSTextBlockInteractive1"/>. 
        /// </summary>
        public Appearances Appearance
        {
            get => (Appearances) GetValue(AppearanceProperty);
            set => SetValue(AppearanceProperty, value);
        }

        /// <summary>
        /// Wrapper over InteractiveStateProperty. Nothing in this class moves the value between
        /// Idle, Hovered and Pressed.
        /// </summary>
        public InteractiveStates InteractiveState
        {
            get => (InteractiveStates) GetValue(InteractiveStateProperty);
            set => SetValue(InteractiveStateProperty, value);
        }

        #endregion

        internal static class VideoOSTextBlockInteractive1Internals
        {
            #region Fields

            /// <summary>
            /// Fixed font settings for every instance: 14 units and SemiBold, the largest of the
            /// three interactive text blocks.
            /// </summary>
            public const double FontSize = 14;
            public static readonly FontWeight FontWeight = FontWeights.SemiBold;
            public static readonly FontFamily FontFamily = new FontFamily("Segoe UI");
            public static readonly FontStyle FontStyle = FontStyles.Normal;
            public static readonly FontStretch FontStretch = FontStretches.Normal;

            #endregion

            #region Properties

            /// <summary>
            /// Maps appearance, state and the enabled flag to one of twelve brush keys: two each
            /// for HighEmphasis and LowEmphasis, and four each for the Primary group and
            /// Destructive. For example, Destructive, Pressed and enabled gives the
            /// DestructivePressedBrush key, while the same inputs with isEnabled false give the
            /// DestructiveDisabledBrush key.
            /// </summary>
            public static IMultiValueConverter TextBrushConverter { get; } = new LambdaConverter4<DependencyObject, VideoOSTextBlockInteractive1.Appearances, VideoOSTextBlockInteractive1.InteractiveStates, bool>((self, appearance, interactiveState, isEnabled) =>
            {
                string resourceKey;

                switch (appearance)
                {
                    // The emphasis appearances have only Idle and Disabled brushes, so Hovered and
                    // Pressed look the same as Idle for them.
                    case VideoOSTextBlockInteractive1.Appearances.HighEmphasis:
                        resourceKey = isEnabled ? "VideoOSResourceKeysInternalVideoOSTextBlockInteractive1HighEmphasisForegroundIdleBrush" : "VideoOSResourceKeysInternalVideoOSTextBlockInteractive1HighEmphasisForegroundDisabledBrush";
                        break;

                    case VideoOSTextBlockInteractive1.Appearances.LowEmphasis:
                        resourceKey = isEnabled ? "VideoOSResourceKeysInternalVideoOSTextBlockInteractive1LowEmphasisForegroundIdleBrush" : "VideoOSResourceKeysInternalVideoOSTextBlockInteractive1LowEmphasisForegroundDisabledBrush";
                        break;

                    case VideoOSTextBlockInteractive1.Appearances.Primary:
                    case VideoOSTextBlockInteractive1.Appearances.PrimaryUnderlined:
                        // The enabled check comes before the state switch. A disabled element
                        // therefore gets the Disabled brush even while InteractiveState is Hovered
                        // or Pressed, and an undefined state value goes unchecked in that case.
                        if (isEnabled == false)
                        {
                            resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractive1PrimaryForegroundDisabledBrush";
                        }
                        else
                        {
                            switch (interactiveState)
                            {
                                case VideoOSTextBlockInteractive1.InteractiveStates.Idle:
                                    resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractive1PrimaryForegroundIdleBrush";
                                    break;

                                case VideoOSTextBlockInteractive1.InteractiveStates.Hovered:
                                    resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractive1PrimaryForegroundHoveredBrush";
                                    break;

                                case VideoOSTextBlockInteractive1.InteractiveStates.Pressed:
                                    resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractive1PrimaryForegroundPressedBrush";
                                    break;

                                default:
                                    throw new ArgumentOutOfRangeException(nameof(interactiveState), interactiveState, null);
                            }
                        }

                        break;

                    // Follows the same disabled-first, then-state structure as the Primary group,
                    // using the Destructive keys.
                    case VideoOSTextBlockInteractive1.Appearances.Destructive:
                        if (isEnabled == false)
                        {
                            resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractive1DestructiveForegroundDisabledBrush";
                        }
                        else
                        {
                            switch (interactiveState)
                            {
                                case VideoOSTextBlockInteractive1.InteractiveStates.Idle:
                                    resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractive1DestructiveForegroundIdleBrush";
                                    break;

                                case VideoOSTextBlockInteractive1.InteractiveStates.Hovered:
                                    resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractive1DestructiveForegroundHoveredBrush";
                                    break;

                                case VideoOSTextBlockInteractive1.InteractiveStates.Pressed:
                                    resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractive1DestructiveForegroundPressedBrush";
                                    break;

                                default:
                                    throw new ArgumentOutOfRangeException(nameof(interactiveState), interactiveState, null);
                            }
                        }

                        break;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(Appearance), appearance, null);
                }

                // The switch only yields a key; the brush is looked up from self, the element
                // passed as the first value.
                return self.FindResource(resourceKey);
            }, nameof(TextBrushConverter));

            /// <summary>
            /// Builds a new TextDecorationCollection on every call. It stays empty for every
            /// appearance except PrimaryUnderlined, which gets the standard underline. An empty
            /// collection rather than null means other appearances show no decoration, and an
            /// undefined appearance also yields an empty collection instead of throwing.
            /// </summary>
            public static IValueConverter TextDecorationsConverter { get; } = new LambdaConverter1<VideoOSTextBlockInteractive1.Appearances>(appearance =>
            {
                var result = new TextDecorationCollection();

                if (appearance == VideoOSTextBlockInteractive1.Appearances.PrimaryUnderlined)
                {
                    result.Add(System.Windows.TextDecorations.Underline);
                }

                return result;
            }, nameof(TextDecorationsConverter));

            /// <summary>
            /// Takes no interactive state, so opacity never changes on hover or press. A disabled
            /// element gets the shared Disabled key for every appearance; for example, Destructive
            /// with isEnabled false yields Disabled, not Enabled.
            /// </summary>
            public static IMultiValueConverter OpacityConverter { get; } = new LambdaConverter3<DependencyObject, VideoOSTextBlockInteractive1.Appearances, bool>((self, appearance, isEnabled) =>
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
                        case VideoOSTextBlockInteractive1.Appearances.HighEmphasis:
                            resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityHighEmphasis";
                            break;

                        case VideoOSTextBlockInteractive1.Appearances.LowEmphasis:
                            resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityLowEmphasis";
                            break;

                        // The three coloured appearances share the plain Enabled key, and only the
                        // emphasis appearances get their own opacity keys. These key strings are
                        // identical across Body3 and all the interactive text blocks.
                        case VideoOSTextBlockInteractive1.Appearances.Primary:
                        case VideoOSTextBlockInteractive1.Appearances.PrimaryUnderlined:
                        case VideoOSTextBlockInteractive1.Appearances.Destructive:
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
