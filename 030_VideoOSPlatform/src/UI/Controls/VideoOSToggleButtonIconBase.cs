using System.Windows;
using System.Windows.Data;
using VideoOS.Platform.UI.Converters;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Represents a button control that the user can toggle between two states by clicking it. The toggle button can have two states: selected (on) and cleared (off).
    /// <br/> Use to display an icon. 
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
    public abstract class VideoOSToggleButtonIconBase : VideoOSToggleButtonBase
    {
        /// <summary> Identifies the VideoOSToggleButtonIconBase.IconSource dependency property.</summary>
        public static readonly DependencyProperty IconSourceProperty = DependencyProperty.Register(
            nameof(IconSource),
            typeof(VideoOSIconSourceBase),
            typeof(VideoOSToggleButtonIconBase),
            new PropertyMetadata(null));

        /// <summary>
        /// The constructor is internal, so only types in this assembly can derive; the shown
        /// derived types are the Medium and ExtraSmall sizes.
        /// </summary>
        internal VideoOSToggleButtonIconBase()
        {
        }

        /// <summary>
        /// Gets or sets the source icon.
        /// </summary>
        public VideoOSIconSourceBase IconSource
        {
            // A null value is allowed and is the default, so callers and templates must tolerate a
            // button with no icon.
            get => (VideoOSIconSourceBase)GetValue(IconSourceProperty);
            set => SetValue(IconSourceProperty, value);
        }

        /// <summary>
        /// These converters are shared static instances, so they must hold no per-button state; the
        /// button to look resources up from is passed in as the first value.
        /// </summary>
        internal static class VideoOSIconSourceBaseInternals
        {
            /// <summary>
            /// The values must arrive in this order: the button, IsMouseOver, IsPressed, IsEnabled,
            /// IsChecked; reordering the bindings silently picks the wrong brush.
            /// </summary>
            public static IMultiValueConverter OutlineBrushConverter { get; } = new LambdaConverter5<DependencyObject, bool, bool, bool, bool>((self, isMouseOver, isPressed, isEnabled, isChecked) =>
            {
                // Disabled wins over every other state, then pressed wins over hovered. For
                // example, enabled, checked, pressed and hovered all true gives the OnPressed key,
                // while disabled and checked gives OnDisabled whatever the mouse is doing.
                var resource = isEnabled
                    ? isChecked
                        ? isPressed ? "VideoOSResourceKeysInternalVideoOSToggleButtonIconOutlineOnPressedBrush" : isMouseOver ? "VideoOSResourceKeysInternalVideoOSToggleButtonIconOutlineOnHoveredBrush" : "VideoOSResourceKeysInternalVideoOSToggleButtonIconOutlineOnIdleBrush"
                        : isPressed ? "VideoOSResourceKeysInternalVideoOSToggleButtonIconOutlineOffPressedBrush" : isMouseOver ? "VideoOSResourceKeysInternalVideoOSToggleButtonIconOutlineOffHoveredBrush" : "VideoOSResourceKeysInternalVideoOSToggleButtonIconOutlineOffIdleBrush"
                    : isChecked ? "VideoOSResourceKeysInternalVideoOSToggleButtonIconOutlineOnDisabledBrush" : "VideoOSResourceKeysInternalVideoOSToggleButtonIconOutlineOffDisabledBrush";

                // FindResource searches from this button up through the tree and application
                // resources and throws if the key is absent, so every theme must define all eight
                // outline keys.
                return self.FindResource(resource);
            }, nameof(OutlineBrushConverter));

            /// <summary>
            /// Uses the same value order and state precedence as the outline converter; keep the
            /// two in step so outline and background always describe the same state.
            /// </summary>
            public static IMultiValueConverter BackgroundBrushConverter { get; } = new LambdaConverter5<DependencyObject, bool, bool, bool, bool>((self, isMouseOver, isPressed, isEnabled, isChecked) =>
            {
                var resource = isEnabled
                    ? isChecked
                        ? isPressed ? "VideoOSResourceKeysInternalVideoOSToggleButtonIconBackgroundOnPressedBrush" : isMouseOver ? "VideoOSResourceKeysInternalVideoOSToggleButtonIconBackgroundOnHoveredBrush" : "VideoOSResourceKeysInternalVideoOSToggleButtonIconBackgroundOnIdleBrush"
                        : isPressed ? "VideoOSResourceKeysInternalVideoOSToggleButtonIconBackgroundOffPressedBrush" : isMouseOver ? "VideoOSResourceKeysInternalVideoOSToggleButtonIconBackgroundOffHoveredBrush" : "VideoOSResourceKeysInternalVideoOSToggleButtonIconBackgroundOffIdleBrush"
                    : isChecked ? "VideoOSResourceKeysInternalVideoOSToggleButtonIconBackgroundOnDisabledBrush" : "VideoOSResourceKeysInternalVideoOSToggleButtonIconBackgroundOffDisabledBrush";

                // As with the outline, each of the eight background keys must exist in the active
                // theme, or the lookup throws.
                return self.FindResource(resource);
            }, nameof(BackgroundBrushConverter));
        }
    }
}
