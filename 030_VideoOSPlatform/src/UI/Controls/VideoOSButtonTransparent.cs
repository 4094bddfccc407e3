/*
 * Defines the transparent buttons: an abstract base carrying one shared background-brush
 * converter, and four sealed variants from extra small to large. Each variant's static constructor
 * overrides the default style key with its own type and initialises theming, so WPF picks a
 * separate style per size. The converter receives the element followed by forced-pressed, hover,
 * pressed and enabled flags. It reduces them to a disabled, pressed, hovered or idle key and
 * resolves that brush from the element's resources.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using VideoOS.Platform.UI.Converters;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Base class for transparent buttons
    /// </summary>
    public abstract class VideoOSButtonTransparentBase : VideoOSButtonBase
    {
        /// <summary>
        /// Internal constructor: outside assemblies can use the variants but cannot derive further
        /// transparent buttons.
        /// </summary>
        internal VideoOSButtonTransparentBase()
        {
        }

        #region InternalMembers

        /// <summary>
        /// Static holder so that templates can reference one converter instance instead of creating
        /// one per button.
        /// </summary>
        internal static class VideoOSButtonTransparentBaseInternals
        {
            /// <summary>
            /// The lambda parameter order must match the order of the bindings feeding it, because
            /// the values are taken by position.
            /// </summary>
            public static IMultiValueConverter BackgroundBrushConverter { get; } = new LambdaConverter5<DependencyObject, bool, bool, bool, bool>((self, forcePressedState, isMouseOver, isPressed, isEnabled) =>
            {
                string resource;
                // Enabled state is tested first, then a forced or real press, then hover. Example:
                // disabled and pressed at once still gives the disabled key.
                if (!isEnabled)
                    resource = "VideoOSResourceKeysInternalVideoOSButtonTransparentBackgroundDisabledBrush";
                else if (forcePressedState || isPressed)
                    resource = "VideoOSResourceKeysInternalVideoOSButtonTransparentBackgroundPressedBrush";
                else if (isMouseOver)
                    resource = "VideoOSResourceKeysInternalVideoOSButtonTransparentBackgroundHoveredBrush";
                else
                    resource = "VideoOSResourceKeysInternalVideoOSButtonTransparentBackgroundIdleBrush";
                // The resource is looked up on each conversion, so the brush follows whatever that
                // key resolves to from self at that moment.
                return self.FindResource(resource);
            });
        }

        #endregion
    }

    /// <summary>
    /// Transparent button with extra small size.
    /// </summary>
    public sealed class VideoOSButtonTransparentExtraSmall : VideoOSButtonTransparentBase
    {
        /// <summary>
        /// The extra small variant is the only size in this file beyond large, medium and small;
        /// like the others, it selects its style purely through the style key override.
        /// </summary>
        static VideoOSButtonTransparentExtraSmall()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonTransparentExtraSmall), new FrameworkPropertyMetadata(typeof(VideoOSButtonTransparentExtraSmall)));
            ThemeManager.InitializeThemingSystem();
        }
    }

    /// <summary>
    /// Transparent button with large size.
    /// </summary>
    public sealed class VideoOSButtonTransparentLarge : VideoOSButtonTransparentBase
    {
        /// <summary>
        /// Large variant: its style is keyed by this type.
        /// </summary>
        static VideoOSButtonTransparentLarge()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonTransparentLarge), new FrameworkPropertyMetadata(typeof(VideoOSButtonTransparentLarge)));
            ThemeManager.InitializeThemingSystem();
        }
    }

    /// <summary>
    /// Transparent button with medium size.
    /// </summary>
    public sealed class VideoOSButtonTransparentMedium : VideoOSButtonTransparentBase
    {
        /// <summary>
        /// Medium variant: its style is keyed by this type.
        /// </summary>
        static VideoOSButtonTransparentMedium()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonTransparentMedium), new FrameworkPropertyMetadata(typeof(VideoOSButtonTransparentMedium)));
            ThemeManager.InitializeThemingSystem();
        }
    }

    /// <summary>
    /// Transparent button with small size.
    /// </summary>
    public sealed class VideoOSButtonTransparentSmall : VideoOSButtonTransparentBase
    {
        /// <summary>
        /// Small variant: its style is keyed by this type.
        /// </summary>
        static VideoOSButtonTransparentSmall()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonTransparentSmall), new FrameworkPropertyMetadata(typeof(VideoOSButtonTransparentSmall)));
            ThemeManager.InitializeThemingSystem();
        }
    }
}
