/*
 * Provides the top-level header text block: size 18 SemiBold Segoe UI type with a single
 * HighEmphasis appearance. Only its opacity is computed here. The converter turns the control, its
 * appearance and its enabled flag into a resource key and resolves it with FindResource on the
 * control. The static constructor registers this type's default style key and starts theming once,
 * before any instance.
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
    /// Template: <a href="../../VideoOSTextBlockH1/Themes/Generic.xaml" />
    /// </remarks>
    public sealed class VideoOSTextBlockH1 : VideoOSTextBlockBase
    {
        internal static class VideoOSTextBlockH1Internals
        {
            public const double FontSize = 18;
            public static readonly FontWeight FontWeight = FontWeights.SemiBold;
            public static readonly FontFamily FontFamily = new FontFamily("Segoe UI");
            public static readonly FontStyle FontStyle = FontStyles.Normal;
            public static readonly FontStretch FontStretch = FontStretches.Normal;

            public static IMultiValueConverter OpacityConverter { get; } = new LambdaConverter3<DependencyObject, VideoOSTextBlockH1.Appearances, bool>(
                (self, appearance, isEnabled) =>
                {
                    string resourceKey;
                    // Disabled is tested first and selects the shared disabled opacity key. While
                    // enabled, HighEmphasis is the only valid value, and an undefined one cast
                    // from code throws.
                    if (!isEnabled)
                        resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityDisabled";
                    else
                        switch (appearance)
                        {
                            case VideoOSTextBlockH1.Appearances.HighEmphasis:
                                resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityHighEmphasis";
                                break;
                            default:
                                throw new ArgumentOutOfRangeException("appearance", appearance, null);
                        }

                    // Resolved through the control, so the result depends on the resources in
                    // scope for it at conversion time.
                    return self.FindResource(resourceKey);
                },
                "OpacityConverter");
        }

        public enum Appearances
        {
            HighEmphasis,
        }

        /// <summary>
        /// HighEmphasis is both the default and the only defined member, so an instance with the
        /// default always takes the converter's valid path.
        /// </summary>
        public static readonly DependencyProperty AppearanceProperty = DependencyProperty.Register(
            "Appearance",
            typeof(Appearances),
            typeof(VideoOSTextBlockH1),
            new PropertyMetadata(Appearances.HighEmphasis));

        static VideoOSTextBlockH1()
        {
            // WPF then looks for a default style keyed by this exact type rather than by the base
            // type.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(VideoOSTextBlockH1),
                new FrameworkPropertyMetadata(typeof(VideoOSTextBlockH1)));

            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// Only wraps the dependency property; setting it through a binding or XAML does not pass
        /// through this setter.
        /// </summary>
        public Appearances Appearance
        {
            get { return (Appearances)GetValue(AppearanceProperty); }
            set { SetValue(AppearanceProperty, value); }
        }
    }
}
