/*
 * Defines the secondary-emphasis button family: an abstract base that adds an IsDestructive flag
 * and a shared outline-brush converter, plus three sealed size variants. Each variant's static
 * constructor points the default style key at its own type and starts the theming system, so each
 * size gets its own style. The converter takes the element plus forced-pressed, destructive,
 * hover, pressed and enabled flags, in that order. It turns them into a resource key and resolves
 * the outline brush from the element's resources.
 */
using System.Windows;
using System.Windows.Data;
using VideoOS.Platform.UI.Converters;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Base class for secondary buttons
    /// </summary>
    public abstract class VideoOSButtonSecondaryBase : VideoOSButtonBase
    {
        /// <summary>
        /// The constructor is internal, so only this assembly (or a friend assembly) can derive new
        /// secondary variants from the public base.
        /// </summary>
        internal VideoOSButtonSecondaryBase()
        {
        }

        #region Dependency Property

        /// <summary>
        /// Gets or sets a value if the button has destructive purpose.
        /// </summary>
        public bool IsDestructive { get { return (bool)GetValue(IsDestructiveProperty); } set { SetValue(IsDestructiveProperty, value); } }

        /// <summary>
        /// Dependency Property for the IsDestructive.
        /// </summary>
        public static readonly DependencyProperty IsDestructiveProperty =
            DependencyProperty.Register("IsDestructive", typeof(bool), typeof(VideoOSButtonSecondaryBase), new PropertyMetadata(false));
        #endregion Dependency Property

        #region InternalMembers

        /// <summary>
        /// Holds a single static converter that every secondary button shares, so it must not keep
        /// any per-button state.
        /// </summary>
        internal static class VideoOSButtonSecondaryBaseInternals
        {
            /// <summary>
            /// The destructive flag only chooses the key family. Within each family the order is
            /// disabled, then pressed (forced or real), then hovered, then idle. Example: enabled,
            /// destructive, not pressed, mouse over gives the destructive hovered key.
            /// </summary>
            public static IMultiValueConverter OutlineBrushConverter { get; } = new LambdaConverter6<DependencyObject, bool, bool, bool, bool, bool>((self, forcePressedState, isDestructive, isMouseOver, isPressed, isEnabled) =>
            {
                string resource;
                if (isDestructive)
                {
                    // Disabled is checked first, so a disabled button shows the disabled outline
                    // even when forcePressedState or isMouseOver is true.
                    if (!isEnabled)
                        resource = "VideoOSResourceKeysInternalVideoOSButtonSecondaryDestructiveOutlineDisabledBrush";
                    else if (forcePressedState || isPressed)
                        resource = "VideoOSResourceKeysInternalVideoOSButtonSecondaryDestructiveOutlinePressedBrush";
                    else if (isMouseOver)
                        resource = "VideoOSResourceKeysInternalVideoOSButtonSecondaryDestructiveOutlineHoveredBrush";
                    else
                        resource = "VideoOSResourceKeysInternalVideoOSButtonSecondaryDestructiveOutlineIdleBrush";
                }
                else
                {
                    // The non-destructive branch keeps the same precedence, so the two families
                    // differ only in the keys they return.
                    if (!isEnabled)
                        resource = "VideoOSResourceKeysInternalVideoOSButtonSecondaryNondestructiveOutlineDisabledBrush";
                    else if (forcePressedState || isPressed)
                        resource = "VideoOSResourceKeysInternalVideoOSButtonSecondaryNondestructiveOutlinePressedBrush";
                    else if (isMouseOver)
                        resource = "VideoOSResourceKeysInternalVideoOSButtonSecondaryNondestructiveOutlineHoveredBrush";
                    else
                        resource = "VideoOSResourceKeysInternalVideoOSButtonSecondaryNondestructiveOutlineIdleBrush";
                }
                // FindResource searches up from self through its resource scope and throws if the
                // key is not found, so each key above must be reachable from the button.
                return self.FindResource(resource);
            });
        }

        #endregion
    }

    /// <summary>
    /// Button with secondary emphasis style and large size.
    /// </summary>
    public sealed class VideoOSButtonSecondaryLarge : VideoOSButtonSecondaryBase
    {
        /// <summary>
        /// Runs once, before the first large instance is used. The style key override makes WPF
        /// look up the style keyed by this exact type rather than the one inherited from the base
        /// class, and theming is initialised in the same step.
        /// </summary>
        static VideoOSButtonSecondaryLarge()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonSecondaryLarge), new FrameworkPropertyMetadata(typeof(VideoOSButtonSecondaryLarge)));
            ThemeManager.InitializeThemingSystem();
        }
    }

    /// <summary>
    /// Button with secondary emphasis style and medium size.
    /// </summary>
    public sealed class VideoOSButtonSecondaryMedium : VideoOSButtonSecondaryBase
    {
        /// <summary>
        /// Same pattern as the large variant; only the style key type differs, which selects the
        /// medium style.
        /// </summary>
        static VideoOSButtonSecondaryMedium()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonSecondaryMedium), new FrameworkPropertyMetadata(typeof(VideoOSButtonSecondaryMedium)));
            ThemeManager.InitializeThemingSystem();
        }
    }

    /// <summary>
    /// Button with secondary emphasis style and small size.
    /// </summary>
    public sealed class VideoOSButtonSecondarySmall : VideoOSButtonSecondaryBase
    {
        /// <summary>
        /// The small variant repeats the pattern with its own type as the style key.
        /// </summary>
        static VideoOSButtonSecondarySmall()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonSecondarySmall), new FrameworkPropertyMetadata(typeof(VideoOSButtonSecondarySmall)));
            ThemeManager.InitializeThemingSystem();
        }
    }
}
