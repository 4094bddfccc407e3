/*
 * Defines an extra-small (10-unit) interactive text block whose look depends on the Appearance
 * value, the InteractiveState value and whether the control is enabled. The static constructor
 * sets the control's default style key and starts the theming system, once for the type. The
 * nested static class holds fixed font settings and three converters. Each converter maps these
 * inputs to a resource key and resolves that key through the element itself. TextBrushConverter
 * picks the foreground brush. OpacityConverter picks the opacity. TextDecorationsConverter adds an
 * underline only for PrimaryUnderlined.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using VideoOS.Platform.UI;
using VideoOS.Platform.UI.Converters;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A TextBlock with predefined styling for interactive text within <see cref="Window"/> and <see cref="UserControl"/> instances in the Smart Client.
    /// </summary>
    public sealed class VideoOSTextBlockInteractiveExtraSmall : VideoOSTextBlockBase
    {
        #region Enums

        /// <summary>
        /// Possible appearances of a <see cref="VideoOSTextBlockInteractiveExtraSmall"/> instance.
        /// </summary>
        public enum Appearances
        {
            /// <summary>
            /// HighEmphasis and LowEmphasis have only an enabled brush and a disabled brush, so
            /// InteractiveState has no effect on them. PrimaryUnderlined uses the same brushes as
            /// Primary and adds an underline.
            /// </summary>
            HighEmphasis,
            LowEmphasis,
            Primary,
            PrimaryUnderlined,
            Destructive
        }

        /// <summary>
        /// Possible invididual states that can be used to further style a <see cref="VideoOSTextBlockInteractiveExtraSmall"/> instance, when <see cref="VideoOSTextBlockInteractiveExtraSmall.Appearance"/> is <see cref="VideoOSTextBlockInteractiveExtraSmall.Appearances.Primary"/> or <see cref="VideoOSTextBlockInteractiveExtraSmall.Appearances.Destructive"/>.
        /// </summary>
        public enum InteractiveStates
        {
            /// <summary>
            /// Hovered and Pressed change the brush only for Primary, PrimaryUnderlined and
            /// Destructive, and only while the control is enabled.
            /// </summary>
            Idle,
            Hovered,
            Pressed
        }

        #endregion

        #region Properties

        #region Appearance

        /// <summary>
        /// The value is stored in a dependency property rather than a field, so styles and bindings
        /// can set or observe it.
        /// </summary>
        public Appearances Appearance
        {
            get => (Appearances)GetValue(AppearanceProperty);
            set => SetValue(AppearanceProperty, value);
        }

        /// <summary>
        /// If Appearance is never set, the control renders as Primary.
        /// </summary>
        public static readonly DependencyProperty AppearanceProperty = DependencyProperty.Register(nameof(Appearance), typeof(Appearances), typeof(VideoOSTextBlockInteractiveExtraSmall), new PropertyMetadata(Appearances.Primary));

        #endregion

        #region InteractiveState

        /// <summary>
        /// Within this class the value is read only by TextBrushConverter, and no code here changes
        /// it in response to mouse input.
        /// </summary>
        public InteractiveStates InteractiveState
        {
            get => (InteractiveStates)GetValue(InteractiveStateProperty);
            set => SetValue(InteractiveStateProperty, value);
        }

        /// <summary>
        /// The default is Idle, so a Primary control that is never updated shows its idle brush.
        /// </summary>
        public static readonly DependencyProperty InteractiveStateProperty = DependencyProperty.Register(nameof(InteractiveState), typeof(InteractiveStates), typeof(VideoOSTextBlockInteractiveExtraSmall), new PropertyMetadata(InteractiveStates.Idle));

        #endregion

        #endregion

        #region Construction

        /// <summary>
        /// Runs once for the type, before the first instance is created or any static member is
        /// used.
        /// </summary>
        static VideoOSTextBlockInteractiveExtraSmall()
        {
            // Overriding the style key with this type makes WPF look up a default style keyed by
            // this class instead of using the base class's style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockInteractiveExtraSmall), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockInteractiveExtraSmall)));

            // Because this call sits in the static constructor, the theming system is started
            // before any instance of this control exists.
            ThemeManager.InitializeThemingSystem();
        }

        #endregion

        /// <summary>
        /// Place Resource Dictionary Setter Values inside this static internal class
        /// to prevent pollution of the VideoOSTextBlockInteractiveExtraSmall.xaml file by
        /// XML noise introduced by Partial Classes.
        /// </summary>
        internal static class VideoOSTextBlockInteractiveExtraSmallInternals
        {
            /// <summary>
            /// Measured in WPF device-independent units (1/96 inch). The Medium variant uses 14.
            /// </summary>
            public const double FontSize = 10;

            public static readonly FontWeight FontWeight = FontWeights.SemiBold;

            /// <summary>
            /// A single FontFamily instance is created and shared by every control that uses this
            /// value.
            /// </summary>
            public static readonly FontFamily FontFamily = new FontFamily("Segoe UI");

            public static readonly FontStyle FontStyle = FontStyles.Normal;

            public static readonly FontStretch FontStretch = FontStretches.Normal;

            /// <summary>
            /// The type arguments fix the order of the four inputs the lambda receives: the
            /// element, its appearance, its interactive state and its enabled flag. For example,
            /// Destructive, Hovered and enabled resolve the DestructiveForegroundHoveredBrush key.
            /// </summary>
            public static IMultiValueConverter TextBrushConverter { get; } = new LambdaConverter4<DependencyObject, Appearances, InteractiveStates, bool>((self, appearance, interactiveState, isEnabled) =>
            {
                string foregroundKey;

                // The key is chosen in three steps. Appearance is checked first, then the enabled
                // flag, and then, for the stateful appearances, the interactive state.
                switch (appearance)
                {
                    // For this appearance and the next, the interactive state is ignored and only
                    // the enabled flag selects the key.
                    case Appearances.HighEmphasis:
                        foregroundKey = isEnabled ? "VideoOSResourceKeysInternalVideoOSTextBlockInteractiveExtraSmallHighEmphasisForegroundIdleBrush" : "VideoOSResourceKeysInternalVideoOSTextBlockInteractiveExtraSmallHighEmphasisForegroundDisabledBrush";
                        break;
                    case Appearances.LowEmphasis:
                        foregroundKey = isEnabled ? "VideoOSResourceKeysInternalVideoOSTextBlockInteractiveExtraSmallLowEmphasisForegroundIdleBrush" : "VideoOSResourceKeysInternalVideoOSTextBlockInteractiveExtraSmallLowEmphasisForegroundDisabledBrush";
                        break;
                    case Appearances.Primary:
                    case Appearances.PrimaryUnderlined:
                        // The disabled check comes before the state check. So Primary with Pressed
                        // state, while disabled, still resolves PrimaryForegroundDisabledBrush.
                        if (!isEnabled)
                        {
                            foregroundKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractiveExtraSmallPrimaryForegroundDisabledBrush";
                        }
                        else
                        {
                            switch (interactiveState)
                            {
                                case InteractiveStates.Idle:
                                    foregroundKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractiveExtraSmallPrimaryForegroundIdleBrush";
                                    break;
                                case InteractiveStates.Hovered:
                                    foregroundKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractiveExtraSmallPrimaryForegroundHoveredBrush";
                                    break;
                                case InteractiveStates.Pressed:
                                    foregroundKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractiveExtraSmallPrimaryForegroundPressedBrush";
                                    break;
                                default:
                                    // This branch is reached only by an InteractiveStates value
                                    // cast from an integer with no named member.
                                    throw new ArgumentOutOfRangeException(nameof(interactiveState), interactiveState, null);
                            }
                        }
                        break;
                    case Appearances.Destructive:
                        if (!isEnabled)
                        {
                            foregroundKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractiveExtraSmallDestructiveForegroundDisabledBrush";
                        }
                        else
                        {
                            switch (interactiveState)
                            {
                                case InteractiveStates.Idle:
                                    foregroundKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractiveExtraSmallDestructiveForegroundIdleBrush";
                                    break;
                                case InteractiveStates.Hovered:
                                    foregroundKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractiveExtraSmallDestructiveForegroundHoveredBrush";
                                    break;
                                case InteractiveStates.Pressed:
                                    foregroundKey = "VideoOSResourceKeysInternalVideoOSTextBlockInteractiveExtraSmallDestructiveForegroundPressedBrush";
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException(nameof(interactiveState), interactiveState, null);
                            }
                        }
                        break;
                    default:
                        // This branch catches an Appearances value with no named member, such as
                        // one cast from an out-of-range integer.
                        throw new ArgumentOutOfRangeException(nameof(appearance), appearance, null);
                }

                // The lookup starts at the element, so the brush that is found depends on where
                // the element sits, not only on the key.
                return self.FindResource(foregroundKey);
            }, nameof(TextBrushConverter));

            /// <summary>
            /// Returns a new collection on every call. Every appearance except PrimaryUnderlined
            /// gets an empty collection, which leaves the text without decorations.
            /// </summary>
            public static IValueConverter TextDecorationsConverter { get; } = new LambdaConverter1<Appearances>(appearance =>
            {
                var textDecorationCollection = new TextDecorationCollection();

                if (appearance == Appearances.PrimaryUnderlined)
                {
                    textDecorationCollection.Add(System.Windows.TextDecorations.Underline);
                }

                return textDecorationCollection;
            }, nameof(TextDecorationsConverter));

            /// <summary>
            /// The opacity depends on the appearance and the enabled flag only; the interactive
            /// state has no effect on it.
            /// </summary>
            public static IMultiValueConverter OpacityConverter { get; } = new LambdaConverter3<DependencyObject, Appearances, bool>((self, appearance, isEnabled) =>
            {
                string opacityKey;

                // A disabled control gets the shared disabled opacity whatever its appearance, so
                // this check must stay ahead of the switch.
                if (!isEnabled)
                {
                    opacityKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityDisabled";
                }
                else
                {
                    switch (appearance)
                    {
                        case Appearances.HighEmphasis:
                            opacityKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityHighEmphasis";
                            break;
                        case Appearances.LowEmphasis:
                            opacityKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityLowEmphasis";
                            break;
                        // These three appearances share one opacity key and differ only by the
                        // brush that TextBrushConverter chooses.
                        case Appearances.Primary:
                        case Appearances.PrimaryUnderlined:
                        case Appearances.Destructive:
                            opacityKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityEnabled";
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(appearance), appearance, null);
                    }
                }

                // The keys in this converter carry no size name, unlike the brush keys, so the
                // Medium variant resolves exactly the same opacity keys.
                return self.FindResource(opacityKey);
            }, nameof(OpacityConverter));
        }
    }
}
