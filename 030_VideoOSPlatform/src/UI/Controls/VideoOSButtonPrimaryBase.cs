/*
 * Forms the shared base of the primary buttons and adds a destructive flag that switches the
 * button to a separate set of background colors. Once the template is applied, it forces the dark
 * theme onto the template's bullet decorator. A multi-value converter maps the destructive flag
 * plus the button state to a background brush resource key, which it resolves from the element the
 * binding passes in.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using VideoOS.Platform.Client;
using VideoOS.Platform.UI.Converters;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// This is the base class for all VideoOS primary buttons.
    /// </summary>
    public abstract class VideoOSButtonPrimaryBase : VideoOSButtonBase
    {
        /// <summary>
        /// DependencyProperty for <see cref="IsDestructive"/> property.
        /// </summary>
        public static readonly DependencyProperty IsDestructiveProperty =
            DependencyProperty.Register(nameof(IsDestructive), typeof(bool), typeof(VideoOSButtonPrimaryBase), new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets whether the button performs a destructive action, which changes its colors.
        /// </summary>
        public bool IsDestructive
        {
            get { return (bool)GetValue(IsDestructiveProperty); }
            set { SetValue(IsDestructiveProperty, value); }
        }

        /// <summary>
        /// The internal constructor means only types in this assembly can derive from this base.
        /// </summary>
        internal VideoOSButtonPrimaryBase()
        {
        }

        /// <summary>
        /// Applies the dark theme on the content of the button.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            BulletDecorator bulletDecorator = this.GetTemplateChild<BulletDecorator>("PART_BulletDecorator");
            // Only the decorator's subtree is switched to the dark theme, so the content uses dark
            // theme resources regardless of the surrounding theme.
            ThemeManager.Instance.ApplyThemeOnElement(bulletDecorator, ThemeType.Dark);
        }

        internal static class VideoOSButtonPrimaryBaseInternals
        {
            /// <summary>
            /// Values must be bound in the order element, forced-pressed, destructive, hovered,
            /// pressed, enabled. Every flag after the element is a bool, so a wrong order would map
            /// inputs to the wrong states without any type error.
            /// </summary>
            public static IMultiValueConverter BackgroundBrushConverter { get; } = new LambdaConverter6<DependencyObject, bool, bool, bool, bool, bool>(
                new Func<DependencyObject, bool, bool, bool, bool, bool, object>((self, forcePressedState, isDestructive, isMouseOver, isPressed, isEnabled) =>
                {
                    string resourceKey;
                    // The destructive flag picks the brush family first. Within either family,
                    // disabled wins over pressed, pressed over hovered, and hovered over idle.
                    if (isDestructive)
                    {
                        if (!isEnabled)
                        {
                            resourceKey = "VideoOSResourceKeysInternalVideoOSButtonPrimaryDestructiveBackgroundDisabledBrush";
                        }
                        else if (forcePressedState || isPressed)
                        {
                            resourceKey = "VideoOSResourceKeysInternalVideoOSButtonPrimaryDestructiveBackgroundPressedBrush";
                        }
                        else if (isMouseOver)
                        {
                            resourceKey = "VideoOSResourceKeysInternalVideoOSButtonPrimaryDestructiveBackgroundHoveredBrush";
                        }
                        else
                        {
                            resourceKey = "VideoOSResourceKeysInternalVideoOSButtonPrimaryDestructiveBackgroundIdleBrush";
                        }
                    }
                    else if (!isEnabled)
                    {
                        resourceKey = "VideoOSResourceKeysInternalVideoOSButtonPrimaryNondestructiveBackgroundDisabledBrush";
                    }
                    else if (forcePressedState || isPressed)
                    {
                        // For example, a nondestructive, enabled button with forcePressedState
                        // true and the mouse over it lands here, because pressed is checked before
                        // hovered.
                        resourceKey = "VideoOSResourceKeysInternalVideoOSButtonPrimaryNondestructiveBackgroundPressedBrush";
                    }
                    else if (isMouseOver)
                    {
                        resourceKey = "VideoOSResourceKeysInternalVideoOSButtonPrimaryNondestructiveBackgroundHoveredBrush";
                    }
                    else
                    {
                        resourceKey = "VideoOSResourceKeysInternalVideoOSButtonPrimaryNondestructiveBackgroundIdleBrush";
                    }
                    // FindResource searches this element, its ancestors and the application
                    // resources, and throws if the key is missing.
                    return self.FindResource(resourceKey);
                }), nameof(BackgroundBrushConverter));
        }
    }
}
