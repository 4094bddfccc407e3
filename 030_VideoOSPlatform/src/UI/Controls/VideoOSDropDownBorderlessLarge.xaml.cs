/*
 * Large borderless drop-down whose static constructor makes WPF look up a default style keyed by
 * this type and starts the theming system. A nested static class holds two three-input converters.
 * They turn the open, enabled, mouse-over and pressed flags into the appearance and the
 * interactive state of the selected item's text. A binding that uses them must supply its values
 * in the order of each lambda's parameters.
 */
using System.Windows;
using System.Windows.Data;
using VideoOS.Platform.UI.Converters;

namespace VideoOS.Platform.UI.Controls
{
    public sealed class VideoOSDropDownBorderlessLarge : VideoOSDropDownBorderlessBase
    {
        static VideoOSDropDownBorderlessLarge()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSDropDownBorderlessLarge),
                new FrameworkPropertyMetadata(typeof(VideoOSDropDownBorderlessLarge)));
            ThemeManager.InitializeThemingSystem();
        }

        internal static class VideoOSDropDownBorderlessLargeInternals
        {
            public static IMultiValueConverter SelectedItemTextAppearanceConverter { get; } =
                new LambdaConverter3<bool, bool, bool>(
                    (isOpen, isEnabled, isMouseOver) =>
                    {
                        var appearance = VideoOSTextBlockInteractive1.Appearances.HighEmphasis;
                        // An open drop-down always uses Primary, and hover counts only when the
                        // control is enabled. For example, (false, true, true) gives Primary and
                        // (false, false, true) gives HighEmphasis.
                        if (isOpen || (isEnabled && isMouseOver))
                        {
                            appearance = VideoOSTextBlockInteractive1.Appearances.Primary;
                        }

                        return appearance;
                    }, nameof(SelectedItemTextAppearanceConverter));

            public static IMultiValueConverter SelectedItemTextInteractiveStateConverter { get; } =
                new LambdaConverter3<bool, bool, bool>(
                    (isOpen, isMouseOver, isMouseLeftButtonDown) =>
                    {
                        VideoOSTextBlockInteractive1.InteractiveStates state;
                        // Pressed takes precedence over hover. Enabled is not an input here, so a
                        // disabled control under the mouse still gives Hovered. For example,
                        // (false, true, false) gives Hovered and (true, false, false) gives
                        // Pressed.
                        if (isOpen || isMouseLeftButtonDown)
                        {
                            state = VideoOSTextBlockInteractive1.InteractiveStates.Pressed;
                        }
                        else if (isMouseOver)
                        {
                            state = VideoOSTextBlockInteractive1.InteractiveStates.Hovered;
                        }
                        else
                        {
                            state = VideoOSTextBlockInteractive1.InteractiveStates.Idle;
                        }

                        return state;
                    }, nameof(SelectedItemTextInteractiveStateConverter));
        }
    }
}
