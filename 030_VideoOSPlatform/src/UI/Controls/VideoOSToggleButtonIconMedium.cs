using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Represents a button control that the user can toggle between two states by clicking it. The toggle button can have two states: selected (on) and cleared (off).
    /// <br/> Use to display an icon in Medium size.
    /// <br/> Use to display an icon from the global True Font Icons font.
    /// <br/> Use to display an icon from the font of your choice.
    /// </summary>
    /// <remarks>
    /// This ToggleButton is branded. Follow your operating system principles if you need a vendor independent ToggleButton.
    /// </remarks>
    /// <example>
    /// Use with True Font Icons.
    /// <code language="xaml">
    /// &lt;controls:VideoOSToggleButtonIconMedium PreferredFocus="{Binding IsVisible, RelativeSource={RelativeSource Mode=Self}}" IsChecked="{Binding SomeCsharpProperty}" ToolTip="Some text to be shown">
    ///     &lt;controls:VideoOSIconSourceTrueFontMedium Icon="{x:Static fonts:TrueFontHelper.T}"/>
    /// &lt;/controls:VideoOSToggleButtonIconMedium>
    /// </code>
    /// </example>
    /// <example>
    /// Use with other fonts.
    /// <code language="xaml">
    /// &lt;controls:VideoOSToggleButtonIconMedium PreferredFocus="{Binding IsVisible, RelativeSource={RelativeSource Mode=Self}}" IsChecked="{Binding SomeCsharpProperty}" ToolTip="Some text to be shown">
    ///     &lt;controls:VideoOSIconSourceMedium xmlns:wdi="http://schemas.microsoft.com/wpf/2008/declarativeicons" Foreground="Green" FontFamily="{x:Static wdi:SegoeMdl2Assets.FontFamily}" IconGlyph="{x:Static wdi:SegoeMdl2Assets.AddFriend}"/>
    /// &lt;/controls:VideoOSToggleButtonIconMedium>
    /// </code>
    /// </example>
    /// <see cref="VideoOSToggleButtonIconMedium"></see>
    /// <see cref="VideoOSToggleButtonIconExtraSmall"></see>
    /// <see cref="VideoOSToggleButtonIconBase"></see>
    /// <see cref="VideoOSToggleButtonBase"></see>
    /// <see cref="VideoOSToggleButtonBase.IsFocused"></see>
    /// <see cref="VideoOSToggleButtonBase.IsPressed"></see>
    /// <see cref="VideoOSToggleButtonBase.IsMouseOver"></see>
    /// <see cref="VideoOSToggleButtonBase.IsChecked"></see>
    /// <see cref="VideoOSToggleButtonBase.IsThreeState"></see>
    /// <see cref="VideoOSToggleButtonBase.IsCheckedChanged"></see>
    public sealed class VideoOSToggleButtonIconMedium : VideoOSToggleButtonIconBase
    {
        /// <summary>
        /// Runs once, before the first medium button is created, so its style key and theming are
        /// ready for every instance.
        /// </summary>
        static VideoOSToggleButtonIconMedium()
        {
            // Registers this type as its own default style key, so the medium-size style is chosen
            // instead of a base-class style; remove it and the button falls back to whatever style
            // matches the base type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSToggleButtonIconMedium), new FrameworkPropertyMetadata(typeof(VideoOSToggleButtonIconMedium)));
            // Brush lookups in the shared converters depend on theme resources being loaded, so
            // initialisation happens here, ahead of any instance of this size.
            ThemeManager.InitializeThemingSystem();
        }
    }
}
