/*
 * Defines a sealed, themed text block, sized between the other interactive variants, whose
 * foreground, opacity and underline follow Appearance (default Primary), InteractiveState (default
 * Idle) and whether the element is enabled. The static constructor sets the default style key to
 * this type and initializes the theming system once, before any instance is built. The nested
 * internals class holds fixed font settings and three converters. The brush and opacity converters
 * compute a resource key and resolve it through FindResource on the element given to them, and the
 * decoration converter adds an underline only for PrimaryUnderlined. Interactive state changes the
 * brush only for the Primary group and Destructive, and only while enabled.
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
    public sealed class VideoOSTextBlockInteractive2 : VideoOSTextBlockBase
    {
        #region Dependency properties

        /// <summary>
        /// The default is Primary. No callback or coercion is registered, so an undefined integer
        /// cast to Appearances is accepted here and only throws later inside the brush or opacity
        /// converter.
        /// </summary>
        public static readonly DependencyProperty AppearanceProperty = DependencyProperty.Register(
            "Appearance",
            typeof(Appearances),
            typeof(VideoOSTextBlockInteractive2),
            new PropertyMetadata(Appearances.Primary)
        );

        /// <summary>
        /// The default is Idle. In this class only TextBrushConverter reads this state, and it
        /// ignores it for the emphasis appearances and for any disabled element.
        /// </summary>
        public static readonly DependencyProperty InteractiveStateProperty = DependencyProperty.Register(
            "InteractiveState",
            typeof(InteractiveStates),
            typeof(VideoOSTextBlockInteractive2),
            new PropertyMetadata(InteractiveStates.Idle)
        );

        #endregion

        #region Enums

        /// <summary>
        /// Defines the different appearances of <see cref="VideoOSTextBlockInteractive2"/>.
        /// </summary>
        public enum Appearances
        {
            HighEmphasis,
            LowEmphasis,
            Primary,
            /// <summary>
            /// Uses the same brush and opacity keys as Primary; TextDecorationsConverter adding an
            /// underline is the only thing that sets it apart.
            /// </summary>
            PrimaryUnderlined,
            Destructive
        }

        /// <summary>
        /// Defines the different interactive states of <see cref="VideoOSTextBlockInteractive2"/>.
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
        /// Executes once for this type before first use. The style key override makes WPF look for
        /// a style keyed by VideoOSTextBlockInteractive2 rather than by the base class.
        /// </summary>
        static VideoOSTextBlockInteractive2()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockInteractive2), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockInteractive2)));
            ThemeManager.InitializeThemingSystem();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the <see cref="Appearances"/> applied to this <see cref="VideoOSTextBlockInteractive2"/>. 
        /// </summary>
        public Appearances Appearance
        {
            get => (Appearances) GetValue(AppearanceProperty);
            set => SetValue(AppearanceProperty, value);
        }

        /// <summary>
        /// Wrapper over InteractiveStateProperty. This class contains no code that switches the
        /// value between Idle, Hovered and Pressed.
        /// </summary>
        public InteractiveStates InteractiveState
        {
            get => (InteractiveStates) GetValue(InteractiveStateProperty);
            set => SetValue(InteractiveStateProperty, value);
        }

        #endregion

        internal static class VideoOSTextBlockInteractive2Internals
        {
            #region Fields

            /// <summary>
            /// Fixed font settings shared by every instance: 12 units and SemiBold, between the
            /// sizes of Interactive1 and Interactive3.
            /// </summary>
            public const double FontSize = 12;
            public static readonly FontWeight FontWeight = FontWeights.SemiBold;
            public static readonly FontFamily FontFamily = new FontFamily("Segoe UI");
            public static readonly FontStyle FontStyle = FontStyles.Normal;
            public static readonly FontStretch FontStretch = FontStretches.Normal;

            #endregion

            #region Properties

            /// <summary>
            /// The unqualified Appearances and InteractiveStates here are this class's nested
            /// enums. The lambda chooses among twelve brush keys: Idle or Disabled for each
            /// emphasis appearance, and Disabled, Idle, Hovered or Pressed for the Primary group
            /// and for Destructive. For example, PrimaryUnderlined, Hovered and enabled gives the
            /// PrimaryHoveredBrush key.
            /// </summary>
            public static IMultiValueConverter TextBrushConverter { get; } = new LambdaConverter4<DependencyObject, Appearances, InteractiveStates, bool>((self, appearance, interactiveState, isEnabled) =>
            {
                string resourceKey;

                switch (appearance)
                {
                    // For HighEmphasis and LowEmphasis only the enabled flag matters; Hovered and
                    // Pressed resolve to the same Idle key.
                    case VideoOSTextBlockInteractive2.Appearances.HighEmphasis:
                        resourceKey = isEnabled ? "VideoOSResourceKeysInternalVideoOSTextBlockInteractive2HighEmphasisForegroundIdleBrush" : "VideoOSResourceKeysInternalVideoOSTextBlockInteractive2HighEmphasisForegroundDisabledBrush";
                        break;

                    case VideoOSTextBlockInteractive2.Appearances.LowEmphasis:
                        resourceKey = isEnabled ? "VideoOSResourceKeysInternalVideoOSTextBlockInteractive2LowEmphasisForegroundIdleBrush" : "VideoOSResourceKeysInternalVideoOSTextBlockInteractive2LowEmphasisForegroundDisabledBrush";
                        break;

                    case VideoOSTextBlockInteractive2.Appearances.Primary:
                    case VideoOSTextBlockInteractive2.Appearances.PrimaryUnderlined:
                        // Checking the enabled flag first means a disabled element always shows
                        // the Disabled brush, whatever state is set, and the state switch with its
                        // throwing default is skipped.
                        if (isEnabled == false)
                        {
                            resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractive2PrimaryForegroundDisabledBrush";
                        }
                        else
                        {
                            switch (interactiveState)
                            {
                                case VideoOSTextBlockInteractive2.InteractiveStates.Idle:
                                    resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractive2PrimaryForegroundIdleBrush";
                                    break;

                                case VideoOSTextBlockInteractive2.InteractiveStates.Hovered:
                                    resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractive2PrimaryForegroundHoveredBrush";
                                    break;

                                case VideoOSTextBlockInteractive2.InteractiveStates.Pressed:
                                    resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractive2PrimaryForegroundPressedBrush";
                                    break;

                                default:
                                    throw new ArgumentOutOfRangeException(nameof(interactiveState), interactiveState, null);
                            }
                        }

                        break;

                    // Mirrors the Primary group: disabled first, then one key per state, all using
                    // the Destructive names.
                    case VideoOSTextBlockInteractive2.Appearances.Destructive:
                        if (isEnabled == false)
                        {
                            resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractive2DestructiveForegroundDisabledBrush";
                        }
                        else
                        {
                            switch (interactiveState)
                            {
                                case VideoOSTextBlockInteractive2.InteractiveStates.Idle:
                                    resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractive2DestructiveForegroundIdleBrush";
                                    break;

                                case VideoOSTextBlockInteractive2.InteractiveStates.Hovered:
                                    resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractive2DestructiveForegroundHoveredBrush";
                                    break;

                                case VideoOSTextBlockInteractive2.InteractiveStates.Pressed:
                                    resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractive2DestructiveForegroundPressedBrush";
                                    break;

                                default:
                                    throw new ArgumentOutOfRangeException(nameof(interactiveState), interactiveState, null);
                            }
                        }

                        break;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(appearance), appearance, null);
                }

                // Produces the brush by looking up the chosen key from self, the element passed as
                // the first value.
                return self.FindResource(resourceKey);
            }, nameof(TextBrushConverter));

            /// <summary>
            /// Returns a new collection on every call: empty unless the appearance is
            /// PrimaryUnderlined, in which case it holds the standard underline. Values that are
            /// not PrimaryUnderlined, including undefined ones, yield an empty collection rather
            /// than an exception.
            /// </summary>
            public static IValueConverter TextDecorationsConverter { get; } = new LambdaConverter1<VideoOSTextBlockInteractive2.Appearances>(appearance =>
            {
                var result = new TextDecorationCollection();

                if (appearance == VideoOSTextBlockInteractive2.Appearances.PrimaryUnderlined)
                {
                    result.Add(System.Windows.TextDecorations.Underline);
                }

                return result;
            }, nameof(TextDecorationsConverter));

            /// <summary>
            /// Opacity depends on appearance and the enabled flag only, so hovering or pressing
            /// never changes it. With isEnabled false every appearance gets the shared Disabled
            /// key.
            /// </summary>
            public static IMultiValueConverter OpacityConverter { get; } = new LambdaConverter3<DependencyObject, VideoOSTextBlockInteractive2.Appearances, bool>((self, appearance, isEnabled) =>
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
                        case VideoOSTextBlockInteractive2.Appearances.HighEmphasis:
                            resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityHighEmphasis";
                            break;

                        case VideoOSTextBlockInteractive2.Appearances.LowEmphasis:
                            resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityLowEmphasis";
                            break;

                        // Primary, PrimaryUnderlined and Destructive all share the plain Enabled
                        // opacity key; the same key strings are used by every text block variant.
                        case VideoOSTextBlockInteractive2.Appearances.Primary:
                        case VideoOSTextBlockInteractive2.Appearances.PrimaryUnderlined:
                        case VideoOSTextBlockInteractive2.Appearances.Destructive:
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
