/*
 * Provides the empty-state text block: size 16 Light Segoe UI type with a single LowEmphasis
 * appearance. Only opacity is computed here. The one converter maps the control, its appearance
 * and its enabled flag to a resource key and resolves it through FindResource on the control. The
 * static constructor selects this type's default style and starts theming before the first
 * instance.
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
    /// Template: <a href="../../VideoOSTextBlockEmptyState/Themes/Generic.xaml" />
    /// </remarks>
    public sealed class VideoOSTextBlockEmptyState : VideoOSTextBlockBase
    {
        internal static class VideoOSTextBlockEmptyStateInternals
        {
            public const double FontSize = 16;
            public static readonly FontWeight FontWeight = FontWeights.Light;
            public static readonly FontFamily FontFamily = new FontFamily("Segoe UI");
            public static readonly FontStyle FontStyle = FontStyles.Normal;
            public static readonly FontStretch FontStretch = FontStretches.Normal;

            public static IMultiValueConverter OpacityConverter { get; } = new LambdaConverter3<DependencyObject, VideoOSTextBlockEmptyState.Appearances, bool>(
                (self, appearance, isEnabled) =>
                {
                    string resourceKey;
                    // A disabled control gets the shared disabled opacity key whatever its
                    // appearance. While enabled, LowEmphasis is the only accepted value, and
                    // anything else, such as (Appearances)1 cast from code, throws.
                    if (!isEnabled)
                        resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityDisabled";
                    else
                        switch (appearance)
                        {
                            case VideoOSTextBlockEmptyState.Appearances.LowEmphasis:
                                resourceKey = "VideoOSResourceKeysInternalVideoOSTextBlockOpacityLowEmphasis";
                                break;
                            default:
                                throw new ArgumentOutOfRangeException("appearance", appearance, null);
                        }

                    // The value comes from the resources reachable from the control when the
                    // converter runs, not from a fixed dictionary.
                    return self.FindResource(resourceKey);
                },
                "OpacityConverter");
        }

        public enum Appearances
        {
            LowEmphasis,
        }

        /// <summary>
        /// The default LowEmphasis is also the enum's only defined value, so an instance left
        /// untouched always reaches the converter's valid branch.
        /// </summary>
        public static readonly DependencyProperty AppearanceProperty = DependencyProperty.Register(
            "Appearance",
            typeof(Appearances),
            typeof(VideoOSTextBlockEmptyState),
            new PropertyMetadata(Appearances.LowEmphasis));

        static VideoOSTextBlockEmptyState()
        {
            // Directs the default style lookup to this type so its own template applies instead of
            // the base type's.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(VideoOSTextBlockEmptyState),
                new FrameworkPropertyMetadata(typeof(VideoOSTextBlockEmptyState)));

            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// Plain dependency property wrapper; bindings and XAML bypass this setter.
        /// </summary>
        public Appearances Appearance
        {
            get { return (Appearances)GetValue(AppearanceProperty); }
            set { SetValue(AppearanceProperty, value); }
        }
    }
}
