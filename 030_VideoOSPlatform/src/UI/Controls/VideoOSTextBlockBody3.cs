/*
 * Defines a sealed, themed text block whose look is chosen by a single Appearance value (default
 * HighEmphasis) together with whether the element is enabled. The static constructor points the
 * default style key at this type and initializes the theming system once, before any instance
 * exists. The nested internals class holds fixed font settings and two multi-value converters.
 * Each converter turns its inputs into a resource key string and resolves that key with
 * FindResource on the element it receives, so the actual brush and opacity values live in
 * resources rather than in this code.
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
    public sealed class VideoOSTextBlockBody3 : VideoOSTextBlockBase
    {
        #region Dependency properties

        /// <summary>
        /// The default is HighEmphasis, so an instance with no Appearance set resolves the
        /// HighEmphasis brush and opacity keys. No callback or coercion is registered, so an
        /// undefined integer cast to Appearances is stored as given and is rejected only when a
        /// converter reaches its default branch.
        /// </summary>
        public static readonly DependencyProperty AppearanceProperty = DependencyProperty.Register(
            "Appearance",
            typeof(Appearances),
            typeof(VideoOSTextBlockBody3),
            new PropertyMetadata(Appearances.HighEmphasis)
        );

        #endregion

        #region Enums

        /// <summary>
        /// Defines the different appearances of <see cref="VideoOSTextBlockBody3"/>.
        /// </summary>
        public enum Appearances
        {
            HighEmphasis,
            LowEmphasis,
            Destructive
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Runs once for the type before its first use. Overriding DefaultStyleKey makes WPF apply
        /// the style keyed by this exact type instead of the base class's style.
        /// </summary>
        static VideoOSTextBlockBody3()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockBody3), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockBody3)));
            ThemeManager.InitializeThemingSystem();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the <see cref="Appearances"/> applied to this <see cref="VideoOSTextBlockBody3"/>. 
        /// </summary>
        public Appearances Appearance
        {
            get => (Appearances) GetValue(AppearanceProperty);
            set => SetValue(AppearanceProperty, value);
        }

        #endregion

        internal static class VideoOSTextBlockBody3Internals
        {
            #region Fields

            /// <summary>
            /// Fixed font settings shared by every instance: 10 units and Regular weight, the only
            /// non-SemiBold weight among these text blocks.
            /// </summary>
            public const double FontSize = 10;
            public static readonly FontWeight FontWeight = FontWeights.Regular;
            public static readonly FontFamily FontFamily = new FontFamily("Segoe UI");
            public static readonly FontStyle FontStyle = FontStyles.Normal;
            public static readonly FontStretch FontStretch = FontStretches.Normal;

            #endregion

            #region Properties

            /// <summary>
            /// Picks one of six brush keys: the appearance selects the group and isEnabled selects
            /// Idle or Disabled. For example, LowEmphasis with isEnabled false gives the
            /// LowEmphasis DisabledBrush key. Any value outside the three named members throws
            /// ArgumentOutOfRangeException.
            /// </summary>
            public static IMultiValueConverter TextBrushConverter { get; } = new LambdaConverter3<DependencyObject, VideoOSTextBlockBody3.Appearances, bool>((self, appearance, isEnabled) =>
            {
                string resourceKey;

                switch (appearance)
                {
                    case VideoOSTextBlockBody3.Appearances.HighEmphasis:
                        resourceKey = isEnabled ? "VideoOSResourceKeysInternalVideoOSTextBlockBody3HighEmphasisForegroundIdleBrush" : "VideoOSResourceKeysInternalVideoOSTextBlockBody3HighEmphasisForegroundDisabledBrush";
                        break;

                    case VideoOSTextBlockBody3.Appearances.LowEmphasis:
                        resourceKey = isEnabled ? "VideoOSResourceKeysInternalVideoOSTextBlockBody3LowEmphasisForegroundIdleBrush" : "VideoOSResourceKeysInternalVideoOSTextBlockBody3LowEmphasisForegroundDisabledBrush";
                        break;

                    case VideoOSTextBlockBody3.Appearances.Destructive:
                        resourceKey = isEnabled ? "VideoOSResourceKeysInternalVideoOSTextBlockBody3DestructiveForegroundIdleBrush" : "VideoOSResourceKeysInternalVideoOSTextBlockBody3DestructiveForegroundDisabledBrush";
                        break;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(Appearance), appearance, null);
                }

                // The switch only produces a key; the brush itself comes from resources looked up
                // from self, the element passed as the first value.
                return self.FindResource(resourceKey);
            }, nameof(TextBrushConverter));

            /// <summary>
            /// Disabled wins over appearance: any appearance with isEnabled false gets the shared
            /// Disabled opacity key. When enabled, Destructive uses the plain Enabled key and each
            /// emphasis value has its own key. These opacity key strings carry no Body3 in their
            /// names and are the same ones the interactive text blocks use.
            /// </summary>
            public static IMultiValueConverter OpacityConverter { get; } = new LambdaConverter3<DependencyObject, VideoOSTextBlockBody3.Appearances, bool>((self, appearance, isEnabled) =>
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
                        case VideoOSTextBlockBody3.Appearances.HighEmphasis:
                            resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityHighEmphasis";
                            break;

                        case VideoOSTextBlockBody3.Appearances.LowEmphasis:
                            resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityLowEmphasis";
                            break;

                        case VideoOSTextBlockBody3.Appearances.Destructive:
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
