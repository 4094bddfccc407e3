/*
 * Forms the shared base of the accent buttons. Once the template is applied, it forces the light
 * theme onto the template's bullet decorator. It also supplies a multi-value converter that turns
 * button state into a background brush resource, looked up from the element passed in.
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
    /// This is the base class for all VideoOS accent buttons.
    /// </summary>
    public abstract class VideoOSButtonAccentBase : VideoOSButtonBase
    {
        internal VideoOSButtonAccentBase()
        {
        }

        /// <summary>
        /// Applies the light theme on the content of the button.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            BulletDecorator bulletDecorator = this.GetTemplateChild<BulletDecorator>("PART_BulletDecorator");
            // Only the decorator's subtree is switched to the light theme, so the content keeps
            // light theme resources whatever theme surrounds the button.
            ThemeManager.Instance.ApplyThemeOnElement(bulletDecorator, ThemeType.Light);
        }

        internal static class VideoOSButtonAccentBaseInternals
        {
            /// <summary>
            /// Bound values must arrive in the order element, forced-pressed, hovered, pressed,
            /// enabled. Disabled wins over pressed, pressed over hovered, and hovered over idle.
            /// For example, an enabled, hovered, unpressed button gets the hovered key, while a
            /// disabled, hovered one gets the disabled key.
            /// </summary>
            public static IMultiValueConverter BackgroundBrushConverter { get; } = new LambdaConverter5<DependencyObject, bool, bool, bool, bool>(
                new Func<DependencyObject, bool, bool, bool, bool, object>((self, forcePressedState, isMouseOver, isPressed, isEnabled) =>
                {
                    string resourceKey;
                    if (!isEnabled)
                    {
                        resourceKey = "VideoOSResourceKeysInternalVideoOSButtonAccentBackgroundDisabledBrush";
                    }
                    else if (forcePressedState || isPressed)
                    {
                        resourceKey = "VideoOSResourceKeysInternalVideoOSButtonAccentBackgroundPressedBrush";
                    }
                    else if (isMouseOver)
                    {
                        resourceKey = "VideoOSResourceKeysInternalVideoOSButtonAccentBackgroundHoveredBrush";
                    }
                    else
                    {
                        resourceKey = "VideoOSResourceKeysInternalVideoOSButtonAccentBackgroundIdleBrush";
                    }
                    // FindResource searches this element, its ancestors and the application
                    // resources, and throws if the key is missing.
                    return self.FindResource(resourceKey);
                }), nameof(BackgroundBrushConverter));
        }
    }
}
