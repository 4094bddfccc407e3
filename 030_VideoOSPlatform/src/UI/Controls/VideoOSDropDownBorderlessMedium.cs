/*
 * Medium borderless drop-down. The static constructor points default style lookup at this exact
 * type and starts the theming system before any instance exists. The nested converters map the
 * drop-down's open, enabled, hover and mouse-button flags to the appearance and interactive state
 * of a medium interactive text block.
 */
using System.Windows;
using System.Windows.Data;
using VideoOS.Platform.UI.Converters;

namespace VideoOS.Platform.UI.Controls
{
    public sealed class VideoOSDropDownBorderlessMedium : VideoOSDropDownBorderlessBase
    {
        #region Constructors
        static VideoOSDropDownBorderlessMedium()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(VideoOSDropDownBorderlessMedium),
                new FrameworkPropertyMetadata(typeof(VideoOSDropDownBorderlessMedium)));

            ThemeManager.InitializeThemingSystem();
        }
        #endregion

        internal static class VideoOSDropDownBorderlessMediumInternals
        {
            #region Properties
            /// <summary>
            /// Primary when open, or when enabled and hovered. Because &amp;&amp; binds tighter
            /// than ||, an open but disabled control still gets Primary. Otherwise it is
            /// HighEmphasis; for example, closed, enabled and not hovered.
            /// </summary>
            public static IMultiValueConverter SelectedItemTextAppearanceConverter { get; } = new LambdaConverter3<bool, bool, bool>((isOpen, isEnabled, isMouseOver) =>
            {
                var appearance = VideoOSTextBlockInteractiveMedium.Appearances.HighEmphasis;

                if (isOpen || isEnabled && isMouseOver)
                {
                    appearance = VideoOSTextBlockInteractiveMedium.Appearances.Primary;
                }
                return appearance;
            }, "SelectedItemTextAppearanceConverter");

            /// <summary>
            /// Pressed outranks Hovered, so an open menu or a held left button gives Pressed even
            /// under the mouse. Hovered needs the menu closed and the button up, and no flag set
            /// gives Idle. Note the input order here differs from the appearance converter.
            /// </summary>
            public static IMultiValueConverter SelectedItemTextInteractiveStateConverter { get; } = new LambdaConverter3<bool, bool, bool>((isOpen, isMouseOver, isMouseLeftButtonDown) =>
            {
                VideoOSTextBlockInteractiveMedium.InteractiveStates interactiveState;

                if (isOpen || isMouseLeftButtonDown)
                {
                    interactiveState = VideoOSTextBlockInteractiveMedium.InteractiveStates.Pressed;
                }
                else if (isMouseOver)
                {
                    interactiveState = VideoOSTextBlockInteractiveMedium.InteractiveStates.Hovered;
                }
                else
                {
                    interactiveState = VideoOSTextBlockInteractiveMedium.InteractiveStates.Idle;
                }
                return interactiveState;
            }, "SelectedItemTextInteractiveStateConverter");
            #endregion
        }
    }
}
