/*
 * Defines the tertiary-emphasis buttons: an abstract base that holds a shared background-brush
 * converter, and three sealed size variants. Each variant registers its own default style key and
 * starts theming in a static constructor. Unlike the secondary family there is no destructive
 * flag. The converter maps forced-pressed, hover, pressed and enabled state to one of four
 * background brush keys and looks the brush up from the element's resources.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using VideoOS.Platform.UI.Converters;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Base class for tertiary buttons
    /// </summary>
    public abstract class VideoOSButtonTertiaryBase : VideoOSButtonBase
    {
        /// <summary>
        /// Internal, so new tertiary variants can only be declared inside this assembly.
        /// </summary>
        internal VideoOSButtonTertiaryBase()
        {
        }

        #region InternalMembers

        /// <summary>
        /// The converter is static and shared by all tertiary buttons, so its lambda works only on
        /// the values passed in.
        /// </summary>
        internal static class VideoOSButtonTertiaryBaseInternals
        {
            /// <summary>
            /// Precedence is disabled, then pressed (forced or real), then hovered, then idle. For
            /// example, enabled with forcePressedState true and the mouse elsewhere yields the
            /// pressed key.
            /// </summary>
            public static IMultiValueConverter BackgroundBrushConverter { get; } = new LambdaConverter5<DependencyObject, bool, bool, bool, bool>((self, forcePressedState, isMouseOver, isPressed, isEnabled) =>
            {
                string resource;
                if (!isEnabled)
                    resource = "VideoOSResourceKeysInternalVideoOSButtonTertiaryBackgroundDisabledBrush";
                else if (forcePressedState || isPressed)
                    resource = "VideoOSResourceKeysInternalVideoOSButtonTertiaryBackgroundPressedBrush";
                else if (isMouseOver)
                    resource = "VideoOSResourceKeysInternalVideoOSButtonTertiaryBackgroundHoveredBrush";
                else
                    resource = "VideoOSResourceKeysInternalVideoOSButtonTertiaryBackgroundIdleBrush";
                // Throws rather than returning null when the key cannot be resolved from self's
                // resource scope.
                return self.FindResource(resource);
            });
        }

        #endregion
    }

    /// <summary>
    /// Button with tertiary emphasis style and large size.
    /// </summary>
    public sealed class VideoOSButtonTertiaryLarge : VideoOSButtonTertiaryBase
    {
        /// <summary>
        /// Without this override the type would inherit its ancestor's default style key and never
        /// get its own large-size style.
        /// </summary>
        static VideoOSButtonTertiaryLarge()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonTertiaryLarge), new FrameworkPropertyMetadata(typeof(VideoOSButtonTertiaryLarge)));
            ThemeManager.InitializeThemingSystem();
        }
    }

    /// <summary>
    /// Button with tertiary emphasis style and medium size.
    /// </summary>
    public sealed class VideoOSButtonTertiaryMedium : VideoOSButtonTertiaryBase
    {
        /// <summary>
        /// Medium variant: identical setup, keyed to its own type.
        /// </summary>
        static VideoOSButtonTertiaryMedium()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonTertiaryMedium), new FrameworkPropertyMetadata(typeof(VideoOSButtonTertiaryMedium)));
            ThemeManager.InitializeThemingSystem();
        }
    }

    /// <summary>
    /// Button with tertiary emphasis style and small size.
    /// </summary>
    public sealed class VideoOSButtonTertiarySmall : VideoOSButtonTertiaryBase
    {
        /// <summary>
        /// Small variant: identical setup, keyed to its own type.
        /// </summary>
        static VideoOSButtonTertiarySmall()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonTertiarySmall), new FrameworkPropertyMetadata(typeof(VideoOSButtonTertiarySmall)));
            ThemeManager.InitializeThemingSystem();
        }
    }
}
