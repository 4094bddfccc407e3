/*
 * Supplies the dark theme's colours by overriding each brush property of VideoOSBrushes with a
 * fixed value assigned when an instance is created. Every colour is either fully opaque or
 * transparent. Buttons, radio buttons and tabs share one blue family for their normal, hover and
 * pressed states, and destructive actions share one red family. The setters are protected, so a
 * subclass can still replace a brush after construction.
 */
using System.Windows.Media;
using VideoOS.UI.Common.WPF.Themes;
using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;

namespace VideoOS.Common.UIThemes.Themes.Dark
{
    /// <summary>
    /// Dark theme: the light palette (<see cref="Light.PlatformLightBrushes"/>) with its greys inverted, its accent
    /// colours kept, its pale disabled tints darkened halfway to the dark background and its white backgrounds dark.
    /// </summary>
    public class PlatformDarkBrushes : VideoOSBrushes
    {
        /// <summary>
        /// The hover blue #FF77B0D6 reappears on every hover state below, so focus and hover look
        /// alike.
        /// </summary>
        public override SolidColorBrush VideoOSFocusBorderBrush { get; protected set; } = "#FF77B0D6".ToSolidColorBrush();

        /// <summary>
        /// Common and text foregrounds share #FFCECECE; empty-state and label text step down to
        /// #FFACACAC and #FF878787.
        /// </summary>
        public override SolidColorBrush VideoOSCommonForeground { get; protected set; } = "#FFCECECE".ToSolidColorBrush();

        public override SolidColorBrush VideoOSTextForegroundBrush { get; protected set; } = "#FFCECECE".ToSolidColorBrush();

        public override SolidColorBrush VideoOSTextEmptyStateForegroundBrush { get; protected set; } = "#FFACACAC".ToSolidColorBrush();

        /// <summary>
        /// The label grey #FF878787 also serves as the tertiary border and the inactive radio
        /// button.
        /// </summary>
        public override SolidColorBrush VideoOSTextLabelForegroundBrush { get; protected set; } = "#FF878787".ToSolidColorBrush();

        /// <summary>
        /// The base accent #FF3C9FE6 is reused for primary borders and fills, secondary and text
        /// button foregrounds, the active radio button and the selected sub-tab.
        /// </summary>
        public override SolidColorBrush VideoOSTextButtonForegroundBrush { get; protected set; } = "#FF3C9FE6".ToSolidColorBrush();

        /// <summary>
        /// Brushes.White is WPF's shared frozen brush, so the same instance serves every white
        /// entry here.
        /// </summary>
        public override SolidColorBrush VideoOSButtonPrimaryForeground { get; protected set; } = Brushes.White;

        public override SolidColorBrush VideoOSButtonPrimaryForegroundHover { get; protected set; } = Brushes.White;

        public override SolidColorBrush VideoOSButtonPrimaryForegroundPressed { get; protected set; } = Brushes.White;

        /// <summary>
        /// Disabled states use muted tints such as #FF8C9093 and #FF6E7D87 instead of the accent
        /// blue.
        /// </summary>
        public override SolidColorBrush VideoOSButtonPrimaryForegroundDisabled { get; protected set; } = "#FF8C9093".ToSolidColorBrush();

        /// <summary>
        /// The primary button's border and background carry the same colour in each state, so the
        /// button reads as one solid block.
        /// </summary>
        public override SolidColorBrush VideoOSButtonPrimaryBorder { get; protected set; } = "#FF3C9FE6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonPrimaryBorderHover { get; protected set; } = "#FF77B0D6".ToSolidColorBrush();

        /// <summary>
        /// Pressed uses #FF307FB8, shared by every pressed state in the blue family.
        /// </summary>
        public override SolidColorBrush VideoOSButtonPrimaryBorderPressed { get; protected set; } = "#FF307FB8".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonPrimaryBorderDisabled { get; protected set; } = "#FF6E7D87".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonPrimaryBackground { get; protected set; } = "#FF3C9FE6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonPrimaryBackgroundHover { get; protected set; } = "#FF77B0D6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonPrimaryBackgroundPressed { get; protected set; } = "#FF307FB8".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonPrimaryBackgroundDisabled { get; protected set; } = "#FF6E7D87".ToSolidColorBrush();

        /// <summary>
        /// The secondary foreground follows the same accent, hover and pressed blues as the primary
        /// fill, so both buttons change colour in step.
        /// </summary>
        public override SolidColorBrush VideoOSButtonSecondaryForeground { get; protected set; } = "#FF3C9FE6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryForegroundHover { get; protected set; } = "#FF77B0D6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryForegroundPressed { get; protected set; } = "#FF307FB8".ToSolidColorBrush();

        /// <summary>
        /// The disabled secondary foreground and border match at #FF788791, the same tint as a
        /// selected but disabled sub-tab.
        /// </summary>
        public override SolidColorBrush VideoOSButtonSecondaryForegroundDisabled { get; protected set; } = "#FF788791".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryBorder { get; protected set; } = "#FF3C9FE6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryBorderHover { get; protected set; } = "#FF77B0D6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryBorderPressed { get; protected set; } = "#FF307FB8".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryBorderDisabled { get; protected set; } = "#FF788791".ToSolidColorBrush();

        /// <summary>
        /// Secondary and tertiary buttons are transparent in every state, so only their foreground
        /// and border change with state.
        /// </summary>
        public override SolidColorBrush VideoOSButtonSecondaryBackground { get; protected set; } = Brushes.Transparent;

        public override SolidColorBrush VideoOSButtonSecondaryBackgroundHover { get; protected set; } = Brushes.Transparent;

        public override SolidColorBrush VideoOSButtonSecondaryBackgroundPressed { get; protected set; } = Brushes.Transparent;

        public override SolidColorBrush VideoOSButtonSecondaryBackgroundDisabled { get; protected set; } = Brushes.Transparent;

        public override SolidColorBrush VideoOSButtonTertiaryForeground { get; protected set; } = Brushes.White;

        /// <summary>
        /// Tertiary hover dims the white foreground to #FFA1A1A1, while pressed returns to white.
        /// </summary>
        public override SolidColorBrush VideoOSButtonTertiaryForegroundHover { get; protected set; } = "#FFA1A1A1".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonTertiaryForegroundPressed { get; protected set; } = Brushes.White;

        /// <summary>
        /// #FF444444 is the same grey as the disabled radio button and disabled sub-tab text.
        /// </summary>
        public override SolidColorBrush VideoOSButtonTertiaryForegroundDisabled { get; protected set; } = "#FF444444".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonTertiaryBorder { get; protected set; } = "#FF878787".ToSolidColorBrush();

        /// <summary>
        /// The tertiary border darkens to #FF444444 on hover and returns to #FF878787 when pressed;
        /// #FF444444 is also its disabled border.
        /// </summary>
        public override SolidColorBrush VideoOSButtonTertiaryBorderHover { get; protected set; } = "#FF444444".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonTertiaryBorderPressed { get; protected set; } = "#FF878787".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonTertiaryBorderDisabled { get; protected set; } = "#FF444444".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonTertiaryBackground { get; protected set; } = Brushes.Transparent;

        public override SolidColorBrush VideoOSButtonTertiaryBackgroundHover { get; protected set; } = Brushes.Transparent;

        public override SolidColorBrush VideoOSButtonTertiaryBackgroundPressed { get; protected set; } = Brushes.Transparent;

        public override SolidColorBrush VideoOSButtonTertiaryBackgroundDisabled { get; protected set; } = Brushes.Transparent;

        public override SolidColorBrush VideoOSButtonPrimaryDestructiveForeground { get; protected set; } = Brushes.White;

        public override SolidColorBrush VideoOSButtonPrimaryDestructiveForegroundHover { get; protected set; } = Brushes.White;

        public override SolidColorBrush VideoOSButtonPrimaryDestructiveForegroundPressed { get; protected set; } = Brushes.White;

        /// <summary>
        /// The primary destructive foreground stays white even when disabled; only its border and
        /// background change, to #FF8B6E6C.
        /// </summary>
        public override SolidColorBrush VideoOSButtonPrimaryDestructiveForegroundDisabled { get; protected set; } = Brushes.White;

        /// <summary>
        /// Primary destructive uses #FFC83426, with #FFCE4C40 on hover and #FFA0291E when pressed,
        /// and its border equals its background in each state.
        /// </summary>
        public override SolidColorBrush VideoOSButtonPrimaryDestructiveBorder { get; protected set; } = "#FFC83426".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonPrimaryDestructiveBorderHover { get; protected set; } = "#FFCE4C40".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonPrimaryDestructiveBorderPressed { get; protected set; } = "#FFA0291E".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonPrimaryDestructiveBorderDisabled { get; protected set; } = "#FF8B6E6C".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonPrimaryDestructiveBackground { get; protected set; } = "#FFC83426".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonPrimaryDestructiveBackgroundHover { get; protected set; } = "#FFCE4C40".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonPrimaryDestructiveBackgroundPressed { get; protected set; } = "#FFA0291E".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonPrimaryDestructiveBackgroundDisabled { get; protected set; } = "#FF8B6E6C".ToSolidColorBrush();

        /// <summary>
        /// Secondary and text destructive foregrounds share the brighter reds #FFFF311B, #FFFF4A36
        /// and #FFCC2715, with #FF956E6A when disabled.
        /// </summary>
        public override SolidColorBrush VideoOSButtonSecondaryDestructiveForeground { get; protected set; } = "#FFFF311B".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryDestructiveForegroundHover { get; protected set; } = "#FFFF4A36".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryDestructiveForegroundPressed { get; protected set; } = "#FFCC2715".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryDestructiveForegroundDisabled { get; protected set; } = "#FF956E6A".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryDestructiveBorder { get; protected set; } = "#FFFF311B".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryDestructiveBorderHover { get; protected set; } = "#FFFF4A36".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryDestructiveBorderPressed { get; protected set; } = "#FFCC2715".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryDestructiveBorderDisabled { get; protected set; } = "#FF956E6A".ToSolidColorBrush();

        /// <summary>
        /// Unlike the other secondary buttons, the destructive one has an opaque #FF2B2B2B
        /// background in all states.
        /// </summary>
        public override SolidColorBrush VideoOSButtonSecondaryDestructiveBackground { get; protected set; } = "#FF2B2B2B".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryDestructiveBackgroundHover { get; protected set; } = "#FF2B2B2B".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryDestructiveBackgroundPressed { get; protected set; } = "#FF2B2B2B".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryDestructiveBackgroundDisabled { get; protected set; } = "#FF2B2B2B".ToSolidColorBrush();

        /// <summary>
        /// Text buttons reuse the three blues of the secondary button foreground.
        /// </summary>
        public override SolidColorBrush VideoOSButtonTextForeground { get; protected set; } = "#FF3C9FE6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonTextForegroundHover { get; protected set; } = "#FF77B0D6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonTextForegroundPressed { get; protected set; } = "#FF307FB8".ToSolidColorBrush();

        /// <summary>
        /// The disabled text button foreground #FF728490 differs from the other disabled blue
        /// tints.
        /// </summary>
        public override SolidColorBrush VideoOSButtonTextForegroundDisabled { get; protected set; } = "#FF728490".ToSolidColorBrush();

        /// <summary>
        /// Text destructive buttons copy the secondary destructive foregrounds exactly, in all four
        /// states.
        /// </summary>
        public override SolidColorBrush VideoOSButtonTextDestructiveForeground { get; protected set; } = "#FFFF311B".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonTextDestructiveForegroundHover { get; protected set; } = "#FFFF4A36".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonTextDestructiveForegroundPressed { get; protected set; } = "#FFCC2715".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonTextDestructiveForegroundDisabled { get; protected set; } = "#FF956E6A".ToSolidColorBrush();

        /// <summary>
        /// The inactive radio button uses the label grey; its hover and pressed states use the same
        /// blue whether active or not.
        /// </summary>
        public override SolidColorBrush VideoOSRadioButtonEnabledInactiveBrush { get; protected set; } = "#FF878787".ToSolidColorBrush();

        public override SolidColorBrush VideoOSRadioButtonEnabledActiveBrush { get; protected set; } = "#FF3C9FE6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSRadioButtonHoverInactiveBrush { get; protected set; } = "#FF77B0D6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSRadioButtonHoverActiveBrush { get; protected set; } = "#FF77B0D6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSRadioButtonPressedInactiveBrush { get; protected set; } = "#FF307FB8".ToSolidColorBrush();

        public override SolidColorBrush VideoOSRadioButtonPressedActiveBrush { get; protected set; } = "#FF307FB8".ToSolidColorBrush();

        /// <summary>
        /// The disabled inactive radio button and the disabled foreground share #FF444444, while
        /// the disabled active one keeps the primary disabled tint #FF6E7D87.
        /// </summary>
        public override SolidColorBrush VideoOSRadioButtonDisabledInactiveBrush { get; protected set; } = "#FF444444".ToSolidColorBrush();

        public override SolidColorBrush VideoOSRadioButtonDisabledActiveBrush { get; protected set; } = "#FF6E7D87".ToSolidColorBrush();

        public override SolidColorBrush VideoOSRadioButtonDisabledForeground { get; protected set; } = "#FF444444".ToSolidColorBrush();

        /// <summary>
        /// Sub-tab text is pure white, brighter than the #FFCECECE of common foreground text.
        /// </summary>
        public override SolidColorBrush VideoOSTabControlSubForegroundBrush { get; protected set; } = "#FFFFFFFF".ToSolidColorBrush();

        public override SolidColorBrush VideoOSTabControlSubForegroundHoverBrush { get; protected set; } = "#FF77B0D6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSTabControlSubForegroundPressedBrush { get; protected set; } = "#FF307FB8".ToSolidColorBrush();

        /// <summary>
        /// The selected sub-tab uses the base accent, and its hover and pressed states follow the
        /// button blues.
        /// </summary>
        public override SolidColorBrush VideoOSTabControlSubForegroundSelectedBrush { get; protected set; } = "#FF3C9FE6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSTabControlSubForegroundDisabledBrush { get; protected set; } = "#FF444444".ToSolidColorBrush();

        /// <summary>
        /// A selected but disabled sub-tab keeps the bluish grey #FF788791, so it stays distinct
        /// from unselected disabled tabs at #FF444444.
        /// </summary>
        public override SolidColorBrush VideoOSTabControlSubForegroundDisabledSelectedBrush { get; protected set; } = "#FF788791".ToSolidColorBrush();

        /// <summary>
        /// #FF121212 is the darkest opaque colour in this palette.
        /// </summary>
        public override SolidColorBrush VideoOSTabControlSubContentHolderBackgroundDisabledBrush { get; protected set; } = "#FF121212".ToSolidColorBrush();
    }
}
