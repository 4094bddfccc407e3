/*
 * Provides the light theme's brush set by overriding the brush properties of VideoOSBrushes with
 * fixed colors. Hex strings go through the ToSolidColorBrush extension, and a few slots use WPF's
 * predefined Brushes. Every value is set by an auto-property initializer, so it is in place as
 * soon as an instance exists, even before the VideoOSBrushes constructor body runs. Code holding
 * the instance as VideoOSBrushes reads these values through the overrides. The setters are
 * protected, so only this class or a subclass can replace a brush after construction.
 */
using System.Windows.Media;
using VideoOS.UI.Common.WPF.Themes;
using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;

namespace VideoOS.Common.UIThemes.Themes.Light
{
    /// <summary>
    /// Holds no logic, only data. Each state of a control (normal, hover, pressed, disabled) has
    /// its own property, so changing one state's color means editing just that property. Many
    /// properties repeat the same hex literal, but each literal is parsed separately, so changing
    /// one string leaves the others as they are.
    /// </summary>
    public class PlatformLightBrushes : VideoOSBrushes
    {
        #region General

        /// <summary>
        /// The same literal is used for the hover states of primary, secondary and text buttons,
        /// for radio-button hover and for tab hover. Keeping the focus border in step with those
        /// hovers needs every copy edited together.
        /// </summary>
        public override SolidColorBrush VideoOSFocusBorderBrush { get; protected set; } = "#FF77B0D6".ToSolidColorBrush();

        /// <summary>
        /// Shares its literal with VideoOSTextForegroundBrush below. The two are separate
        /// properties, so they can be changed independently.
        /// </summary>
        public override SolidColorBrush VideoOSCommonForeground { get; protected set; } = "#FF313131".ToSolidColorBrush();

        public override SolidColorBrush VideoOSTextForegroundBrush { get; protected set; } = "#FF313131".ToSolidColorBrush();

        /// <summary>
        /// The empty-state and label text brushes use other literals from the general foreground,
        /// so each kind of text can be told apart from the others.
        /// </summary>
        public override SolidColorBrush VideoOSTextEmptyStateForegroundBrush { get; protected set; } = "#FF535353".ToSolidColorBrush();

        public override SolidColorBrush VideoOSTextLabelForegroundBrush { get; protected set; } = "#FF787878".ToSolidColorBrush();

        /// <summary>
        /// Matches VideoOSButtonTextForeground in the Text Buttons region but is a distinct
        /// override. Updating one does not update the other.
        /// </summary>
        public override SolidColorBrush VideoOSTextButtonForegroundBrush { get; protected set; } = "#FF3C9FE6".ToSolidColorBrush();

        #endregion //General


        #region Primary Buttons

        #region Foreground

        /// <summary>
        /// Brushes.White is a frozen, shared WPF instance. Code that tries to change its Color
        /// through this property gets an InvalidOperationException instead of a recolored button. A
        /// new brush must be assigned instead.
        /// </summary>
        public override SolidColorBrush VideoOSButtonPrimaryForeground { get; protected set; } = Brushes.White;

        public override SolidColorBrush VideoOSButtonPrimaryForegroundHover { get; protected set; } = Brushes.White;

        public override SolidColorBrush VideoOSButtonPrimaryForegroundPressed { get; protected set; } = Brushes.White;

        /// <summary>
        /// Unlike the three white states above, the disabled foreground uses a hex value of its
        /// own.
        /// </summary>
        public override SolidColorBrush VideoOSButtonPrimaryForegroundDisabled { get; protected set; } = "#FFEDF6FC".ToSolidColorBrush();

        #endregion //Foreground

        #region Border

        /// <summary>
        /// For every state, each primary border uses the same literal as the matching primary
        /// background below. Changing only one of the pair makes a visible outline appear around
        /// the fill.
        /// </summary>
        public override SolidColorBrush VideoOSButtonPrimaryBorder { get; protected set; } = "#FF3C9FE6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonPrimaryBorderHover { get; protected set; } = "#FF77B0D6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonPrimaryBorderPressed { get; protected set; } = "#FF307FB8".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonPrimaryBorderDisabled { get; protected set; } = "#FFB1CFE4".ToSolidColorBrush();

        #endregion //Border

        #region Background

        /// <summary>
        /// The enabled, hover and pressed literals here are the theme's main action colors. The
        /// same three strings appear again as foregrounds for secondary buttons, text buttons and
        /// radio buttons.
        /// </summary>
        public override SolidColorBrush VideoOSButtonPrimaryBackground { get; protected set; } = "#FF3C9FE6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonPrimaryBackgroundHover { get; protected set; } = "#FF77B0D6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonPrimaryBackgroundPressed { get; protected set; } = "#FF307FB8".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonPrimaryBackgroundDisabled { get; protected set; } = "#FFB1CFE4".ToSolidColorBrush();

        #endregion //Background

        #endregion //Primary Buttons


        #region Secondary Buttons

        #region Foreground

        /// <summary>
        /// Secondary foregrounds and borders match the primary backgrounds for enabled, hover and
        /// pressed. The disabled state is the exception: it uses its own lighter literal instead of
        /// the primary disabled value.
        /// </summary>
        public override SolidColorBrush VideoOSButtonSecondaryForeground { get; protected set; } = "#FF3C9FE6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryForegroundHover { get; protected set; } = "#FF77B0D6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryForegroundPressed { get; protected set; } = "#FF307FB8".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryForegroundDisabled { get; protected set; } = "#FFC5E3F8".ToSolidColorBrush();

        #endregion //Foreground

        #region Border

        public override SolidColorBrush VideoOSButtonSecondaryBorder { get; protected set; } = "#FF3C9FE6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryBorderHover { get; protected set; } = "#FF77B0D6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryBorderPressed { get; protected set; } = "#FF307FB8".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryBorderDisabled { get; protected set; } = "#FFC5E3F8".ToSolidColorBrush();

        #endregion //Border

        #region Background

        /// <summary>
        /// All four secondary backgrounds are Brushes.Transparent, so whatever sits behind the
        /// button shows through in every state. Only the foreground and border change as the state
        /// changes.
        /// </summary>
        public override SolidColorBrush VideoOSButtonSecondaryBackground { get; protected set; } = Brushes.Transparent;

        public override SolidColorBrush VideoOSButtonSecondaryBackgroundHover { get; protected set; } = Brushes.Transparent;

        public override SolidColorBrush VideoOSButtonSecondaryBackgroundPressed { get; protected set; } = Brushes.Transparent;

        public override SolidColorBrush VideoOSButtonSecondaryBackgroundDisabled { get; protected set; } = Brushes.Transparent;

        #endregion //Background

        #endregion  //Secondary Buttons


        #region Tertiary Buttons 

        #region Foreground

        /// <summary>
        /// Normal and pressed both use the frozen Brushes.Black instance. Only hover and disabled
        /// come from hex strings.
        /// </summary>
        public override SolidColorBrush VideoOSButtonTertiaryForeground { get; protected set; } = Brushes.Black;

        public override SolidColorBrush VideoOSButtonTertiaryForegroundHover { get; protected set; } = "#FF5E5E5E".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonTertiaryForegroundPressed { get; protected set; } = Brushes.Black;

        public override SolidColorBrush VideoOSButtonTertiaryForegroundDisabled { get; protected set; } = "#FFBBBBBB".ToSolidColorBrush();

        #endregion //Foreground

        #region Border

        /// <summary>
        /// Tertiary borders pair up: normal and pressed share one literal, and hover and disabled
        /// share another. Pressing a tertiary button therefore leaves its border unchanged from
        /// normal.
        /// </summary>
        public override SolidColorBrush VideoOSButtonTertiaryBorder { get; protected set; } = "#FF787878".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonTertiaryBorderHover { get; protected set; } = "#FFBBBBBB".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonTertiaryBorderPressed { get; protected set; } = "#FF787878".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonTertiaryBorderDisabled { get; protected set; } = "#FFBBBBBB".ToSolidColorBrush();

        #endregion //Border

        #region Background

        /// <summary>
        /// As with secondary buttons, every tertiary background state is transparent.
        /// </summary>
        public override SolidColorBrush VideoOSButtonTertiaryBackground { get; protected set; } = Brushes.Transparent;

        public override SolidColorBrush VideoOSButtonTertiaryBackgroundHover { get; protected set; } = Brushes.Transparent;

        public override SolidColorBrush VideoOSButtonTertiaryBackgroundPressed { get; protected set; } = Brushes.Transparent;

        public override SolidColorBrush VideoOSButtonTertiaryBackgroundDisabled { get; protected set; } = Brushes.Transparent;

        #endregion //Background

        #endregion //Os Tertiary Button


        #region Destructive Buttons

        #region Primary Destructive Buttons

        #region Foreground

        /// <summary>
        /// All four foregrounds are white, including disabled. This differs from the primary
        /// button, whose disabled foreground is a hex color. A disabled destructive button changes
        /// only its border and background.
        /// </summary>
        public override SolidColorBrush VideoOSButtonPrimaryDestructiveForeground { get; protected set; } = Brushes.White;

        public override SolidColorBrush VideoOSButtonPrimaryDestructiveForegroundHover { get; protected set; } = Brushes.White;

        public override SolidColorBrush VideoOSButtonPrimaryDestructiveForegroundPressed { get; protected set; } = Brushes.White;

        public override SolidColorBrush VideoOSButtonPrimaryDestructiveForegroundDisabled { get; protected set; } = Brushes.White;

        #endregion //Foreground

        #region Border

        /// <summary>
        /// Each destructive border equals the background of the same state below, so the outline
        /// blends into the fill just as it does for primary buttons.
        /// </summary>
        public override SolidColorBrush VideoOSButtonPrimaryDestructiveBorder { get; protected set; } = "#FFC83426".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonPrimaryDestructiveBorderHover { get; protected set; } = "#FFCE4C40".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonPrimaryDestructiveBorderPressed { get; protected set; } = "#FFA0291E".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonPrimaryDestructiveBorderDisabled { get; protected set; } = "#FFEBB2AD".ToSolidColorBrush();

        #endregion //Border

        #region Background

        public override SolidColorBrush VideoOSButtonPrimaryDestructiveBackground { get; protected set; } = "#FFC83426".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonPrimaryDestructiveBackgroundHover { get; protected set; } = "#FFCE4C40".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonPrimaryDestructiveBackgroundPressed { get; protected set; } = "#FFA0291E".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonPrimaryDestructiveBackgroundDisabled { get; protected set; } = "#FFEBB2AD".ToSolidColorBrush();

        #endregion //Background

        #endregion //Primary Destructive Buttons

        #region Secondary Destructive Buttons

        #region Foreground

        /// <summary>
        /// For each state, the foreground and border share one literal. The same four strings are
        /// repeated for the destructive text-button foregrounds.
        /// </summary>
        public override SolidColorBrush VideoOSButtonSecondaryDestructiveForeground { get; protected set; } = "#FFFF311B".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryDestructiveForegroundHover { get; protected set; } = "#FFFF4A36".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryDestructiveForegroundPressed { get; protected set; } = "#FFCC2715".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryDestructiveForegroundDisabled { get; protected set; } = "#FFFFB1A9".ToSolidColorBrush();

        #endregion //Foreground

        #region Border

        public override SolidColorBrush VideoOSButtonSecondaryDestructiveBorder { get; protected set; } = "#FFFF311B".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryDestructiveBorderHover { get; protected set; } = "#FFFF4A36".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryDestructiveBorderPressed { get; protected set; } = "#FFCC2715".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonSecondaryDestructiveBorderDisabled { get; protected set; } = "#FFFFB1A9".ToSolidColorBrush();

        #endregion //Border

        #region Background

        /// <summary>
        /// These backgrounds are white, not transparent as for the non-destructive secondary and
        /// tertiary buttons, so these buttons do not take the color of what lies behind them.
        /// </summary>
        public override SolidColorBrush VideoOSButtonSecondaryDestructiveBackground { get; protected set; } = Brushes.White;

        public override SolidColorBrush VideoOSButtonSecondaryDestructiveBackgroundHover { get; protected set; } = Brushes.White;

        public override SolidColorBrush VideoOSButtonSecondaryDestructiveBackgroundPressed { get; protected set; } = Brushes.White;

        public override SolidColorBrush VideoOSButtonSecondaryDestructiveBackgroundDisabled { get; protected set; }  = Brushes.White;

        #endregion //Background

        #endregion //Secondary Destructive Buttons

        #endregion  //Destructive Buttons


        #region Text Buttons

        #region Foreground

        /// <summary>
        /// Enabled, hover and pressed match the secondary-button foregrounds. Disabled uses its own
        /// literal, different from both the secondary and the primary disabled values.
        /// </summary>
        public override SolidColorBrush VideoOSButtonTextForeground { get; protected set; } = "#FF3C9FE6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonTextForegroundHover { get; protected set; } = "#FF77B0D6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonTextForegroundPressed { get; protected set; } = "#FF307FB8".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonTextForegroundDisabled { get; protected set; } = "#FFB9DDF6".ToSolidColorBrush();

        #endregion //Foreground

        #region Destructive Text Buttons
        #region Foreground

        /// <summary>
        /// Same four literals as the secondary destructive foregrounds, one for each state.
        /// </summary>
        public override SolidColorBrush VideoOSButtonTextDestructiveForeground { get; protected set; } = "#FFFF311B".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonTextDestructiveForegroundHover { get; protected set; } = "#FFFF4A36".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonTextDestructiveForegroundPressed { get; protected set; } = "#FFCC2715".ToSolidColorBrush();

        public override SolidColorBrush VideoOSButtonTextDestructiveForegroundDisabled { get; protected set; } = "#FFFFB1A9".ToSolidColorBrush();

        #endregion //Foreground

        #endregion //Destructive Text Buttons

        #endregion  //Os Text Button


        #region RadioButtons

        /// <summary>
        /// Active and inactive differ only when enabled and when disabled. For hover and pressed,
        /// both properties share one literal each, so hovering or pressing looks the same whether
        /// or not the item is selected.
        /// </summary>
        public override SolidColorBrush VideoOSRadioButtonEnabledInactiveBrush { get; protected set; } = "#FF787878".ToSolidColorBrush();

        public override SolidColorBrush VideoOSRadioButtonEnabledActiveBrush { get; protected set; } = "#FF3C9FE6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSRadioButtonHoverInactiveBrush { get; protected set; } = "#FF77B0D6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSRadioButtonHoverActiveBrush { get; protected set; } = "#FF77B0D6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSRadioButtonPressedInactiveBrush { get; protected set; } = "#FF307FB8".ToSolidColorBrush();

        public override SolidColorBrush VideoOSRadioButtonPressedActiveBrush { get; protected set; } = "#FF307FB8".ToSolidColorBrush();

        public override SolidColorBrush VideoOSRadioButtonDisabledInactiveBrush { get; protected set; } = "#FFBBBBBB".ToSolidColorBrush();

        public override SolidColorBrush VideoOSRadioButtonDisabledActiveBrush { get; protected set; } = "#FFB1CFE4".ToSolidColorBrush();

        /// <summary>
        /// Shares its literal with VideoOSRadioButtonDisabledInactiveBrush, but it is set
        /// separately from it.
        /// </summary>
        public override SolidColorBrush VideoOSRadioButtonDisabledForeground { get; protected set; } = "#FFBBBBBB".ToSolidColorBrush();

        #endregion //Radio Buttons

        #region Tab Controls

        /// <summary>
        /// The enabled sub-tab foreground comes from a hex string, not Brushes.Black. It therefore
        /// goes through the extension method like the other literals rather than using the frozen
        /// shared instance.
        /// </summary>
        public override SolidColorBrush VideoOSTabControlSubForegroundBrush { get; protected set; } = "#FF000000".ToSolidColorBrush();

        public override SolidColorBrush VideoOSTabControlSubForegroundHoverBrush { get; protected set; } = "#FF77B0D6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSTabControlSubForegroundPressedBrush { get; protected set; } = "#FF307FB8".ToSolidColorBrush();

        /// <summary>
        /// The selected state uses the same literal as the enabled primary background, and hover
        /// and pressed follow the primary hover and pressed values.
        /// </summary>
        public override SolidColorBrush VideoOSTabControlSubForegroundSelectedBrush { get; protected set; } = "#FF3C9FE6".ToSolidColorBrush();

        public override SolidColorBrush VideoOSTabControlSubForegroundDisabledBrush { get; protected set; } = "#FFBBBBBB".ToSolidColorBrush();

        /// <summary>
        /// Reuses the disabled literal of the secondary-button foreground, so disabled selected
        /// tabs and disabled secondary buttons stay the same color only while both copies match.
        /// </summary>
        public override SolidColorBrush VideoOSTabControlSubForegroundDisabledSelectedBrush { get; protected set; } = "#FFC5E3F8".ToSolidColorBrush();

        /// <summary>
        /// The only background brush in the tab region. The enabled content-holder background is
        /// not overridden in this class.
        /// </summary>
        public override SolidColorBrush VideoOSTabControlSubContentHolderBackgroundDisabledBrush { get; protected set; } = "#FFEDEDED".ToSolidColorBrush();

        #endregion //Tab Controls
    }
}
