using System.Linq;
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Represents a button control that the user can toggle between two states by clicking it. The toggle button can have two states: selected (on) and cleared (off).
    /// <br/> Use to display an icon in Extra Small size.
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
    /// Use with other icon fonts.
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
    public sealed class VideoOSToggleButtonIconExtraSmall : VideoOSToggleButtonIconBase
    {
        /// <summary>
        /// Static constructors run once per type, before the first instance is created, so this
        /// setup is in place before any extra-small button is built.
        /// </summary>
        static VideoOSToggleButtonIconExtraSmall()
        {
            // Points the default style key at this type, so WPF looks for a style keyed by
            // VideoOSToggleButtonIconExtraSmall rather than inheriting the base type's look;
            // without it the size-specific template is not applied.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSToggleButtonIconExtraSmall), new FrameworkPropertyMetadata(typeof(VideoOSToggleButtonIconExtraSmall)));
            // Theming must be initialised before the first button resolves its brushes, because
            // the brush converters look resources up by key and throw when a key is not yet
            // available.
            ThemeManager.InitializeThemingSystem();
        }
    }

}
