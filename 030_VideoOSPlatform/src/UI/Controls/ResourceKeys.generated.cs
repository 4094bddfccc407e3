/*
 * Numeric identifiers for shared theme resources: icon opacities, border and background colors and
 * brushes per interaction state, foreground and status colors, and shadow effect values. Color and
 * brush entries come in pairs with consecutive numbers, color first, so a state's brush is usually
 * its color plus one.
 */
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// This enum should be used instead of string literals when using
    /// Smart Client's VideoOSResourceKeys class
    /// </summary>
    public enum VideoOSResourceKeys
    {
        // 'Icons'
        IconOpacityEnabledHighEmphasis = 1,
        /// <summary>
        /// The icon opacity keys 1 to 3 are single values with no color or brush partner.
        /// </summary>
        IconOpacityEnabledLowEmphasis = 2,
        IconOpacityDisabled = 3,

        // Base background/foreground
        TransparentColor = 4,
        TransparentBrush = 5,
        BorderIdleColor = 6,
        BorderIdleBrush = 7,
        BorderHoverColor = 8,
        BorderHoverBrush = 9,
        BorderPressedColor = 10,
        BorderPressedBrush = 11,
        BorderDisabledColor = 12,
        /// <summary>
        /// This is the one break in the color-plus-one pattern: the brush is 55, while 13 belongs
        /// to BorderSelectedColor, so never derive a brush number from its color.
        /// </summary>
        BorderDisabledBrush = 55,
        BorderSelectedColor = 13,
        BorderSelectedBrush = 14,
        BorderHighlightColor = 15,
        BorderHighlightBrush = 16,
        BackgroundIdleColor = 17,
        BackgroundIdleBrush = 18,
        BackgroundIdleDownplayColor = 19,
        BackgroundIdleDownplayBrush = 20,
        BackgroundHoverColor = 21,
        BackgroundHoverBrush = 22,
        BackgroundPressedColor = 23,
        BackgroundPressedBrush = 24,
        BackgroundDisabledColor = 25,
        BackgroundDisabledBrush = 26,
        BackgroundSelectedColor = 27,
        BackgroundSelectedBrush = 28,
        BackgroundHighlightColor = 29,
        BackgroundHighlightBrush = 30,
        NonInteractiveForegroundHighEmphasisColor = 31,
        NonInteractiveForegroundHighEmphasisBrush = 32,
        NonInteractiveForegroundLowEmphasisColor = 33,
        NonInteractiveForegroundLowEmphasisBrush = 34,
        NonInteractiveForegroundDisabledColor = 35,
        NonInteractiveForegroundDisabledBrush = 36,

        // Base states - foreground
        InteractiveForegroundIdleColor = 37,
        InteractiveForegroundIdleBrush = 38,
        InteractiveForegroundHoverColor = 39,
        InteractiveForegroundHoverBrush = 40,
        InteractiveForegroundPressedColor = 41,
        InteractiveForegroundPressedBrush = 42,
        InteractiveForegroundDisabledColor = 43,
        InteractiveForegroundDisabledBrush = 44,

        // Base states - status
        StatusDestructiveColor = 45,
        StatusDestructiveBrush = 46,
        StatusWarningColor = 47,
        StatusWarningBrush = 48,
        StatusConfirmationColor = 49,
        StatusConfirmationBrush = 50,
        StatusInformationColor = 51,
        StatusInformationBrush = 52,

        // Effects
        DropShadowEffect = 53,
        /// <summary>
        /// Numbers 1 through 55 are all taken with no gaps, so a new key needs 56 or above; the
        /// values are explicit, so line order does not set them.
        /// </summary>
        DropShadowThickness = 54,
    }
}
