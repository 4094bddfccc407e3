/*
 * Holds the full set of solid-colour brushes for the VideoOS controls, one property per brush.
 * They are grouped by control and, within each group, by part and by interaction state. The
 * properties are auto-properties with protected setters, so only this class and a derived theme
 * can assign them. Being virtual, a theme may instead override a getter to compute its brush. A
 * property's name is the key its brush is stored under, so renaming one changes that key for every
 * control that looks the brush up.
 */
using System.Windows.Media;

namespace VideoOS.UI.Common.WPF.Themes
{
    /// <summary>
    /// The brushes of the VideoOS controls, one property each, added to a theme's resources under the
    /// property's name by <see cref="BrushResourceFactory"/>. A theme derives from this class and sets
    /// its colours; a brush it leaves unset is null.
    /// </summary>
    public class VideoOSBrushes
    {
        /// <summary>
        /// The shared focus-border and common foreground brushes come first. Some names end in
        /// Brush and some do not, and since each name is the resource key, each must be used
        /// exactly as written.
        /// </summary>
        public virtual SolidColorBrush VideoOSFocusBorderBrush { get; protected set; }

        public virtual SolidColorBrush VideoOSCommonForeground { get; protected set; }

        /// <summary>
        /// The text brushes below split plain text, empty-state text and label text.
        /// VideoOSTextButtonForegroundBrush is a separate property from the VideoOSButtonText group
        /// further down.
        /// </summary>
        public virtual SolidColorBrush VideoOSTextForegroundBrush { get; protected set; }

        public virtual SolidColorBrush VideoOSTextEmptyStateForegroundBrush { get; protected set; }

        public virtual SolidColorBrush VideoOSTextLabelForegroundBrush { get; protected set; }

        public virtual SolidColorBrush VideoOSTextButtonForegroundBrush { get; protected set; }

        /// <summary>
        /// Each button style below has twelve brushes in a fixed pattern: Foreground, then Border,
        /// then Background, each in the normal, Hover, Pressed and Disabled states, always in that
        /// order.
        /// </summary>
        public virtual SolidColorBrush VideoOSButtonPrimaryForeground { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonPrimaryForegroundHover { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonPrimaryForegroundPressed { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonPrimaryForegroundDisabled { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonPrimaryBorder { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonPrimaryBorderHover { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonPrimaryBorderPressed { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonPrimaryBorderDisabled { get; protected set; }

        /// <summary>
        /// Background of the primary button in its normal state. The three state variants after it
        /// are separate properties, each null until the theme sets it.
        /// </summary>
        public virtual SolidColorBrush VideoOSButtonPrimaryBackground { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonPrimaryBackgroundHover { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonPrimaryBackgroundPressed { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonPrimaryBackgroundDisabled { get; protected set; }

        /// <summary>
        /// The secondary button group follows the same twelve-brush pattern as the primary group. A
        /// state the theme leaves unset has a null brush here, not the primary brush.
        /// </summary>
        public virtual SolidColorBrush VideoOSButtonSecondaryForeground { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonSecondaryForegroundHover { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonSecondaryForegroundPressed { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonSecondaryForegroundDisabled { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonSecondaryBorder { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonSecondaryBorderHover { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonSecondaryBorderPressed { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonSecondaryBorderDisabled { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonSecondaryBackground { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonSecondaryBackgroundHover { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonSecondaryBackgroundPressed { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonSecondaryBackgroundDisabled { get; protected set; }

        /// <summary>
        /// The tertiary button group again has twelve brushes, in foreground, border, background
        /// order, with four states each.
        /// </summary>
        public virtual SolidColorBrush VideoOSButtonTertiaryForeground { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonTertiaryForegroundHover { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonTertiaryForegroundPressed { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonTertiaryForegroundDisabled { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonTertiaryBorder { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonTertiaryBorderHover { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonTertiaryBorderPressed { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonTertiaryBorderDisabled { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonTertiaryBackground { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonTertiaryBackgroundHover { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonTertiaryBackgroundPressed { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonTertiaryBackgroundDisabled { get; protected set; }

        /// <summary>
        /// The destructive variants start here. The primary destructive group repeats the
        /// twelve-brush pattern, and each brush is its own property, set apart from the plain
        /// primary brushes.
        /// </summary>
        public virtual SolidColorBrush VideoOSButtonPrimaryDestructiveForeground { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonPrimaryDestructiveForegroundHover { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonPrimaryDestructiveForegroundPressed { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonPrimaryDestructiveForegroundDisabled { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonPrimaryDestructiveBorder { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonPrimaryDestructiveBorderHover { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonPrimaryDestructiveBorderPressed { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonPrimaryDestructiveBorderDisabled { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonPrimaryDestructiveBackground { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonPrimaryDestructiveBackgroundHover { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonPrimaryDestructiveBackgroundPressed { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonPrimaryDestructiveBackgroundDisabled { get; protected set; }

        /// <summary>
        /// The secondary destructive group has twelve brushes in the same order. There is no
        /// tertiary destructive group.
        /// </summary>
        public virtual SolidColorBrush VideoOSButtonSecondaryDestructiveForeground { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonSecondaryDestructiveForegroundHover { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonSecondaryDestructiveForegroundPressed { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonSecondaryDestructiveForegroundDisabled { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonSecondaryDestructiveBorder { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonSecondaryDestructiveBorderHover { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonSecondaryDestructiveBorderPressed { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonSecondaryDestructiveBorderDisabled { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonSecondaryDestructiveBackground { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonSecondaryDestructiveBackgroundHover { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonSecondaryDestructiveBackgroundPressed { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonSecondaryDestructiveBackgroundDisabled { get; protected set; }

        /// <summary>
        /// Text buttons have only foreground brushes, four states each, with no border or
        /// background brush, for both the plain and the destructive variant.
        /// </summary>
        public virtual SolidColorBrush VideoOSButtonTextForeground { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonTextForegroundHover { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonTextForegroundPressed { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonTextForegroundDisabled { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonTextDestructiveForeground { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonTextDestructiveForegroundHover { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonTextDestructiveForegroundPressed { get; protected set; }

        public virtual SolidColorBrush VideoOSButtonTextDestructiveForegroundDisabled { get; protected set; }

        /// <summary>
        /// The radio button brushes pair each of four states (Enabled, Hover, Pressed, Disabled)
        /// with Inactive and Active, eight in all, listed state by state.
        /// </summary>
        public virtual SolidColorBrush VideoOSRadioButtonEnabledInactiveBrush { get; protected set; }

        public virtual SolidColorBrush VideoOSRadioButtonEnabledActiveBrush { get; protected set; }

        public virtual SolidColorBrush VideoOSRadioButtonHoverInactiveBrush { get; protected set; }

        public virtual SolidColorBrush VideoOSRadioButtonHoverActiveBrush { get; protected set; }

        public virtual SolidColorBrush VideoOSRadioButtonPressedInactiveBrush { get; protected set; }

        public virtual SolidColorBrush VideoOSRadioButtonPressedActiveBrush { get; protected set; }

        public virtual SolidColorBrush VideoOSRadioButtonDisabledInactiveBrush { get; protected set; }

        public virtual SolidColorBrush VideoOSRadioButtonDisabledActiveBrush { get; protected set; }

        /// <summary>
        /// Foreground for a disabled radio button. This class has no matching enabled radio-button
        /// foreground.
        /// </summary>
        public virtual SolidColorBrush VideoOSRadioButtonDisabledForeground { get; protected set; }

        /// <summary>
        /// The sub tab control foregrounds are normal, Hover, Pressed, Selected, Disabled and
        /// DisabledSelected. The last covers a tab that is both disabled and selected.
        /// </summary>
        public virtual SolidColorBrush VideoOSTabControlSubForegroundBrush { get; protected set; }

        public virtual SolidColorBrush VideoOSTabControlSubForegroundHoverBrush { get; protected set; }

        public virtual SolidColorBrush VideoOSTabControlSubForegroundPressedBrush { get; protected set; }

        public virtual SolidColorBrush VideoOSTabControlSubForegroundSelectedBrush { get; protected set; }

        public virtual SolidColorBrush VideoOSTabControlSubForegroundDisabledBrush { get; protected set; }

        public virtual SolidColorBrush VideoOSTabControlSubForegroundDisabledSelectedBrush { get; protected set; }

        /// <summary>
        /// The only sub tab control background brush, for the disabled content holder. There is no
        /// enabled counterpart here.
        /// </summary>
        public virtual SolidColorBrush VideoOSTabControlSubContentHolderBackgroundDisabledBrush { get; protected set; }
    }
}
