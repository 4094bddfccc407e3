/*
 * Small borderless drop-down. The static constructor registers this type as its own default style
 * key and starts the theming system. The type swaps in the small context menu. Its nested
 * converters map open, enabled, hover and mouse-button flags onto the small interactive text
 * block's appearance and interactive state, using the same rules as the medium borderless variant.
 */
using System.Windows;
using System.Windows.Data;
using VideoOS.Platform.UI.Converters;

namespace VideoOS.Platform.UI.Controls
{
    public sealed class VideoOSDropDownBorderlessSmall : VideoOSDropDownBorderlessBase
    {
        #region Constructors
        static VideoOSDropDownBorderlessSmall()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(VideoOSDropDownBorderlessSmall),
                new FrameworkPropertyMetadata(typeof(VideoOSDropDownBorderlessSmall)));

            ThemeManager.InitializeThemingSystem();
        }

        #endregion

        #region Base class overrides
        /// <summary>
        /// Overrides the menu factory so this drop-down's menu is a VideoOSContextMenuSmall rather
        /// than the base class's default.
        /// </summary>
        internal override VideoOSContextMenuBase CreateContextMenu()
        {
            return new VideoOSContextMenuSmall();
        }
        #endregion

        internal static class VideoOSDropDownBorderlessSmallInternals
        {
            #region Properties
            /// <summary>
            /// Example: open and disabled gives Primary, since isOpen alone satisfies the
            /// condition. Closed, enabled and hovered gives Primary too. Closed and not hovered
            /// stays HighEmphasis.
            /// </summary>
            public static IMultiValueConverter SelectedItemTextAppearanceConverter { get; } = new LambdaConverter3<bool, bool, bool>((isOpen, isEnabled, isMouseOver) =>
            {
                var appearance = VideoOSTextBlockInteractiveSmall.Appearances.HighEmphasis;

                if (isOpen || isEnabled && isMouseOver)
                {
                    appearance = VideoOSTextBlockInteractiveSmall.Appearances.Primary;
                }
                return appearance;
            }, "SelectedItemTextAppearanceConverter");

            /// <summary>
            /// Checked top to bottom, so open or left button down yields Pressed regardless of
            /// hover. Hover alone yields Hovered, and otherwise the text is Idle. The inputs are
            /// open, mouse-over and button-down, in that order.
            /// </summary>
            public static IMultiValueConverter SelectedItemTextInteractiveStateConverter { get; } = new LambdaConverter3<bool, bool, bool>((isOpen, isMouseOver, isMouseLeftButtonDown) =>
            {
                VideoOSTextBlockInteractiveSmall.InteractiveStates interactiveState;

                if (isOpen || isMouseLeftButtonDown)
                {
                    interactiveState = VideoOSTextBlockInteractiveSmall.InteractiveStates.Pressed;
                }
                else if (isMouseOver)
                {
                    interactiveState = VideoOSTextBlockInteractiveSmall.InteractiveStates.Hovered;
                }
                else
                {
                    interactiveState = VideoOSTextBlockInteractiveSmall.InteractiveStates.Idle;
                }
                return interactiveState;
            }, "SelectedItemTextInteractiveStateConverter");
            #endregion
        }
    }
}
