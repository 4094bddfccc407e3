using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    ///     A medium sized CheckBox allowing you to select one or more items from a list of items. A CheckBox supports
    ///     interactions with the mouse and has three states: checked, unchecked and indeterminate.
    /// </summary>
    /// <remarks>Since it is used for multi-selection, it will typically only be used in a ListBox.</remarks>
    public sealed class VideoOSCheckBoxMedium : VideoOSCheckBoxBase
    {
        /// <summary>
        /// The default style key points at this type's own theme style. The theming system is
        /// started here so the style can be found before the first instance is created.
        /// </summary>
        static VideoOSCheckBoxMedium()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSCheckBoxMedium), new FrameworkPropertyMetadata(typeof(VideoOSCheckBoxMedium)));
            ThemeManager.InitializeThemingSystem();
        }
    }
}
